/*
 * Shows a prefab message that persists across scene loads and stacks downward by the count of live
 * messages. Only the newest message's camera stays enabled, and each message shrinks vertically in
 * its last second before destroying itself.
 */
using UnityEngine;

public class csSpotMessage : csMobileHelper {
	private static GameObject prev;

	public csMsText mMsg;
	
	/// <summary>
	/// Live message count; Create increments it and OnDestroy decrements it.
	/// </summary>
	public static int n = 0;
	void Awake() {
		DontDestroyOnLoad(this.gameObject);
	}
	void OnDestroy() { n--;}
	
	public static GameObject Create(csAlarmMessage msg, float tAlive = 5) {
		// Each message is placed 0.2 lower per live message: n 0 gives y 0.2, n 1 gives 0.
		GameObject objMsg = (GameObject)GameObject.Instantiate(Resources.Load("UI/pfSpotMessage"), new Vector3(100,0.2f-n++*0.2f,0), Quaternion.identity);
		if(msg.clip != null)
			objMsg.audio.clip = msg.clip;
		if(csMobileHelper.bEffect)
			objMsg.audio.Play();
		// With another message alive, the previous one's camera is disabled.
		if(n > 1 && prev!=null) {
			prev.camera.enabled = false;
		}
		prev = objMsg;
		csSpotMessage spotMsg = objMsg.GetComponent<csSpotMessage>();
		spotMsg.mMsg.UpdateText(msg.strMessage, 0, 0);
		spotMsg.tAlive = tAlive;
		return objMsg;
	}

	float tAlive = 5;
	Vector3 v = Vector3.zero;
	public override void Update() {
		tAlive -= Time.deltaTime;
		if(tAlive < 1) {
			// The y scale eases toward 0 with 0.5 s smoothing.
			transform.localScale = Vector3.SmoothDamp(transform.localScale, new Vector3(1,0,1), ref v, 0.5f);
		} 
		if(tAlive <= 0) {
			GameObject.Destroy(gameObject);
		}
	}
}
