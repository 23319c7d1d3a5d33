/*
 * Base behaviour for scene objects that gives them shared audio switches, GUI scaling from an
 * 800x480 design size, a recursive text setter and legacy-animation playback. Subclasses override
 * the empty Update and click or dialog hooks.
 */
using UnityEngine;

public class csMobileHelper : MonoBehaviour
{
	/// <summary>
	/// This is shared by all instances. Each later Start that plays a looping clip overwrites it.
	/// </summary>
	public static AudioSource AudioSourceLooping;

	//--------------------------------------------------
	// public .
	//--------------------------------------------------

	public static float DefaultScreenWidth = 800.0f;
	public static float DefaultScreenHeight = 480.0f;

	/// <summary>
	/// These flags are read only in Start and PlayOneShot, so changing them does not stop a source
	/// already playing.
	/// </summary>
	public static bool bMusic = true;
	public static bool bEffect = true;

	public virtual void Start ()
	{
		if (audio != null) {
			// A looping source counts as music and a non-looping one as an effect, and each plays
			// only if its flag is on.
			if ((bMusic && audio.loop) || (bEffect && !audio.loop)) {
				audio.Play();

				if (audio.loop) {
					AudioSourceLooping = audio;
				}
			}
		}

		// With this off, Unity skips the GUI layout pass for this behaviour's OnGUI.
		useGUILayout = false;
	}

	public void PlayOneShot(AudioClip effect)
	{
		if (audio != null && bEffect) {
			audio.PlayOneShot(effect);
		}
	}

	public virtual void Update () { }

	public void SetGUIMatrix()
	{
		// Example: a 1600x960 screen gives a scale of 2 on both axes, so GUI coordinates written
		// for 800x480 fill the screen.
		float FpHeight = Screen.height / DefaultScreenHeight;
		float FpWidth = Screen.width / DefaultScreenWidth;

		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(FpWidth, FpHeight, 1));
	}

	// http://gamedev.stackexchange.com/questions/55372/unity-get-position-between-camera-and-object.
	public static Vector3 FindUIPosition(Camera cm, float x, float y, float z)
	{
		// x, y and z are in the camera's local space. cameraToWorldMatrix turns them into a world
		// position.
		Vector3 v3Pos = cm.cameraToWorldMatrix.MultiplyPoint3x4(new Vector3(x, y, z));
		return v3Pos;
	}

	public virtual void OnClick(csButton button) {}
	public virtual bool OnClick(int idButton, object param = null) { return true; }
	public virtual bool OnDlgReturn(csDialog dialog) { return true; }

	public static bool setText(GameObject go, string strTitle)
	{
		return setText(go.transform, strTitle);
	}

	public static bool setText(Transform tr, string strTitle) {
		// Unity's bool conversion is false for both null and destroyed objects.
		if (!tr) { return false; }

		TextMesh tmChild = tr.GetComponent<TextMesh>();
		if (tmChild) {
			tmChild.text = strTitle;
			return true;
		}

		csMsText txt = tr.GetComponent<csMsText>();
		if (txt) {
			txt.UpdateText (strTitle);
			return true;
		}

		// The search is depth-first. The first TextMesh or csMsText found gets the text, and later
		// matches are left unchanged.
		for (int i = 0; i < tr.childCount; i ++) {
			if (setText(tr.GetChild(i), strTitle)) {
				return true;
			}
		}
		
		return false;
	}

	#region Animation
	// history
	// https://forum.unity3d.com/threads/how-to-get-an-animation-to-play-only-once.148014/
	// http://answers.unity3d.com/questions/59134/how-do-i-play-an-animation-backwards.html
	public Animation ShowAnimation(string strGameObject, string strAnimation, bool bForward = true)
	{
		// Find returns null when no active object has this name, and the next line then throws.
		GameObject TargetAnimationObject = GameObject.Find(strGameObject);
		AnimationState ans = TargetAnimationObject.animation[strAnimation];

		if (bForward) {
			ans.speed = 1.0f;
			ans.time = 0.0f;
		} else {
			ans.speed = -1.0f;
			// For reverse play the animation starts at its end and runs backwards.
			ans.time = ans.length;
		}

		// Blend is used while another clip is playing; otherwise Play starts the clip.
		if (TargetAnimationObject.animation.isPlaying) {
			TargetAnimationObject.animation.Blend(strAnimation);
		} else {
			TargetAnimationObject.animation.Play(strAnimation);
		}

		return TargetAnimationObject.animation;
	}
	#endregion
}
