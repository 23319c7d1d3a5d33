/*
 * Places and tracks cities for achievements. The static 64-bit mask status records opened cities:
 * Create picks the open or empty prefab from it, and setOpen sets a bit and opens the matching
 * achievement. Per-city tables, indexed 0 to 19 by nType, give a star score and coordinates.
 * cvt2Euler converts the coordinates to decimal degrees for CreateOnEarth, which places a star
 * marker on a globe, and for getCityAngle.
 */
using UnityEngine;

public class csCity : csMobileHelper {
	public int nType;

	public bool bAnimation;
	public Transform txtTitle;
	public Transform txtInfo;
	public Transform imgCity;
	public static long newAC;
	public static long status	= 0;

	public static GameObject Create( int nType, Vector3 pos ) {
		bool bOpen	= isOpened( nType );

		GameObject goCity	= (GameObject)Instantiate( Resources.Load( bOpen ? "Achieve/city" : "Achieve/city_empty" ), pos, Quaternion.identity );
		goCity.GetComponent<csCity>().nType	= nType;

		return goCity;
	}
	
	/// <summary>
	/// Star score per city, returned by getScore.
	/// </summary>
	private static int[] CityStar	= { 
		1, 1, 1, 1, 1, 
		1, 2, 3, 2, 3, 
		1, 2, 2, 2, 2, 
		2, 3, 2, 1, 1 };

	/// <summary>
	/// Coordinates in degrees.minutes form, converted by cvt2Euler before use.
	/// </summary>
	private static float[] Latitude	= {
		37.34f, 35.4f, 37.58f, 41.54f, 41.01f,
		-22.91f, -33.51f, 39.55f, 14.2f, 40.68f,
		30.03f, 36.1f, -27.9f, 51.3f, 41.23f,
		11.33f, 18.58f, 48.51f, 55.8f, 34.03f
	};
	private static float[] Longitude	= {
		126.58f, 139.45f, 23.43f, 12.3f, 28.58f,
		-43.19f, 151.12f, 116.25f, 100.33f, -74.04f,
		31.13f, -115.08f, -109.25f, -0.5f, 2.9f,
		104.55f, 72.49f, 2.21f, 37.6f, -118.15f
	};
	
	/// <summary>
	/// Reads the fraction as minutes. For example, 37.34 gives 37 + 34/60 = 37.5667, and -22.91
	/// gives -(22 + 91/60) = -23.5167.
	/// </summary>
	public static float cvt2Euler( float a60 ) {
		float a;
		
		float b, d = a60>0 ? a60 : -a60;
		a	= (int)d;
		b	= (d-a)*100/60;
		
		return a60>0 ? a+b : -a-b;
	}
	
	public static GameObject CreateOnEarth( int nType, Transform earth, float r ) {		
		Quaternion org	= earth.rotation;
		GameObject star	= (GameObject)MonoBehaviour.Instantiate( Resources.Load( "Achieve/Star 1" ), earth.position, Quaternion.identity );
		star.layer		= 0;
		// The slightly larger radius keeps the star just above the surface.
		r	*= 1.001f;
		// The earth's rotation is cleared while the star is placed, so the offsets apply in its
		// unrotated frame, then restored. Being parented, the star then turns with the earth.
		earth.rotation	= Quaternion.identity;
		star.transform.localScale	= new Vector3( earth.localScale.x * 0.1f, earth.localScale.y * 0.1f, earth.localScale.z * 0.1f ); 
		star.transform.Translate( 0, 0, -r );
		star.transform.parent		= earth.transform;
		star.transform.RotateAround( earth.position, Vector3.right, cvt2Euler(Latitude[nType] ) );
		// Uses the same 108 degree longitude offset as getCityAngle.
		star.transform.RotateAround( earth.position, Vector3.down, 108 + cvt2Euler(Longitude[nType]) );
		earth.rotation	= org;
		
		return star;
	}
	
	public static Vector2 getCityAngle( int idCity )
	{
		return new Vector2( cvt2Euler(Longitude[idCity]) + 108, cvt2Euler( Latitude[idCity] ) );
	}

	public static void	setOpen( int nType ) {
		csAchievement.Open( csAchievement.Type.Seoul + nType );
		// The shift count is masked to 0..63. C# masks long shifts the same way, so isOpened reads
		// the same bit.
		status	|= 1L << (nType & 0x3F);
	}
	public static bool	isOpened( int nType ) {
		return (status & (1L << nType)) != 0;
	}
	public static int	getScore( int nType ){
		return CityStar[nType];
	}
}
