// Engine stand-in: UnityEngine.UI controls (Selectable, Button, Toggle, ToggleGroup, Slider,
// InputField, Dropdown). They hold their values; setting Toggle.isOn or Dropdown.value to a new
// value invokes onValueChanged, and an InputField's text shows in its textComponent, as in Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField]
		private Image m_Image;

		public bool interactable { get; set; } = true;

		// Unset (a blank placeholder control), it is the Image on the same object, added if missing,
		// as the editor's menu builds a control.
		public Image image
		{
			get
			{
				if (m_Image == null)
				{
					m_Image = GetComponent<Image>();
				}
				if (m_Image == null)
				{
					m_Image = gameObject.AddComponent<Image>();
				}
				return m_Image;
			}
			set { m_Image = value; }
		}
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class ToggleGroup : UIBehaviour
	{
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		private bool m_IsOn;

		public ToggleGroup group;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
				{
					return;
				}
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		private float m_Value;

		public float minValue = 0f;
		public float maxValue = 1f;
		public SliderEvent onValueChanged = new SliderEvent();

		// Clamped to minValue..maxValue; a change is told to the listeners.
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == m_Value)
				{
					return;
				}
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		private string m_Text = string.Empty;

		public Text textComponent { get; set; }

		// As in Unity, the text shows in the text component.
		public string text
		{
			get { return m_Text; }
			set
			{
				m_Text = value ?? string.Empty;
				if (textComponent != null)
				{
					textComponent.text = m_Text;
				}
			}
		}
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text { get; set; }
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[SerializeField]
		private Text m_CaptionText;
		private int m_Value;

		public List<OptionData> options { get; set; } = new List<OptionData>();
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

		// Unset (a blank placeholder control), it is a new child "Label" Text, as the editor's menu
		// builds a dropdown.
		public Text captionText
		{
			get
			{
				if (m_CaptionText == null)
				{
					GameObject label = new GameObject("Label");
					label.transform.SetParent(transform, false);
					m_CaptionText = label.AddComponent<Text>();
				}
				return m_CaptionText;
			}
			set { m_CaptionText = value; }
		}

		// As in Unity: no change (or no options) does nothing; else the value is clamped to the
		// options, the caption shows the chosen option and the listeners are told.
		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || options.Count == 0)
				{
					return;
				}
				m_Value = Mathf.Clamp(value, 0, options.Count - 1);
				if (m_CaptionText != null)
				{
					m_CaptionText.text = options[m_Value].text;
				}
				onValueChanged.Invoke(m_Value);
			}
		}
	}
}
