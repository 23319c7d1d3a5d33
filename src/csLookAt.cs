/*
 * Each frame restores the starting local position, then moves the object height units toward the
 * camera and copies its rotation, so the offset never builds up.
 */
using UnityEngine;

public class csLookAt : MonoBehaviour {
	public float height;
	public Camera lookCam;

	Vector3	_org;
	void Start()
	{
		_org = transform.localPosition;
		if (lookCam == null) {
			lookCam = csBoard.ViewCam;
		}
	}
	void Update()
	{
		transform.localPosition = _org;

		Vector3 pos = transform.position;
		Vector3 delta = lookCam.transform.position-pos;


		transform.position = pos + delta.normalized*height;
		transform.eulerAngles = lookCam.transform.eulerAngles;
	}
}
