/*
 * Holds a vertical list of line objects under objScroll, clipped to this object's collider and
 * scrolled by a csSimpleXYDragger. AddLine stacks lines downward, scaling each by a factor taken
 * from the first line. Scroll2 and SetDirty only set flags. Update then recomputes the clip,
 * refits the scroll limits, and jumps to the selected line.
 */
using UnityEngine;

[ExecuteInEditMode]
public class csScrollView1 : MonoBehaviour {
	public Camera	cam;
	public Transform objScroll;
	public csClipRect clip;
	public csSimpleXYDragger dragger;
	Vector3 orgViewport;

	bool bDirty;
	public Vector2 offsetView = Vector2.zero;
	/// <summary>
	/// Local position where the next added line is placed; it moves down by hLine per line.
	/// </summary>
	Vector3 posEntry = Vector3.zero;
	// for finding line
	int nSelected = -1;
	/// <summary>
	/// Scale applied to every line, fixed by the first line added after construction or Clear; 0
	/// means not yet set.
	/// </summary>
	float rLine;
	/// <summary>
	/// Height of one scaled line in objScroll's local units.
	/// </summary>
	float hLine;

	public Transform document { get { return objScroll;}}

// Use this for initialization
	void Start () {
		RecalcViewPort();
		dragger.ScrollLeftTop();
	}
	
	/// <summary>
	/// Resets the layout state without removing existing children.
	/// </summary>
	public void Clear() {
		posEntry = Vector3.zero;
		bDirty = true;
		rLine = hLine = 0;
	}
	public void SetDirty() {
		bDirty = true;
	}
	/// <summary>
	/// The scroll to line nIndex happens in the next Update, after the scroll limits are refreshed.
	/// </summary>
	public void Scroll2(int nIndex) {
		nSelected = nIndex;
		bDirty = true;
	}
	public GameObject GetLineObject(int nIndex) {
		if(objScroll.childCount <= nIndex)
			return null;
			
		Transform tr = objScroll.GetChild(nIndex);
		return tr?tr.gameObject:null;
	}

	public float AddLine(Transform line, float fRatio) {
		if(line.parent == objScroll)
			return fRatio;
		line.localScale = Vector3.one;
		line.parent = objScroll;
		line.localPosition = posEntry;
		if(rLine == 0) {
			Vector3 sz = objScroll.InverseTransformVector(csGraphics.GetBounds(line).size);
			rLine = fRatio / sz.x;
			hLine = sz.y * rLine;
		}
		line.localScale *= rLine;
		
		posEntry.y -= hLine;
		return hLine;
	}

	void RecalcViewPort() {
		Vector3 pos;
		Rect vrc = new Rect();
		orgViewport = collider.bounds.min;
		pos = Camera.main.WorldToViewportPoint(collider.bounds.min);
		vrc.x = pos.x;
		vrc.y = pos.y;
		pos = Camera.main.WorldToViewportPoint(collider.bounds.max);
		vrc.width = pos.x - vrc.x;
		vrc.height = pos.y - vrc.y;

		// Keeps the clip camera's orthographic size matched to the main camera.
		cam.orthographicSize = Camera.main.orthographicSize;
		if(clip.scissorRect != vrc) {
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

		vec = document.position + orgViewport - bound.min;
		vec = vec + offset;
		document.position = vec;
		
		vec = document.InverseTransformPoint(bound.max) - document.InverseTransformPoint(bound.min);
		dragger.UpdateScrollRect(document.localPosition.x, document.localPosition.y, vec.x, vec.y);
	}

	void Update () {
		if(Application.isEditor && !Application.isPlaying)
			RecalcViewPort();

		if(bDirty) {
			RecalcViewPort();
			RecalcScrollInfo();
			if(nSelected >= 0) {
				// Line index times line height gives the target y; index 3 with hLine 2 gives 6,
				// which ScrollPos clamps to the limits.
				dragger.ScrollPos(nSelected * hLine);
			}
			// Clears the selection so the jump is made only once.
			nSelected = -1;
			bDirty = false;
		}
	}
}
