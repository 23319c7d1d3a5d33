/*
 * Rescales an object or camera once, in Awake, when the screen's aspect differs from
 * csMobileHelper's default size. The rescale either stretches the object's local x scale or widens
 * a camera's view.
 */
using UnityEngine;

public class csRescaler: MonoBehaviour  {
	public bool bExtendWidth;
	public enum MODE { NONE, LOCAL_SCALE, CAMERA_VIEWPORT};
	public MODE mode = MODE.LOCAL_SCALE;
	public Camera viewCam;
	float rx;
	float ry;

// Use this for initialization
	void Awake () {
		ry = Screen.height / csMobileHelper.DefaultScreenHeight;
		rx = Screen.width  / csMobileHelper.DefaultScreenWidth;
		
		switch(mode) {
		case MODE.LOCAL_SCALE: 
			// The x scale is multiplied by rx/ry. With rx 1.2 and ry 1.0, an x scale of 1 becomes
			// 1.2.
			transform.localScale = new Vector3(transform.localScale.x * rx / ry, transform.localScale.y, transform.localScale.z);
			break;
		case MODE.CAMERA_VIEWPORT: 
			if(camera!=null || viewCam!=null) {
				if(viewCam==null) viewCam = camera;

				float r = rx / ry;
				// When r is below 1 the view is enlarged. With r 0.8, an orthographic size of 5
				// becomes 6.25.
				if(r<1) {
					if(viewCam.isOrthoGraphic)
						viewCam.orthographicSize /= r;
					else
						viewCam.fieldOfView /= r;
				}
				if(r>1) {
					if(bExtendWidth)
						transform.localScale = new Vector3(transform.localScale.x*r, transform.localScale.y, transform.localScale.z);
				}
			}
			break;
		}
	}
}
