/*
 * Scrolls a renderer's texture by advancing its main texture offset each frame by a velocity times
 * frame time. The offset can also be set directly, or the material replaced.
 */
using UnityEngine;

public class csSimpleMaterialShift : MonoBehaviour {
	public float fXPos;
	public float fYPos;
	public float fVX;
	public float fVY = 0.1f;

// Use this for initialization
	void Start () {
		SetPos(fXPos, fYPos);		
		// Scrolling uses 0.2, whatever the serialized fVY.
		fVY = 0.2f;
	}
	
	public void SetPos(float x, float y) {
		renderer.material.mainTextureOffset = new Vector2(x, y);
	}		
	public void SetMaterial(Material mat) {
		renderer.material = mat;
	}		
	public void SetVelocity(float vx, float vy) {
		fVX = vx;
		fVY = vy;
	}		
	void Update () {
		// The offset grows by velocity times deltaTime. With fVY 0.2 it moves 0.2 texture units
		// per second, independent of frame rate.
		renderer.material.mainTextureOffset = new Vector2(renderer.material.mainTextureOffset.x + fVX * Time.deltaTime,
															renderer.material.mainTextureOffset.y + fVY * Time.deltaTime);
	
	}
}
