/*
 * A clickable 3D button. The static Create methods build a text or image button from a Resources
 * prefab and set its id, label and handler. Start lays out the label and picks the camera that
 * sees the button's layer. Each Update polls mouse and touches and eases a press scale between
 * oldScale and newScale. It also rocks or spins the button. Pressing and releasing go through
 * OnDown and OnUp, which set the scale targets. A finished click goes to OnButtonClick, which
 * flips bToggle and reports to the handler unless bLocked is set. Input polling pauses while
 * csSimpleButton.block is true.
 */
using UnityEngine;

public class csButton : csMobileHelper {
    public	int		buttonID;
	public csMobileHelper	handler;
    public	bool 	bPushed;
	public	bool	bToggle;
    public	bool	bLocked;
    public	 csText.Type	idText = csText.Type.NONE;

    protected  Transform pan;
    protected  Transform text;
    public  Transform iconResizable;
    public  bool        Rotate = true;
    public  bool        ZShift = true;

    protected    string      strText;
    private     float		tmAction;
    protected   Vector3		defaultScale, oldScale, newScale;
	protected   Vector3		dafaultRotation;

    /// <summary>
    /// Creates a text button. When an anchor is given, pos is treated as an offset from the
    /// anchor's world position. strText is stored before Start runs, so Start can lay it out.
    /// </summary>
    public static GameObject Create(int buttonID, string strText, csMobileHelper handler, Vector3 pos, GameObject anchor = null) {
        if (anchor)
            pos += anchor.transform.position;
		GameObject go = (GameObject)GameObject.Instantiate( Resources.Load( "UI/txtButton" ), pos, Quaternion.Euler(23.0f, 0, 0) );
        go.GetComponent<csButton>().buttonID = buttonID;
        go.GetComponent<csButton>().strText = strText;
        go.GetComponent<csButton>().handler = handler;
		return go;
	}
    /// <summary>
    /// Creates an image button with no label text. The material goes on the child named "cube".
    /// </summary>
    public static GameObject Create(int buttonID, Material mat, csMobileHelper handler, Vector3 pos, GameObject anchor = null) {
        if (anchor)
            pos += anchor.transform.position;
		GameObject l = (GameObject)GameObject.Instantiate( Resources.Load( "UI/imgButton" ), pos, Quaternion.Euler(10.0f, 0, 0) );
        l.GetComponent<csButton>().buttonID = buttonID;
        l.GetComponent<csButton>().handler = handler;
		l.transform.FindChild("cube").GetComponent<MeshRenderer>().material = mat;
        return l;
	}


    public override void Start() {
        base.Start();

        // A localized id takes priority over any text passed to Create.
        if (idText != csText.Type.NONE)
            strText = csText.get(idText);

		pan = transform.Find( "PANNEL" );
		if (pan) {
			text = pan.FindChild("strTitle");
            // The panel scale is the rest scale for the press animation, unless an iconResizable
            // replaces it below.
            defaultScale = pan.localScale;
            if (strText!=null && strText.Length>0)
                setScaledText(pan, ref text, strText);
		}
        // This fallback runs only when the panel gave no strTitle child and a resizable icon
        // exists. The label is then sized against the icon.
        if (!text && iconResizable != null) {
            text = transform.FindChild("strText");
            if (text && strText != null && strText.Length > 0)
                setScaledText(iconResizable, ref text, strText);
        }
        if (iconResizable != null) {
            defaultScale = iconResizable.localScale;
        }

			// The starting rotation is stored as the base for the rocking motion in Update.
			dafaultRotation	= transform.localRotation.eulerAngles;
            FindProperCamera();
	}
    /// <summary>
    /// Does nothing without a panel and leaves the strText field unchanged.
    /// </summary>
    public void setText( string strText ) {
        if (pan)
            setScaledText(pan, ref text, strText);
    }
    /// <summary>
    /// Without a csMsText on the label, the text goes on the panel directly. Otherwise the panel's
    /// world bounds width is projected to screen pixels, measured from the world origin's screen x,
    /// and doubled. That value is the wrap width for UpdateText.
    /// </summary>
    public static void setScaledText(Transform pan, ref Transform text, string strText) {
        csMsText msmesh = text.GetComponent<csMsText>();
        if (msmesh==null) {
            csMobileHelper.setText(pan, strText);
            return;
        }

        float   width = Mathf.Abs(Camera.main.WorldToScreenPoint(new Vector3(pan.renderer.bounds.size.x, 0, 0)).x - Camera.main.WorldToScreenPoint(Vector3.zero).x) * 2;
        msmesh.UpdateText(strText, width, 0);
    }
    /// <summary>
    /// Same as above, but the caller supplies the width. The fallback sets the text on the label
    /// transform itself.
    /// </summary>
    public static void setScaledText(ref Transform text, string strText, float width) {
        csMsText msmesh = text.GetComponent<csMsText>();
        if (msmesh == null) {
            csMobileHelper.setText(text, strText);
            return;
        }
        msmesh.UpdateText(strText, width, 0);
    }

    public override void Update() {
        if (!csSimpleButton.block)
		    UpdateTouch();

		if (oldScale != newScale) {
			// t goes from 0 to 1 over one third of a second after tmAction. For example, 0.1 s
			// after a press t is 0.3. Setting oldScale to newScale at t == 1 stops the animation
			// until the next OnDown or OnUp.
			float	t	= Mathf.Clamp((Time.time - tmAction) * 3.0f, 0.0f, 1.0f );
            if (iconResizable != null)
			    iconResizable.localScale	= Vector3.Lerp(oldScale, newScale, t);
            if (pan != null)
                pan.localScale = Vector3.Lerp(oldScale, newScale, t);
			if (t==1)
				oldScale	= newScale;
		}
		if (Rotate) {
            // ZShift rocks the button about x by up to 10 degrees, with a period of pi seconds.
            // Otherwise it spins about local up at 45 degrees per second.
            if (ZShift)
			    transform.localRotation	= Quaternion.Euler(dafaultRotation.x + Mathf.Cos(Time.time*2)*10, dafaultRotation.y, dafaultRotation.z );
            else
                transform.Rotate(Vector3.up, -45*Time.deltaTime, Space.Self);
			transform.localScale = transform.localScale;
		}
	}

    private Camera myCam;
    private int fingerID = -1;
    /// <summary>
    /// The main camera is the default, and layer 8 keeps it. Layer 0 takes the camera named
    /// "Camera:Scene". Layers 10 and 31 also need IsMyLineage to match. When several cameras match,
    /// the last one in Camera.allCameras wins. Any other layer keeps the main camera.
    /// </summary>
    private void FindProperCamera() {
        myCam = Camera.main;
        if (gameObject.layer == 8) return;

        foreach (Camera cam in Camera.allCameras) {
            switch (gameObject.layer) {
                case 0:
                    if (cam.name == "Camera:Scene")
                        myCam = cam;
                    break;
                case 10:
                    if (cam.name == "Camera:Document" && IsMyLineage(cam.transform) )
                        myCam = cam;
                    break;
                case 31:
                    if (cam.name == "Camera:Overlay" && IsMyLineage(cam.transform) )
                        myCam = cam;
                    break;
            }
        }
    }
    private bool    IsTouched(Vector3 posScreen) {
        Ray ray = myCam.ScreenPointToRay(posScreen);
        RaycastHit hit;
        // The raycast only tests this button's own layer. A hit counts only if it is on this
        // object's rigidbody or, without one, on this object's collider. An object with neither
        // never counts as touched.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << gameObject.layer)) {
            if (rigidbody)
                return hit.collider.attachedRigidbody == rigidbody;
            else if (collider)
                return hit.collider == collider;
        }
        return false;
    }
    /// <summary>
    /// Returns true when t's root is one of this button's first nLimit ancestors. With the default
    /// of 1, the camera's hierarchy root must be the button's direct parent.
    /// </summary>
    private bool    IsMyLineage(Transform t, int nLimit = 1) {
        Transform tp = this.transform.parent;
        for (int i = 0; i < nLimit && tp != null; i++) {
            if (t.root == tp) return true;
            tp = tp.parent;
        }
        return false;
    }

	public  void	UpdateTouch() {
        // Mouse events take priority, and touches are read only in frames without a mouse press or
        // release. A release anywhere after a press calls OnUp. It clicks only if the pointer is
        // still over the button.
        if (Input.GetMouseButtonDown(0) && IsTouched(Input.mousePosition) ) {
			bPushed = true;
			OnDown();
		} else if (Input.GetMouseButtonUp(0) && bPushed) {
            bPushed = false;
            if (IsTouched(Input.mousePosition) )
				OnButtonClick();
			OnUp();
        } else {
            // A finger that began on the button is tracked by fingerId. It clicks only if it ends
            // over the button. If it is seen elsewhere first, it is released with no click.
            // Touches never set bPushed.
            foreach (Touch touch in Input.touches) {
                if (IsTouched(touch.position)) {
                    switch (touch.phase) {
                        case TouchPhase.Began:
                            fingerID = touch.fingerId;
                            OnDown();
                            break;
                        case TouchPhase.Ended:
                            if (fingerID == touch.fingerId) {
                                fingerID = -1;
                                OnUp();
                                OnButtonClick();
                            }
                            break;
                    }
                } else {
                    if (fingerID == touch.fingerId) {
                        fingerID = -1;
                        OnUp();
                    }
                }

            }
        }
	}
	public	virtual void	OnDown() {
		tmAction		= Time.time;
		oldScale		= defaultScale;
        // ZShift flattens depth to 30%, for example (1,1,1) becomes (1,1,0.3). Otherwise the
        // button grows by 16.5%.
        if (ZShift)
            newScale = new Vector3(defaultScale.x, defaultScale.y, defaultScale.z*0.3f);
        else
            newScale = defaultScale*1.165f;
    }
	public	virtual void	OnUp() {
		tmAction		= Time.time;
        // The release animation starts from the current scale, so a quick tap shrinks back
        // smoothly. If both a panel and an icon exist, the panel's scale wins.
        if (iconResizable != null) {
            oldScale    = iconResizable.localScale;
        }
        if (pan != null) {
            oldScale = pan.localScale;
        }
        newScale = defaultScale;
        bPushed = false;
	}
	public	virtual void	OnButtonClick() {
        // A locked button neither toggles nor notifies. An unlocked one toggles even with no
        // handler.
        if (!bLocked) {
            bToggle = !bToggle;
            if (handler)
                handler.OnClick(this);
        }
    }
}
