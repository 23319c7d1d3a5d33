/*
 * Fills each control with text looked up by its type at start.
 */
using UnityEngine;
using System;

public class csStaticBoard : csMobileHelper {
	public Transform[] Controls;
	public csText.Type[] typeControls;
	
	// Use this for initialization
	public override void Start () {
		UpdateText();
	}

	public void UpdateText() {
		// typeControls is read at the same index as Controls.
		for(int i=0; i<Controls.Length; i++)
			csMobileHelper.setText(Controls[i], csText.get(typeControls[i]));
	}
}
