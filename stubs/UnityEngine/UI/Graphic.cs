// Engine stand-in: UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image).
// They hold what is set; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public virtual Material material { get; set; }

		// UI objects carry a RectTransform in Unity; a plain Transform is swapped for one on first use.
		public RectTransform rectTransform
		{
			get
			{
				RectTransform rt = transform as RectTransform;
				return rt != null ? rt : gameObject.AddComponent<RectTransform>();
			}
		}

		public virtual void SetNativeSize()
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = string.Empty;
	}

	public class Image : MaskableGraphic
	{
		private Sprite m_OverrideSprite;
		private float m_FillAmount = 1f;

		public Sprite sprite { get; set; }

		// Unity's getter falls back to sprite while no override is set.
		public Sprite overrideSprite
		{
			get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
			set { m_OverrideSprite = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}
}
