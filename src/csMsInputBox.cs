/*
 * Turns a csMsText label into a tap-to-edit field backed by the touch-screen keyboard. The static
 * editing and keyboard fields are shared by all boxes, so only one box edits at a time. A click
 * calls SetFocus, which commits any other box being edited and opens the keyboard. Each frame,
 * OnGUI on the editing box copies the keyboard text into strMaking, then commits it when done or
 * restores the label's text when cancelled.
 */
using UnityEngine;
using System.Text;

public class csMsInputBox : csMobileHelper 
{
	public string strDefault = string.Empty;
	
	public GUISkin skin;
	public string strMaking;
	public Transform uiBox;

	public csMsText msText;
	public int nMaxByte;
	public bool bMultiLine;

	private static csMsInputBox editing;
	
	public delegate void OnCompleted(string strResult);
	public OnCompleted cbResult;

	void OnDestroy()
	{
		if (editing == this)
			CloseKeyboard();
	}

	public void UpdateText()
	{
		msText.UpdateText(strMaking);
		msText.gameObject.SetActive(true);
		// The callback fires only when the committed text differs from strDefault, so committing
		// the default text unchanged reports nothing.
		if (cbResult != null && strDefault != msText.strText)
			cbResult(msText.strText);
	}
	
	public void SetDefault(string txt)
	{
		// Setting both fields means a later commit of this same text is not reported as a change.
		strMaking = strDefault = txt;
		msText.UpdateText(strMaking);
		msText.gameObject.SetActive(true);
	}
	
	public int GetLength()
	{
		return msText.strText.Length;
	}
	
	static TouchScreenKeyboard keyboard = null;
	
	public void SetFocus(bool bFocus)
	{
		if (bFocus)
		{
			if (editing != null)
				editing.UpdateText();
			editing = this;
			
			keyboard = TouchScreenKeyboard.Open(editing.msText.strText, TouchScreenKeyboardType.Default);
		}
		else
		{
			if (editing == this)
				editing = null;
			if (editing == null)
				CloseKeyboard();
		}
	}
	
	public override bool OnClick(int idButton, object param)
	{
		SetFocus(true);
		return true;
	}
	
	public void CloseKeyboard()
	{
		// An active keyboard is only deactivated, with no commit; when there is no active
		// keyboard, the box still editing commits its pending text.
		if (keyboard != null && keyboard.active)
		{
			keyboard.active = false;
			keyboard = null;
		}
		else if (editing != null)
		{
			editing.UpdateText();
		}		
		editing = null;
	}

	private void OnGUI()
	{
		SetGUIMatrix();
		GUI.skin = skin;
		if (editing == this && keyboard != null)
		{
			// The keyboard text is trimmed, then cut to fit the editing box's nMaxByte limit in
			// UTF-8 bytes.
			strMaking = makeShort(keyboard.text.Trim(), editing.nMaxByte);

			if (keyboard.wasCanceled)
			{
				strMaking = msText.strText;
				editing = null;	// handled here: CloseKeyboard must not commit again
				CloseKeyboard();
			}
			else if (keyboard.done)
			{
				UpdateText();
				editing = null;
				CloseKeyboard();
			}
		}
	}

	Rect GetRect(Transform ui)
	{
		Rect rect = new Rect();
		Vector3 min = GUI.matrix.inverse.MultiplyPoint(Camera.main.WorldToScreenPoint(ui.renderer.bounds.min));
		Vector3 max = GUI.matrix.inverse.MultiplyPoint(Camera.main.WorldToScreenPoint(ui.renderer.bounds.max));
		
		rect.width = max.x -min.x;
		rect.height = max.y - min.y;
		rect.x = min.x;
		// GUI y grows downward, unlike screen y, so the rectangle's top is flipped against
		// DefaultScreenHeight.
		rect.y = DefaultScreenHeight - min.y - rect.height;

		return rect;
	}

	string makeShort(string raw, int nBytes)
	{
		char[] chars = raw.ToCharArray();
		// Removes characters from the end until the UTF-8 bytes fit. For example, "héllo" with
		// nBytes 4 tries 6, then 5, then 4 bytes and returns "hél".
		for (int i=chars.Length; i>0; i--)
		{
			if (Encoding.UTF8.GetBytes(chars,0,i).Length <= nBytes)
				return new string(chars, 0, i);
		}
		return raw;
	}
}
