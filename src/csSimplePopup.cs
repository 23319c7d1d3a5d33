using UnityEngine;

public class csSimplePopup : MonoBehaviour {
	Vector3 vO;
	void OnDisable() { 
		this.transform.localScale = Vector3.zero;
	}
	public void Popup(bool bUp) {
		// dV of 2 means opening; a call repeating the current direction does nothing, unless the
		// popup is still inactive and has to be shown.
		if((dV == 2.0f) == bUp && gameObject.activeSelf)
			return;
		if(bUp) {
			dV = 2.0f;
			gameObject.SetActive(true);
		}
		else {
			dV = -2.0f;
		}
	}

	
	float rAge;
	float dV = 2;
	void Start () { 
		rAge = 0;
		vO = transform.localScale;
		transform.localScale = Vector3.zero;
	}
	void Update () {
		rAge += Time.deltaTime * dV;
		rAge = Mathf.Min(rAge, 1);
		
		// Eases in: rAge 0 gives 0, 0.5 gives about 0.33, 1 gives 1.
		float scale = Mathf.Clamp(2 / (2 - rAge) - 1, 0, 1);
		transform.localScale = vO * scale;
		// On closing, the object is hidden once it has shrunk to zero.
		if(dV < 0 && scale == 0) 
			gameObject.SetActive(false);
	}
}
