/*
 * At start, swaps the attached Text's content for the localized string under key, keeping the
 * current text when either is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EldaTec
{
	public class UILocalize : MonoBehaviour
	{      
		[SerializeField]
		private string key = null;  

		void Start()
		{  
			GetLanguageText ();
		}

		void GetLanguageText()
		{
			if (!string.IsNullOrEmpty(key))
			{  
				string str = Localization.Get(key);  
				if (!string.IsNullOrEmpty(str))
				{  
					GetComponent<Text>().text = str;
				}
			}
		}
	}
}  
