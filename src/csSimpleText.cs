/*
 * Instantiates the "UI/pfSimpleText" prefab at a position, writes the message into its csMsText,
 * and returns the prefab's csSimpleText component.
 */
using UnityEngine;

public class csSimpleText : csMobileHelper
{
    public csMsText	txt;

    public static csSimpleText Create( Vector3 position, string strMsg )
    {
        GameObject	go	= (GameObject)Instantiate( Resources.Load("UI/pfSimpleText"), position, Quaternion.identity );
        csSimpleText	ui	= go.GetComponent<csSimpleText>();
        ui.txt.UpdateText( strMsg, 0, 0 );

        return ui;
    }

}
