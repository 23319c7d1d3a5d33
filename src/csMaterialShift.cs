/*
 * Scrolls the renderer material's texture offset: Start applies the initial position, then each
 * frame Update adds velocity times elapsed time, so speeds are texture units per second.
 */
using UnityEngine;

public class csMaterialShift : MonoBehaviour {

	public float fXPos;
	public float fYPos;
	public float fVX;
	public float fVY;

	void Start () {
		SetPos(fXPos,fYPos);
	}
	
	public void SetPos(float x,float y)
	{
		renderer.material.mainTextureOffset = new Vector2 (x,y);
	}

	public void SetMaterial(Material mat)
	{
		renderer.material = mat;
	}

	public void SetVelocity(float vx,float vy)
	{
		fVX = vx;
		fVY = vy;
	}

	// Update is called once per frame
	void Update () {
		// For example, fVX 0.5 over a 0.02-second frame moves x by 0.01.
		renderer.material.mainTextureOffset = new Vector2 (renderer.material.mainTextureOffset.x + fVX * Time.deltaTime, renderer.material.mainTextureOffset.y+ fVY * Time.deltaTime);
	}
}
