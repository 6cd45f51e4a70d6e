// Plug-in stand-in: NGUI's widgets (UIWidget, UIBasicSprite, UISprite, UITexture, UILabel). No
// drawing: each is a MonoBehaviour holding the values the scripts set.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha { get; set; } = 1f;
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
}

public class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}
