/*
 * Shows one string through either a SysFontText or a TextMesh, and keeps only one of them. In the
 * Windows editor the SysFontText object is destroyed; on other platforms the TextMesh is
 * destroyed. Start scales the font, loads the localized text when idText is set, and lays the text
 * out. UpdateText can size the text to fit tLimitBox. Update runs the alpha fade that DoFadeEffect
 * starts.
 */
using UnityEngine;

public class csMsText : MonoBehaviour 
{
	const float fontScale = 0.0025f;

	public string strText;
	public csText.Type idText;
	public SysFontText sft;
	public TextMesh tmDebug;
	public Transform tLimitBox;

	public float fLimitRatio = 0.9f;
	public float fLimitRatioY;

	public float fLimitBoxWidth;
	public float fLimitBoxHeight;

	/// <summary>
	/// Fade state: 1 fades in, -1 fades out and then deactivates the object, 0 means no fade is
	/// running.
	/// </summary>
	int fFadeAction;
	float tFade;
	float tDuration = 1f;

	void Awake()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			if (sft)
				Destroy(sft.gameObject);
		}
		else
		{
			if (tmDebug)
				Destroy(tmDebug.gameObject);
			tmDebug = null;
			if (sft)
				sft.gameObject.SetActive(true);
		}
	}

	void Start()
	{
		if (sft)
			sft.SetRescaler(fontScale, fontScale);
		if (idText != csText.Type.NONE)
			strText = csText.get(idText);
		UpdateText(strText);
	}

	void Update()
	{
		if (fFadeAction != 0)
		{
			tFade += Time.deltaTime;
			// For example, with tDuration 0.5 and tFade 0.2 the ratio is 0.4, so alpha is 0.4
			// while fading in and 0.6 while fading out.
			float ratio = Mathf.Clamp(tFade / tDuration, 0f, 1f);
			Color color = GetColor();
			color.a = fFadeAction == 1 ? ratio : 1f - ratio;
			SetColor(color);
			// The clamp makes the ratio exactly 1 once tFade passes tDuration, and that ends the
			// fade.
			if (ratio == 1f)
			{
				if (fFadeAction == -1)
					gameObject.SetActive(false);
				fFadeAction = 0;
			}
		}
	}

	public void DoFadeEffect(bool bIN, float tDuration = 1)
	{
		tFade = 0f;
		this.tDuration = tDuration;
		Color color = GetColor();
		// Fade-in starts fully transparent and fade-out fully opaque. Activating the object lets
		// Update run the fade.
		color.a = bIN ? 0 : 1;
		SetColor(color);
		fFadeAction = bIN ? 1 : -1;
		gameObject.SetActive(true);
	}

	public void OnLocaleChanged()
	{
		if (idText != csText.Type.NONE)
		{
			strText = csText.get(idText);
			UpdateText(strText);
		}
	}
	
	public MeshRenderer GetRenderer()
	{
		if (sft)
			return sft.transform.GetComponent<MeshRenderer>();
		else
			return tmDebug.transform.GetComponent<MeshRenderer>();
	}
	
	public float GetPixelWidth()
	{
		if (sft)
			return sft.TextWidthPixels;
		else
		{
			MeshRenderer rend = tmDebug.transform.GetComponent<MeshRenderer>();
			// Projects the renderer's world width and the origin to the screen; their x difference
			// is the width in pixels.
			return Camera.main.WorldToScreenPoint(new Vector3(rend.bounds.size.x, 0,0)).x - Camera.main.WorldToScreenPoint(Vector3.zero).x;
		}
	}
	
	public void SetColor(Color color)
	{
		if (sft != null)
			sft.FontColor = color;
		if (tmDebug != null)
			tmDebug.color = color;
	}
	
	public Color GetColor()
	{
		// The TextMesh takes priority when one is present.
		if (tmDebug != null)
			return tmDebug.color;
		else
			return sft.FontColor;
	}

	public void SetWordWrap(int pixelWidth)
	{
		if (sft)
		{
			float width = Camera.main.ScreenToWorldPoint(new Vector3(pixelWidth, 0,0)).x - Camera.main.ScreenToWorldPoint(Vector3.zero).x;
			// Converts the pixel width to world units, then divides out the font scaler and the
			// object's world x scale to get SysFontText's own units.
			sft.MaxWidthPixels = (int) (width / sft.sysFontScaler.x / transform.lossyScale.x);
		}
	}

	public void UpdateText(string strNew, float widthLimitPixel = 0, float heightLimitPixel = 0)
	{
		strText = strNew;

		if (tLimitBox)
		{
			Vector3 scaler;
			// The on-screen size of one fontScale step in the text's local space. Dividing the
			// box's screen size by it gives the limit in font units.
			if (sft != null)
				scaler = Camera.main.WorldToScreenPoint(sft.transform.TransformPoint(new Vector3(fontScale, fontScale, 0))) - Camera.main.WorldToScreenPoint(sft.transform.TransformPoint(Vector3.zero));
			else
				scaler = Camera.main.WorldToScreenPoint(tmDebug.transform.TransformPoint(new Vector3(fontScale, fontScale, 0))) - Camera.main.WorldToScreenPoint(tmDebug.transform.TransformPoint(Vector3.zero));

			Vector3 size = Camera.main.WorldToScreenPoint(tLimitBox.renderer.bounds.max) - Camera.main.WorldToScreenPoint(tLimitBox.renderer.bounds.min);

			// For example, a 200-pixel box with a 0.5-pixel scaler and ratio 0.9 gives 360. Abs
			// covers projections that come out negative. The height uses the larger of the two
			// ratios.
			fLimitBoxWidth  = Mathf.Abs(size.x/scaler.x) * fLimitRatio;
			fLimitBoxHeight = Mathf.Abs(size.y/scaler.y) * Mathf.Max(fLimitRatio, fLimitRatioY);
		}

		// Positive stored limits override the caller's arguments; zero keeps the arguments.
		if (fLimitBoxWidth > 0)
			widthLimitPixel = fLimitBoxWidth;
		if (fLimitBoxHeight > 0)
			heightLimitPixel = fLimitBoxHeight;

		if (sft != null)
		{
			sft.SetMaxWidth(widthLimitPixel, heightLimitPixel);
			sft.Text = strNew;
			sft.Update();
		}
		else if (tmDebug != null)
			tmDebug.text = strNew;
	}


	Vector2 GetNormalArea(Renderer ren)
	{
		// Bounds are measured with the rotation reset to identity, so they give the unrotated
		// width and height. The original rotation is restored afterwards.
		Quaternion rot = ren.transform.rotation;
		ren.transform.rotation = Quaternion.identity;
		Vector2 area = new Vector2(ren.bounds.size.x, ren.bounds.size.y);
		ren.transform.rotation = rot;
		
		return area;
	}
}
