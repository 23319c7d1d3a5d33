/*
 * A dialog box. Create instantiates the dialog prefab and lays out one csButton per extra string
 * in a grid, with the dialog as their handler. A click stores the button id in nResult and asks
 * the handler's OnDlgReturn. A true result destroys the dialog. An optional timer counts down,
 * timing out with nResult -1, or counts up, and redraws the message each whole second. Two effect
 * objects show which way the timer runs.
 */
using UnityEngine;
using System.IO;

public class csDialog : csMobileHelper {
    private UnityEngine.GameObject[]  buttons;

	public GameObject	dlgMessage;
    public csMobileHelper  handler;
	public 	int		nDlgID;
	public 	int		nResult = -1;
	public 	int		nParam;
	public 	object	nParamObject;
	public string	strText;
	private int		fCountDown;
	private float	tmCountDown;
    public  csTextFile  asp;
    public  GameObject  pfTips;
    GameObject          goTips;

    public Transform    tFXFlow;
    public Transform    tFXStandBy;

    public Camera       camFX;
    public Transform    uiRoot;

    protected static string strDialogPrefab = string.Empty;

	public override void Start() {
        base.Start();

		if (fCountDown != 0 )
			ShowTips(true);

		Invalidate();
	}
    /// <summary>
    /// Instantiates the given prefab only. No buttons or text are set up.
    /// </summary>
    public static  csDialog  Create(int dlgID, string strPfPath, csMobileHelper handler, Vector3 pos)
    {
        GameObject l = (GameObject)GameObject.Instantiate(Resources.Load(strPfPath), pos, Quaternion.identity);
        csDialog c = l.GetComponent<csDialog>();
        c.nDlgID = dlgID;
        c.handler = handler;
        return c;
    }
	public static	GameObject	Create( int dlgID, object [] strText, csMobileHelper handler, Vector3 pos, bool bUpsideDown = false, int nCountDown=0  ) {
		GameObject l = (GameObject)GameObject.Instantiate( Resources.Load( "UI/pfDialog" ), pos, Quaternion.identity );
		csDialog	com	= l.GetComponent<csDialog>();
		com.nDlgID	= dlgID;
		// A positive nCountDown counts down from that many seconds. A negative one counts up from
		// zero and never times out.
		if (nCountDown != 0) {
			if (nCountDown > 0) {
				com.tmCountDown	= nCountDown;
				com.fCountDown	= -1;
			} else {
				com.tmCountDown	= 0;
				com.fCountDown	= 1;
			}
		}
        // The first entry is the message, and each later entry is a button label.
        com.strText = (string)strText[0];
        com.handler = handler;

        if (strText.Length > 1) {
            float   fh = 2.8f;   // horizontal gap
            float   fv = 1.0f;   // vertical gap
            float   px = 0;     // horizontal position
            float   py = -1.5f;    // vertical position

            Vector2 xy = new Vector2(3, 1);  // buttons per row and number of rows
            // Up to 3 buttons sit in one row. For more, 3 columns are used when the count divides
            // by 3, otherwise 2. For example, 7 entries give 6 buttons in 3 columns and 7/3 = 2
            // rows. 6 entries give 5 buttons in 2 columns and 3 rows.
            if (strText.Length <= 4) {
                xy = new Vector2(strText.Length-1, 1);
            } else {
                if ((strText.Length - 1) % 3 == 0)
                    xy = new Vector2(3, strText.Length / 3);
                else
                    xy = new Vector2(2, strText.Length / 2);
            }
            if (xy.y > 1)
                py += 0.25f*(xy.y - 1);
            com.dlgMessage.transform.localPosition = new Vector3(0, 0.5f+0.5f*xy.y, -0.5f);
            com.buttons = new GameObject[strText.Length - 1];
            int n=0;
            for( int i=0; i < xy.y; i++ ) {
                // Centers each row. With 3 columns the first button starts at 0.1 - 2.8 = -2.7.
                px = 0.1f-fh*(xy.x-1)*0.5f;
                for (int j = 0; j < xy.x && n < com.buttons.Length; j++) {
                    com.buttons[n] = csButton.Create(n, (string)strText[n + 1],
                        com, Vector3.zero
                        );
                    // The position is set relative to uiRoot. Without uiRoot, it is a world
                    // position, and the reparenting under the dialog keeps it. Button ids equal
                    // their index, so nResult is the label's index minus one.
                    com.buttons[n].transform.parent = com.uiRoot;
                    com.buttons[n].transform.localPosition = new Vector3(pos.x + px, pos.y + py, pos.z-0.5f);
                    if (com.uiRoot == null)
                        com.buttons[n].transform.parent = com.transform;
                    px += fh;
                    n++;
                }
                py -= fv;
            } 
        }
        
        if ( bUpsideDown ) {
            l.transform.eulerAngles	= new Vector3(0, 0, 180 );
		}
		return l;
	}
	public void setText( csText.Type idMessage, int id=-1 ) {
        if (id == -1)
			strText	= csText.get( idMessage );
		else 
			buttons[id].GetComponent<csButton>().idText = idMessage;
	}

    private void setText() {
		if (!dlgMessage)
			return;
        if (fCountDown != 0) {
            // strText is a format string: {0} gets the seconds within the minute and {1} the
            // minutes. For example, 125 s gives 5 and 2.
            int tmc = Mathf.CeilToInt(tmCountDown);
            setText(dlgMessage, string.Format(strText, tmc%60, (tmc/60)%60));
        }
        else {
            setText(dlgMessage, strText);
        }
	}

	/// <summary>
	/// A timeout passes null, which skips the base call and keeps nResult at -1. handler must be
	/// set, or this throws.
	/// </summary>
	public override void OnClick( csButton button ) {
		if (button != null) {
			base.OnClick(button);
			nResult	= button.buttonID;
		}
        if (handler.GetComponent<csMobileHelper>().OnDlgReturn(this))
			Close();
	}
	public override bool OnClick(int idButton, object param) {
		return true;
	}
	public void Expire() {
		tmCountDown = 0;
	}
	public override void Update() {
		if (fCountDown != 0) {
			int	old	= Mathf.FloorToInt(tmCountDown);
			tmCountDown += Time.deltaTime*fCountDown;
			// The text is redrawn only when the whole-second value changes. Timeout fires when the
			// value drops below zero. Expire sets it to 0, so the next frame's decrement triggers
			// the timeout.
			if (old != Mathf.FloorToInt(tmCountDown) ) {
				setText();
				if (tmCountDown < 0) {
					nResult	= -1;
					OnClick(null);
					fCountDown = 0;
				}
			}
		}
        if (tFXFlow)
            tFXFlow.gameObject.SetActive(fCountDown < 0);
        if (tFXStandBy)
            tFXStandBy.gameObject.SetActive(fCountDown > 0);
    }
	public virtual	void	Invalidate() {
		setText();
	}
	public virtual	void	Close() {
        Destroy(gameObject);
	}
    public  virtual void    OnClose() {
    }
    /// <summary>
    /// Creates the tip under the dialog when none exists and bShow is true. Every other call
    /// destroys the current tip.
    /// </summary>
    public  void            ShowTips(bool bShow) {
        if (!goTips && bShow) {
            goTips	= (GameObject)GameObject.Instantiate( pfTips );
            goTips.transform.parent         = transform;
            goTips.transform.localPosition  = new Vector3(0, -3.5f, 0);
        }
        else
            GameObject.Destroy(goTips);
    }
}
