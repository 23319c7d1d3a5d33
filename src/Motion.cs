using UnityEngine;

/// <summary>
/// One board move animation of csBoard: piece id goes from src to dst (local positions) once tick
/// has passed delay; csBoard.DoMotion advances tick and drops the motion at its end.
/// </summary>
public class Motion
{
	public int id;
	public Vector3 src;
	public Vector3 dst;
	public bool bCaptureMove;	//ends with the capture effect and sound
	public float tick;
	public float delay;

	public Motion(int id, Vector3 src, Vector3 dst, bool bCaptureMove, float delay = 0)
	{
		this.id = id;
		this.src = src;
		this.dst = dst;
		this.bCaptureMove = bCaptureMove;
		this.delay = delay;
		tick = 0;
	}
}
