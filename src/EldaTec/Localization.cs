/*
 * Looks up display text by key. All strings come from Resources/Localization.json, shaped
 * { "English": { key: text, ... }, "<language>": { ... } }, read on the first Get. A key is looked
 * up in the current language, then in English; an unknown key is returned unchanged.
 */
using System.Collections;
using EvroLio.Utils;
using UnityEngine;

namespace EldaTec
{
	public static class Localization
	{
		private static Hashtable s_texts;

		private static string s_language = "English";

		public static string language
		{
			get { return s_language; }
			set { s_language = value; }
		}

		public static string Get(string key)
		{
			if (s_texts == null)
			{
				TextAsset asset = Resources.Load<TextAsset>("Localization");
				s_texts = (asset != null ? FCJson.jsonDecode(asset.text) as Hashtable : null) ?? new Hashtable();
			}
			return Find(s_language, key) ?? Find("English", key) ?? key;
		}

		private static string Find(string lang, string key)
		{
			Hashtable texts = lang != null ? s_texts[lang] as Hashtable : null;
			return texts != null && key != null ? texts[key] as string : null;
		}
	}
}
