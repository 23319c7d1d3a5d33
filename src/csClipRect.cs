/*
 * Limits a camera to a sub-rectangle of the screen while keeping the projection it has at full
 * screen. The camera shows only the matching cropped part of its normal view. The component runs
 * in edit mode, and OnPreRender reapplies the rectangle when it changes.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class csClipRect : MonoBehaviour {
	public	Rect	scissorRect = new Rect ( 0f, 0f, 1f, 1f );
	private Rect	oldRect;

    public static void SetScissorRect(Camera cam, Rect r) {
        // A negative origin is cut off. For example, x = -0.2 with width 0.5 becomes x = 0 with
        // width 0.3. Width and height are then capped so the rectangle ends at 1.
        if (r.x < 0) {
            r.width += r.x;
            r.x = 0;
        }
        if (r.y < 0) {
            r.height += r.y;
            r.y = 0;
        }
        r.width = Mathf.Min(1 - r.x, r.width);
        r.height = Mathf.Min(1 - r.y, r.height);
        // The full-screen projection is captured before the rect is applied, because the matrix is
        // built from it.
        cam.rect = new Rect( 0, 0, 1, 1 );
        cam.ResetProjectionMatrix();
        var origMatrix = cam.projectionMatrix;

        cam.rect = r;

        // Together these map x to x/w + 1/w - 1 - 2x0/w. For r = (0.5, 0, 0.5, 1), x becomes 2x -
        // 1, so full-screen NDC 0 maps to -1 and 1 maps to 1. The right half of the full view then
        // fills the right-half viewport.
        var mtx = Matrix4x4.TRS(
                new Vector3(1.0f/r.width - 1, 1.0f/r.height-1, 0.0F),
                Quaternion.identity,
                new Vector3(1.0f/r.width, 1.0f/r.height, 1.0f)
        );
        var mtx2 = Matrix4x4.TRS(
                new Vector3(-r.x*2/r.width, -r.y*2/r.height, 0.0F),
                Quaternion.identity,
                Vector3.one
        );

        cam.projectionMatrix = mtx2 * mtx * origMatrix;
    }

	void	OnPreRender () {
		// In play mode and builds, the rect is only reapplied when it changes. In the editor
		// outside play mode it is applied every frame.
		if ((!Application.isEditor || Application.isPlaying) && scissorRect == oldRect) return;
		SetScissorRect( this.camera, scissorRect );
		oldRect	= scissorRect;
	}
}
