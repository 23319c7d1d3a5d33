/*
 * Drags its transform within scroll limits when the mouse or a touch hits col. While a drag is
 * held, the drag point is smoothed into a per-frame velocity; after release that velocity fades
 * out. Each frame the velocity is added to the local position, locked axes are zeroed, and the
 * result is clamped to scrollLimit. UpdateScrollRect must run first to set real limits.
 */
using UnityEngine;

public class csSimpleXYDragger : MonoBehaviour {
	public Collider 	col;
	public Camera 		cam;

	/// <summary>
	/// Any value but Scroll locks the axis and picks where UpdateScrollRect places it.
	/// </summary>
	public enum hParam { Scroll, Left, Center, Right}			public hParam bScrollX = hParam.Left;
	public enum vParam { Scroll, Top, Center, Bottom}			public vParam bScrollY;
	/// <summary>
	/// Rate at which momentum fades after release.
	/// </summary>
	public float		dampTime = 0.5f;
	// private member
	Rect 				scrollLimit = new Rect(0,0,1,1);
	/// <summary>
	/// _anchor follows _dst, the drag point in this transform's local space; _dv is the offset
	/// added each frame.
	/// </summary>
	Vector3				_anchor = new Vector3(0,0,0), 
						_dst = new Vector3(0,0,0), 
						_dv = new Vector3(0,0,0);
	bool 				bDragging;
	int					layerMask;

	void Start() {
		// set default camera
		if(cam == null)
			cam = Camera.main;
		// Raycasts test only col's layer.
		layerMask = 1 << col.gameObject.layer;
	}

	public void UpdateScrollRect(float x, float y, float w, float h) {
		// A content size w above 1 allows x from x - w + 1 to x. Example: x 0, y 0, w 3, h 5 give
		// x in [-2, 0] and y in [-4, 0].
		scrollLimit.Set(w>1? -w + x + 1:x, y - h + 1, w>1? w-1:1-w, h>1? h-1:1-h);

		Vector2 vec = new Vector2(scrollLimit.xMin, scrollLimit.yMin);
		if(bScrollX == hParam.Center)
			vec.x = scrollLimit.center.x;
		else if(bScrollX == hParam.Right)
			vec.x = scrollLimit.xMax;

		if(bScrollY == vParam.Center)
			vec.y = scrollLimit.center.y;
		else if(bScrollY == vParam.Bottom)
			vec.y = scrollLimit.yMax;

		transform.localPosition = vec;
	}

	public void ScrollLeftTop() {
		transform.localPosition = new Vector2(scrollLimit.xMin, scrollLimit.yMin);
	}
	public void ScrollTop() {
		transform.localPosition = new Vector2(scrollLimit.center.x, scrollLimit.yMin);
	}
	
	public void ScrollPos(float y) {
		transform.localPosition = new Vector2(scrollLimit.center.x, Mathf.Clamp(y, scrollLimit.yMin, scrollLimit.yMax));
	}
	
	/// <summary>
	/// Momentum above 1 still counts as dragging.
	/// </summary>
	public bool isDragging() { return bDragging || _dv.sqrMagnitude > 1;}
	
	void Update () {
		UpdateTouch();

		if(bDragging) {
			_dv = Vector3.zero;
			// SmoothDamp from zero velocity with 0.5 s smoothing pulls the anchor toward the drag
			// point and leaves the step in _dv.
			_anchor = Vector3.SmoothDamp(_anchor, _dst, ref _dv, 0.5f);
		}
		else {
			// After release the offset decays by the fraction deltaTime times dampTime each frame.
			_dv = Vector3.Lerp(_dv, Vector3.zero, Time.deltaTime * dampTime);
		}
		Vector3 pos = _dv;
		// Locked axes take no motion.
		if(bScrollX != hParam.Scroll)
			pos.x = 0;
		if(bScrollY != vParam.Scroll)
			pos.y = 0;
		pos.z = 0;
		
		Vector3 vec = transform.localPosition;
		vec += pos;
		vec.x = Mathf.Clamp(vec.x, scrollLimit.xMin, scrollLimit.xMax);
		vec.y = Mathf.Clamp(vec.y, scrollLimit.yMin, scrollLimit.yMax);
		transform.localPosition = vec;
	}
	
	void UpdateTouch() {
		Ray ray;
		RaycastHit hitInfo;
		// Mouse input takes priority; touches are read only when no mouse button is down, held or
		// released.
		if(Input.GetMouseButtonDown(0)) {
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hitInfo, Mathf.Infinity, layerMask)) {
				if(hitInfo.collider == col) 
					OnBegin(hitInfo.point);
			}
		}
		else if(Input.GetMouseButton(0)) {
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hitInfo, Mathf.Infinity, layerMask)) {
				if(hitInfo.collider == col) 
					OnDrag(hitInfo.point);
			}
		}
		else if(Input.GetMouseButtonUp(0)) {
			// A release ends the drag wherever it lands.
			OnEnd();
		}
		else foreach(Touch touch in Input.touches) {
			if(touch.phase == TouchPhase.Ended)
				OnEnd();
			ray = cam.ScreenPointToRay(touch.position);
			if(Physics.Raycast(ray, out hitInfo, Mathf.Infinity, layerMask)) {
				if(hitInfo.collider == col) {
					if(touch.phase == TouchPhase.Began)
						OnBegin(hitInfo.point);
					if(touch.phase == TouchPhase.Moved)
						OnDrag(hitInfo.point);
				}
			}
		}
	}
	void OnBegin(Vector3 position) {
		// Anchor and target start at the same point, so no jump occurs on press.
		_dst = _anchor = transform.InverseTransformPoint(position);
		bDragging = true;
		_dv = Vector3.zero;
	}
	void OnDrag(Vector3 position) {
		_dst = transform.InverseTransformPoint(position);
	}
	void OnEnd() {
		bDragging = false;
	}
}
