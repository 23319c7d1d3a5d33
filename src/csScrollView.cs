/*
 * Shows a scrollable document clipped to the screen area of this object's collider, with a
 * csSimpleXYDragger moving the content. SetDirty only sets a flag. The next Update then recomputes
 * the scissor rect and repositions the document, then hands the document's extent to the dragger
 * as scroll limits. In edit mode the viewport is recomputed every frame so the clip follows the
 * collider.
 */
using UnityEngine;

[ExecuteInEditMode]
public class csScrollView : MonoBehaviour {
	[HideInInspector]
	public Camera	cam;
	[HideInInspector]
	public Transform objScroll;
	[HideInInspector]
	public csClipRect clip;
	[HideInInspector]
	public csSimpleXYDragger dragger;
	/// <summary>
	/// World-space min corner of this object's collider; RecalcScrollInfo aligns the document's
	/// bounds to it.
	/// </summary>
	Vector3 orgViewport;

	bool bDirty;

	public Vector2 offsetView = Vector2.zero;

	public Transform document { get { return objScroll;}}

// Use this for initialization
	void Start () {
		RecalcViewPort();
		dragger.ScrollLeftTop();
	}
	
	public void Clear() {
		// Removes every child of the dragger's transform, walking backwards so indices stay valid
		// while destroying.
		for(int i= dragger.transform.childCount-1; i >= 0;i--) 
			Destroy(dragger.transform.GetChild(i).gameObject);
	}
	public void SetDirty() {
		bDirty = true;
	}
	void RecalcViewPort() {
		Vector3 pos;
		Rect vrc = new Rect();
		// The clip rect comes from projecting the collider's min and max corners through
		// Camera.main into viewport coordinates.
		orgViewport = collider.bounds.min;
		pos = Camera.main.WorldToViewportPoint(collider.bounds.min);
		vrc.x = pos.x;
		vrc.y = pos.y;
		pos = Camera.main.WorldToViewportPoint(collider.bounds.max);
		vrc.width = pos.x - vrc.x;
		vrc.height = pos.y - vrc.y;
		// The camera x and y are reset to 0 and the scissor is reapplied only when the rect has
		// changed.
		if(clip.scissorRect != vrc) {
			pos = cam.transform.position;
			pos.x = pos.y = 0;
			cam.transform.position = pos;
			clip.scissorRect = vrc;
			csClipRect.SetScissorRect(cam, vrc);
		}
	}

	void RecalcScrollInfo() {
		Vector2 vec;
		Vector2 offset = offsetView;
		offset.x *= transform.lossyScale.x;
		offset.y *= transform.lossyScale.y;
		Bounds bound = csGraphics.GetBounds(objScroll);

		// Moves the document so its bounds' min corner sits on the collider's min corner, shifted
		// by offsetView scaled by this object's world scale.
		vec = document.position + orgViewport - bound.min;
		vec = vec + offset;
		document.position = vec;
		
		// The document's size, measured in its own local space, becomes the dragger's scroll
		// range.
		vec = document.InverseTransformPoint(bound.max) - document.InverseTransformPoint(bound.min);
		dragger.UpdateScrollRect(document.localPosition.x, document.localPosition.y, vec.x, vec.y);
	}

	void Update () {
		if(Application.isEditor && !Application.isPlaying)
			RecalcViewPort();

		if(bDirty) {
			RecalcViewPort();
			RecalcScrollInfo();
			bDirty = false;
		}
	}
}
