/*
 * A scrollable window onto a document, seen through its own camera, camScroll. Recalc measures the
 * document and the window, puts the document's top-left corner at the camera's top-left, and
 * stores the document size in camera viewports. Update turns mouse drags inside the window's
 * screen rectangle into xyScroll. It clamps xyScroll, moves the camera, keeps scrolling after
 * release with a decaying fling, and fades the scroll bar. Presses on objects are forwarded by
 * SendMessage as OnFocus, OnClicked and OnDblClicked.
 */
using UnityEngine;

public class csDocumentView : csMobileHelper {
    public  Camera		camScroll;
    public  Transform	document;
    public  Transform   tVScroll;
    public  Transform   tHScroll;
    public Renderer rVScroll;
    public Renderer rHScroll;
    public  bool        bYScroll=true;
    public  bool        bXScroll;
    private float       damperScroll = 4;
    private Bounds      bd;
	private Vector3		dmin, dmax, wmin, wmax;
	private Vector3		camOrg;
	private Vector3		camScale;
	private Vector2		xySize = Vector2.zero;
	private Vector2		xyScroll;
	private Vector2		pivot;
	private	Vector2		xyFollow;
	private Vector2		dV;
	private	float		dt;
    private	Rect		region;
    public  float       fNormalY=1.0f;

    private GameObject  goTouched;
    private float       dtKeyInterval;

	private	Ray			ray	= new Ray (Vector3.zero, Vector3.up);
	private RaycastHit	hitTouch	= new RaycastHit ();
    private float       sc_alpha;
    private float       sc_falpha;

    public override void Start() {
        // This overwrites any value set in the inspector.
        fNormalY = transform.localScale.x / transform.localScale.z / 2;
        base.Start();

        Recalc(Vector2.zero);
    }
	public Vector2	getScrollPos() {
		return xyScroll;
	}
    public void Recalc( Vector2 defaultScrollPosition ) {
        bd = csGraphics.GetBounds( document );
		// A zero-size document leaves xySize at zero, so Update skips all input and scrolling.
		if (bd.size.x == 0 && bd.size.y == 0)
			return;
        dmin = bd.min;
        dmax = bd.max;
        // bd now holds the window's own bounds, which ScreenToWindowPort and region use later.
        bd	= csGraphics.GetBounds( transform );
        wmin = document.TransformPoint(bd.min);
        wmax = document.TransformPoint(bd.max);

		// Moves the camera so its viewport top-left sits on the document's top-left corner. Only
		// scrollable axes move.
		Vector3	p	= new Vector3 (dmin.x, dmax.y, 0) - camScroll.ViewportToWorldPoint( new Vector3 (0, 1, 0) );
        if (!bXScroll)
            p.x = 0;
        if (!bYScroll)
            p.y = 0;
        camScroll.transform.Translate (p.x, p.y, 0);
		camOrg	= camScroll.transform.position;

        // xySize is the document size in viewports. A document twice the view height gives y = 2
        // and a half-height scroll thumb.
        Vector3	xy	= camScroll.WorldToViewportPoint (dmax) - camScroll.WorldToViewportPoint (dmin);
        xySize = new Vector2(xy.x, xy.y);

        xyScroll	= defaultScrollPosition;
		xyFollow	= new Vector2 (0, 0);

        // The world size of one viewport, which converts scroll units into camera movement.
        camScale    = camScroll.ViewportToWorldPoint (new Vector3 (1, 1, 0)) - camScroll.ViewportToWorldPoint (new Vector3 (0, 0, 0));

        if (tVScroll) {
            tVScroll.localScale = new Vector3(1, Mathf.Min(1, 1 / xySize.y), 1);
        }

        Vector3 s1 = Camera.main.WorldToScreenPoint(bd.min);
        Vector3 s2 = Camera.main.WorldToScreenPoint(bd.max);
        region = new Rect(s1.x, s1.y, s2.x - s1.x, s2.y - s1.y);
    }
    private void SetVerticalScrollPos() {
        if (tVScroll) {
            // The vertical bar moves along local z by scroll / size + 0.5.
            tVScroll.localPosition = new Vector3(tVScroll.localPosition.x, tVScroll.localPosition.y, xyScroll.y / xySize.y + 0.5f);
        }
    }
    /// <summary>
    /// x stays in [0, size - 1] and y in [-(size - 1), 0], since scrolling down is negative. For
    /// example, xySize.y = 3 allows y from -2 to 0. Hitting a limit cancels any fling.
    /// </summary>
    private void    UpdateScroll() {
		float	fx	= bXScroll? this.camScale.x : 0;
		float	fy	= bYScroll? this.camScale.y : 0;
        bool    bOve    = false;
        if (bXScroll) {
            if (xyScroll.x < 0) {
                xyScroll.x = 0;
                bOve = true;
            }
            if (xyScroll.x > xySize.x - 1) {
                xyScroll.x = Mathf.Max(0, xySize.x - 1);
                bOve = true;
            }
        }
        if (bYScroll) {
            if (xyScroll.y > 0) {
                xyScroll.y = 0;
                bOve = true;
            }
            if (xyScroll.y < -xySize.y + 1) {
                xyScroll.y = Mathf.Min(0, -xySize.y + 1);
                bOve = true;
            }
        }
        if (bOve) {
            dt = 0;
            dV.Set(0, 0);
            xyFollow.Set(0, 0);
        }
        camScroll.transform.position	= camOrg + new Vector3(xyScroll.x * fx, xyScroll.y * fy, 0);

        SetVerticalScrollPos();
    }

    private void setScrollAlpha(float alpha) {
        // Only the vertical bar renderer is tinted, and only when the document is larger than the
        // view.
        if (xySize.y > 1 || xySize.x > 1)
            rVScroll.material.color = new Color(1, 0.5f, 0, alpha);
    }
	public override void	Update() {
        base.Update();

        if (xySize == Vector2.zero)
			return;
		UpdateTouch();
		UpdateScroll();
		// With no press, the fling speed decays toward zero by 4 units per second per axis, and
		// the bar is shown while it moves.
		if (sc_falpha ==  0) {
			xyFollow	= new Vector2( Mathf.MoveTowards(xyFollow.x, 0, damperScroll * Time.deltaTime), Mathf.MoveTowards(xyFollow.y, 0, damperScroll * Time.deltaTime));
			xyScroll	+= xyFollow * Time.deltaTime;
			if (xyFollow != Vector2.zero)
				sc_alpha = 1;
		}
        // The alpha moves 4 per second, so a full fade takes 0.25 s.
        sc_alpha    = Mathf.MoveTowards(sc_alpha, sc_falpha, 4 * Time.deltaTime);
        setScrollAlpha(sc_alpha);
	}

    void    UpdateTouch() {
        // A touched object is forgotten after 0.2 s. That is the double-click window.
        if (goTouched) {
            dtKeyInterval += Time.deltaTime;
            if (dtKeyInterval > 0.2f)
                goTouched = null;
        }
        sc_falpha = 0;
        // Leaving the window during a drag turns the current velocity into a fling.
        if (!region.Contains(Input.mousePosition)) {
            if (Input.GetMouseButton(0) && dV != Vector2.zero) {
                xyFollow = dV;
            }
            dt = 0;
            dV.Set(0, 0);
            return;
        }


        if (Input.GetMouseButtonDown(0) || Input.GetButtonDown("Fire1") ) {
			// pivot is the document point under the pointer, so later deltas are measured in
			// document units.
			pivot	= this.ScreenToViewPort(Input.mousePosition) + xyScroll;
			xyFollow.Set(0, 0);
            sc_falpha = 1;
			dt		= 0;
			dV.Set(0, 0);
            ray = camScroll.ViewportPointToRay(ScreenToWindowPort(Input.mousePosition) );
            // A second press on the same object within 0.2 s sends OnDblClicked. Otherwise the
            // object gets focus. Either way, no drag starts this frame.
            if (Physics.Raycast(ray, out hitTouch)) {
                if (goTouched==hitTouch.transform.gameObject) {
                    goTouched.SendMessage("OnDblClicked", SendMessageOptions.DontRequireReceiver);
                    return;
                }
                dtKeyInterval   = 0;
                goTouched	= hitTouch.transform.gameObject;
                goTouched.SendMessage("OnFocus", SendMessageOptions.DontRequireReceiver);
                return;
            }
        }
        if (Input.GetMouseButton(0)) {
            dt	+= Time.deltaTime;
			Vector2	delta	= (pivot - this.ScreenToViewPort(Input.mousePosition) - xyScroll);
			xyScroll		+= delta;
			if (delta != Vector2.zero || dt >= 0.15f) {
				goTouched	= null;
				// Any movement cancels the pending click. Velocity is smoothed 3:1. For example,
				// dV = 0 with delta 0.02 over dt 0.02 gives 0.25.
				dV	= (dV*3 + delta/dt)/4;
				dt	= 0;
			}
			pivot	= this.ScreenToViewPort(Input.mousePosition) + xyScroll;
            sc_falpha = 1;
        }

        if (Input.GetMouseButtonUp(0)) {
            // Release starts a fling. If the pointer did not move since the press, the object gets
            // OnClicked.
            xyFollow    = dV;
            sc_falpha = 0;
            if (goTouched) {
                dtKeyInterval = 0;
                goTouched.SendMessage("OnClicked", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
	private Vector2	WorldToViewport (Vector3 v) {
        // x is measured from wmin.x and y from wmax.y, so y is negative below the top. Both are
        // divided by the window span and scaled by the document's local scale.
        return new Vector2((v.x - wmin.x) / (wmax.x - wmin.x) * document.localScale.x, (v.y - wmax.y) / (wmax.y - wmin.y) * document.localScale.y);
    }
    private Vector2 ScreenToViewPort(Vector3 v) {
		return WorldToViewport(Camera.main.ScreenToWorldPoint(v));
	}
    private Vector2 ScreenToWindowPort(Vector3 v) {
        v = Camera.main.ScreenToWorldPoint(v);
        // Gives the pointer's fraction (0 to 1) across the window bounds, used as a camScroll
        // viewport point for the raycast.
        return new Vector2((v.x - bd.min.x) / (bd.size.x), (v.y - bd.min.y) / (bd.size.y));
    }
}	
