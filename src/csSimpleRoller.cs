using UnityEngine;

public class csSimpleRoller : MonoBehaviour {
	Vector3 oldpos;
	float 	r;
// Use this for initialization
	void Start () {
		oldpos = transform.position;
		r = 326.4934f;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 dr = transform.position - oldpos;
		// Turns the object by how far it moved since last frame, so motion looks like rolling.
		transform.Rotate(dr.y * r, -dr.x * r, 0, Space.World);
		oldpos = transform.position;
	}
}
