/*
 * Static helpers with no state beyond fixed nickname rules and the Unix epoch. They convert screen
 * points to NGUI or Unity UI space, pick and grid-map positions on a map of 64-unit cells, and
 * format times. Nickname validation chains the character tests below and reports each failure in a
 * message box. Other helpers map the system language and error codes to text, and turn a country
 * code read from geocoding JSON into a Photon region.
 */
using UnityEngine;
using System;
using System.Text;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using EvroLio.Utils;
using System.Text.RegularExpressions;
using EldaTec;
using ExitGames.Client.Photon;
using Hashtable = System.Collections.Hashtable;

public static class Utils
{
	// ngui screenpos to ngui pos
    public static Vector3 ScreenPos_to_NGUIPos(Vector3 screenPos)
    {
        // ScreenToWorldPoint takes screenPos.z as the distance from the camera. The second step
        // expresses the point in the camera's local space rather than world space.
        Vector3 vec = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
        vec = UICamera.currentCamera.transform.InverseTransformPoint(vec);

        return vec;
    }

	public static Vector3 ScreenPos_to_UGUIPos(RectTransform transform, UnityEngine.EventSystems.PointerEventData eventData)
	{
		Vector3 pos;
		// Projects the pointer onto the rect's plane as seen by the pressing camera. A miss
		// returns Vector3.zero, which can't be told apart from a hit at the origin.
		if( RectTransformUtility.ScreenPointToWorldPointInRectangle(transform, eventData.position, eventData.pressEventCamera, out pos))
		{
			return pos;
		}
		return Vector3.zero;
	}

    public static Vector3 ScreenPos_to_NGUIPos(Vector2 screenPos)
    {
        return Utils.ScreenPos_to_NGUIPos(new Vector3(screenPos.x, screenPos.y, 0));
    }
	
	public static Vector3 RandomMapPos()
	{
		// Int Range excludes its maximum, so each axis gets 0..1199, and an independent coin flip
		// negates it. That gives -1199..1199 on x and z, with y always 0.
		int x = UnityEngine.Random.Range(0, 1200);
		int z = UnityEngine.Random.Range(0, 1200);
		if(UnityEngine.Random.Range(0, 2) == 1)
		{
			x = 0 - x;	
		}
		
		if(UnityEngine.Random.Range(0, 2) == 1)
		{
			z = 0 - z;	
		}
		return new Vector3(x, 0, z);
	}
	
	public static Vector3 RandomTargetPos(Vector3 vec)
	{
		// Yields 1 to 4, one per direction: +z, -z, -x, and +x as the fallthrough, each one
		// 64-unit cell away.
		int ran = UnityEngine.Random.Range(1, 5);
		if( ran == 1)
		{
			
			return new Vector3(vec.x, vec.y, vec.z+Const.MapTileSize);
		}
		else if( ran == 2)
		{
			return new Vector3(vec.x, vec.y, vec.z-Const.MapTileSize);
		}
		else if( ran == 3 )
		{
			return new Vector3(vec.x-Const.MapTileSize, vec.y, vec.z);
		}
		return new Vector3(vec.x+Const.MapTileSize, vec.y, vec.z);
	}
	
	public static Vector2 CurrentLocation(Vector3 pos)
	{
		// Axes are swapped: grid x comes from world z and grid y from world x, floored and offset
		// by 50. For example, (130, 0, -10) gives floor(-0.16)+50 = 49 and floor(2.03)+50 = 52, so
		// (49, 52).
		int x = Convert.ToInt32(Math.Floor(pos.z/Const.MapTileSize)) + Const.MapTileHalfCount;
		int z = Convert.ToInt32(Math.Floor(pos.x/Const.MapTileSize)) + Const.MapTileHalfCount;
		return new Vector2(x, z);
	}
	
	public static List<Vector3> NieLatticeData(Vector3 pos)
	{
		// Always returns nine points: the centre first, then straight and diagonal neighbours two
		// units away on x and z, with no bounds check.
		List<Vector3> vecList = new List<Vector3>();
		vecList.Add(pos);
		vecList.Add(new Vector3(pos.x, pos.y, pos.z + 2));
		vecList.Add(new Vector3(pos.x, pos.y, pos.z - 2));
		vecList.Add(new Vector3(pos.x - 2, pos.y, pos.z));
		vecList.Add(new Vector3(pos.x + 2, pos.y, pos.z));
		vecList.Add(new Vector3(pos.x - 2, pos.y, pos.z + 2));
		vecList.Add(new Vector3(pos.x - 2, pos.y, pos.z - 2));
		vecList.Add(new Vector3(pos.x + 2, pos.y, pos.z + 2));
		vecList.Add(new Vector3(pos.x + 2, pos.y, pos.z - 2));
		return vecList;
	}

    public static List<Vector2> NieLatticeData(Vector2 pos)
    {
        // Neighbours are kept inside 0..99 on both axes, centre first. For example, (0, 0) yields
        // only itself, (1, 0), (0, 1) and (1, 1), while an inner cell yields nine.
        List<Vector2> vecList = new List<Vector2>();
        vecList.Add(pos);
        if (pos.x < Const.MapTileCount - 1) vecList.Add(new Vector2(pos.x + 1, pos.y));
        if (pos.x > 0 ) vecList.Add(new Vector2(pos.x -1, pos.y));
        if (pos.y > 0 ) vecList.Add(new Vector2(pos.x, pos.y - 1));
        if (pos.y < Const.MapTileCount - 1) vecList.Add(new Vector2(pos.x, pos.y + 1));
        if ((pos.x < Const.MapTileCount - 1) && (pos.y > 0 )) vecList.Add(new Vector2(pos.x + 1, pos.y - 1));
        if ((pos.x > 0 ) && (pos.y > 0 )) vecList.Add(new Vector2(pos.x - 1, pos.y - 1));
        if ((pos.x < Const.MapTileCount - 1) && (pos.y < Const.MapTileCount - 1)) vecList.Add(new Vector2(pos.x + 1, pos.y + 1));
        if ((pos.x > 0 ) && (pos.y < Const.MapTileCount - 1)) vecList.Add(new Vector2(pos.x - 1, pos.y + 1));
        return vecList;
    }
	
	public static string GetTimeStr(int time)
	{
		string hour = "00";
		string minute = "00";
		string second = "00";
		
		// Minutes and seconds, each padded to two digits, and from an hour on the hours before them.
		// For example, 125 gives "02:05" and 3700 gives "01:01:40". Negative parts match no branch and
		// stay "00".
		int s = time%60;
		int m = time/60;
		int h = 0;
		if(m >= 60)
		{
			h = m/60;
			m = m%60;
		}
		
		
		if( (h > 0) && (h < 10) )
		{
			hour = "0" + h.ToString();
		}
		else if ( h >= 10 )
		{
			hour = string.Empty + h.ToString();
		}
	
		
		if( (m >= 0) && (m < 10) )
		{
			minute = "0" + m.ToString();
		}
		else if ( m >= 10 )
		{
			minute = string.Empty + m.ToString();
		}
		
		if( (s >= 0)  && (s < 10) )
		{
			second = "0" + s.ToString();
		}
		else if ( s >= 10 )
		{
			second = string.Empty + s.ToString();
		}
		
		return (h > 0 ? hour + ":" : string.Empty) + minute + ":" + second;
	}
	
   public static string GetTimeVar()
	{
		DateTime current = System.DateTime.Now;
        // Second and millisecond are joined unpadded, so 5 s and 42 ms give "542" and the length
        // varies.
        return string.Format("{0}{1}", current.Second, current.Millisecond);
	}
	
	//变换列表顺序
	public static List<PlayerBirthInfo> ShuffleList(System.Random random, List<PlayerBirthInfo> list)
	{
		{
			int i;
			PlayerBirthInfo t;
			// Fisher Yates shuffle to randomise list 
			for (i = 0; i < list.Count; i++)
			{
				// Next excludes its upper bound, so r lies in 0..Count-1-i, the unfixed part. The
				// pick is swapped into the last unfixed slot, and the same list instance is
				// returned shuffled.
				int r = random.Next(0, list.Count - i);
				t = list[r];
				list[r] = list[list.Count - 1 - i];
				list[list.Count - 1 - i] = t;
			}
		}
		return list;
	}
	
	//判断邮箱格式是否正确
	public static bool IsMail(string email)
	{
		// Surrounding whitespace is allowed. The local part is letters, digits, underscore or
		// hyphen with optional dotted word parts, and the domain must end in a 2 to 10 character
		// word part.
		return Regex.IsMatch(email, @"^\s*([A-Za-z0-9_-]+(\.\w+)*@([\w-]+\.)+\w{2,10})\s*$") ? true : false;	
	}
	
	//32位加密的方法
	public static string Md5Encryt(string str)
	{
		// Encoding.Default is platform-dependent, so non-ASCII input can hash differently across
		// platforms. The 16-byte digest becomes 32 lowercase hex characters.
		byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
		var md5 = new MD5CryptoServiceProvider();
		var output = md5.ComputeHash(bytes);
		md5.Clear();
		var sb = new System.Text.StringBuilder();
		foreach (var b in output)
		{
		    sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
	
	public static string GetStreamingAssetUrl(string assetName)
	{
		string url = string.Format("jar:file://{0}!/assets/{1}", Application.dataPath, assetName);
		return url;
	}
	
	public static bool IfStreamingFileExists(string fileName)
	{
		using (WWW www = new WWW(GetStreamingAssetUrl(fileName)))
		{
			while (!www.isDone) { }
			return string.IsNullOrEmpty(www.error);
		}
	}


    public static bool IsNumberOrEnglish(char ch)
    {
        // True for every character outside the three ranges, including digits, letters,
        // punctuation and spaces.
        return !(
               ((ch >= '\u4E00') && (ch <= '\u9FA5')) ||
               ((ch >= '\uAC00') && (ch <= '\uD7A3')) ||
               ((ch >= '\u31F0') && (ch <= '\u31FF')));
    }

    //非法单词过滤
    public static bool FilterWords(string text)
    {
        // Input is lowercased and Contains is case-sensitive, so only rules stored in lowercase
        // can match. The first match returns false.
        text = text.ToLower();
        for (int i = 0; i < Singleton<DataManager>.Instance.BadCharactersRules.Length; i++)
        {
            if (text.Contains(Singleton<DataManager>.Instance.BadCharactersRules[i]))
            {
                return false;//包含非法字符串
            }

        }
        return true;
    }

    //判断为汉字和数字、英文数量
    public static int CountOfNotNumberOrEnglish(string str)
    {
        int count = 0;
        for (int i = 0, j = str.Length; i < j; i++)
        {
            if (!IsNumberOrEnglish(str[i]))
            {
                count++;
            }
        }
        return count;
    }

    //包含符号
    public static bool IsContainIllegalSymbols(string text)
    {
        int length = text.Length;

        for (int i = 0; i < length; i++)
        {
            char ch = text[i];

            // Only the ASCII space is skipped; other separators, such as a non-breaking space, are
            // still caught by IsSeparator.
            if (ch == ' ')
            {
                continue;
            }

            if (char.IsPunctuation(ch) ||
                char.IsSeparator(ch) ||
                char.IsSymbol(ch) ||
                char.IsControl(ch))
            {
                return true;
            }
        }

        return false;
    }

    //判断是否包含特殊字符
    public static bool IsContainSpecialCharacters(string text)
    {
        char[] c = text.ToCharArray();
        for (int i = 0; i < c.Length; i++)
        {
            // Characters in 0x4E00..0x9FBB pass outright. All others must satisfy IsLetter or
            // IsNumber, which accept letters and digits from any script.
            if ((c[i] >= 0x4E00 && c[i] <= 0x9FBB) == false)            //判断是否含有汉字
            {
                if (char.IsNumber(c[i]) == false && char.IsLetter(c[i]) == false)//判断是否不是数字，是否不是英文（不把全角英文数算在内）
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// These are weighted length bounds: characters counted by CountOfNotNumberOrEnglish weigh 2,
    /// all others weigh 1.
    /// </summary>
    private static int _nickNameLengthMin = 2;
    private static int _nickNameLengthMax = 12;

    //不能说数字和空格
    private static string[] _nickNameCantString = {
        "0","1","2","3","4","5","6","7","8","9"," "
    };
    //昵称验证（汉字+符号）
    public static bool ValidateNewplayerName(string text)
    {
        // Strips surrogate code units, so emoji and other characters outside the Basic
        // Multilingual Plane vanish before any check.
        text = Regex.Replace(text, "\\p{Cs}", string.Empty);

        int notNumberOrEnglishCount = Utils.CountOfNotNumberOrEnglish(text);
        int numberOrEnglishCount = text.Length - notNumberOrEnglishCount;
		
        //昵称不能已数字或空格开头 或者 以空格结 尾
        bool beginOrEnd = false;
        for (int i = 0; i < _nickNameCantString.Length; i++)
        {
            if (text.StartsWith(_nickNameCantString[i]))
            {
                beginOrEnd = true;
            }
        }
        // Only the last entry is tested at the end, so the space must stay last in the array.
        if (text.EndsWith(_nickNameCantString[_nickNameCantString.Length - 1]))
        {
            beginOrEnd = true;
        }

        if (beginOrEnd)
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_NICKNAME_ERROR_1"), MB_TYPE.MB_SCALE_TEXT);
            return false;
        }
		
        //昵称不能包含的符号（符号、分隔符、控制字符）
        if (Utils.IsContainIllegalSymbols(text))
        {
            string msg = Localization.Get("IDS_DES_NICKNAME_ERROR_2");
            // The message receives 2, 12, 4 and 24 as {0} to {3}.
            msg = string.Format(msg, _nickNameLengthMin, _nickNameLengthMax, _nickNameLengthMin * 2, _nickNameLengthMax * 2);

            Singleton<UIMessageBox>.Instance.ShowMessageContent(msg, MB_TYPE.MB_SCALE_TEXT);
            return false;
        }
		
        // The weighted length must lie in 2..12. Two ranged characters plus three letters weigh
        // 2*2+3 = 7 and pass, while seven ranged characters weigh 14 and fail. An empty name
        // weighs 0 and fails here.
        if (notNumberOrEnglishCount * 2 + numberOrEnglishCount > _nickNameLengthMax ||
            notNumberOrEnglishCount * 2 + numberOrEnglishCount < _nickNameLengthMin)
        {
            string msg = Localization.Get("IDS_DES_NICKNAME_LENGTH");
            msg = string.Format(msg, _nickNameLengthMin, _nickNameLengthMax, _nickNameLengthMin * 2, _nickNameLengthMax * 2);

            Singleton<UIMessageBox>.Instance.ShowMessageContent(msg, MB_TYPE.MB_SCALE_TEXT);
            return false;
        }

        if (FilterWords(text) == false)
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_NICKNAME_ERROR_2"), MB_TYPE.MB_SCALE_TEXT);
            return false;
        }

        return true;
    }

    public static string GetTimeStamp(bool inSeconds = true)
    {
        // Convert.ToInt64 rounds to the nearest whole number rather than truncating. inSeconds true
        // gives seconds, false gives milliseconds.
        TimeSpan sinceEpoch = DateTime.UtcNow - k_epoch_time;
        string stamp = string.Empty;
        if (inSeconds)
            stamp = Convert.ToInt64(sinceEpoch.TotalSeconds).ToString();
        else
            stamp = Convert.ToInt64(sinceEpoch.TotalMilliseconds).ToString();
        return stamp;
    }

    public static System.DateTime k_epoch_time = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);

	#region Destroy

	public static void DestroySingleton<T>() where T:Component
	{
		// FindObjectOfType finds one active instance, and Destroy removes its whole GameObject at
		// the end of the frame. With no instance, nothing happens.
		T t = UnityEngine.Object.FindObjectOfType<T>(); 
		if (t != null)
		{  
			UnityEngine.Object.Destroy(t.gameObject);
		}
	}
	#endregion

    public static string GetSystemLanguge()
    {
        string tSystemLanguge = string.Empty;
        // Chinese and ChineseSimplified both map to "Chinese", and any unlisted language,
        // including Unknown, falls back to "English".
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Spanish:
                {
                    tSystemLanguge = "Spanish";//西班牙语
                    break;
                }
            case SystemLanguage.Portuguese:
                {
                    tSystemLanguge = "Portuguese";//葡萄牙语
                    break;
                }
            case SystemLanguage.Vietnamese:
                {
                    tSystemLanguge = "Vietnamese";//越南语
                    break;
                }
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                {
                    tSystemLanguge = "Chinese";//简体中文
                    break;
                }
            case SystemLanguage.ChineseTraditional:
                {
                    tSystemLanguge = "ChineseTraditional";//繁体中文
                    break;
                }
            case SystemLanguage.Thai:
                {
                    tSystemLanguge = "Thai";//泰国语
                    break;
                }
            case SystemLanguage.French:
                {
                    tSystemLanguge = "French";//法语
                    break;
                }
            case SystemLanguage.Italian:
                {
                    tSystemLanguge = "Italian";//意大利语
                    break;
                }
            case SystemLanguage.Indonesian:
                {
                    tSystemLanguge = "Indonesian";//印度尼西亚语
                    break;
                }
            case SystemLanguage.Russian:
                {
                    tSystemLanguge = "Russian";//俄语
                    break;
                }
            case SystemLanguage.Arabic:
                {
                    tSystemLanguge = "Arabic";//阿拉伯语
                    break;
                }
            default:
                {
                    tSystemLanguge = "English";//英语
                    break;
                }
        }

        return tSystemLanguge;
    }

    //根据服务器返回的错误码得到错误描述
    public static string GetErrorIDS(int errorCode)
    {
        // Known codes use their entry's localized text, unknown codes a generic message, and
        // either way the code is inserted as {0}.
        if (Singleton<DataManager>.Instance.errorDefineList.ErrorDefineMapping.ContainsKey(errorCode))
        {
            return (string.Format(Singleton<DataManager>.Instance.errorDefineList.ErrorDefineMapping[errorCode].ToLocalization(), errorCode));
        }
        else
        {
            return (string.Format(Localization.Get("IDS_MESSAGE_GLOBAL_ERROR_UNKNOW"), errorCode));
        }
    }

    //获取IP对应的国家
    public static string GetCountryShortName(string json)
    {
        string tCountry = string.Empty;
        try
        {
            // Walks results, then address_components, then types, taking short_name from a
            // component typed "country". The check at the top of the results loop stops after the
            // first result that yields one.
            Hashtable countryInfo = EvroLio.Utils.FCJson.jsonDecode(json) as Hashtable;
            if (countryInfo.ContainsKey("results"))
            {
                ArrayList results = countryInfo["results"] as ArrayList;
                for (int i = 0; i < results.Count; i++)
                {
                    Hashtable result = results[i] as Hashtable;
                    if (string.IsNullOrEmpty(tCountry) == false)
                    {
                        break;
                    }
                    if (result.ContainsKey("address_components"))
                    {
                        ArrayList components = result["address_components"] as ArrayList;
                        for (int j = 0; j < components.Count; j++)
                        {
                            Hashtable component = components[j] as Hashtable;
                            if (component.ContainsKey("types"))
                            {
                                ArrayList types = component["types"] as ArrayList;
                                for (int k = 0; k < types.Count; k++)
                                {
                                    string type = types[k] as string;
                                    if (type == "country" && component.ContainsKey("short_name"))
                                    {
                                        tCountry = component["short_name"] as string;
                                        // This leaves only the types loop, so a later country
                                        // component in the same result would replace the value.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any failure, such as a missing or wrongly typed node, is logged, and whatever was
            // found so far, possibly empty, is returned.
            Debug.LogError("e:" + e.ToString());
        }
        return tCountry;
    }

    public static EnumPhotonRegion GetRegionByShortName(string shortName)
    {
        string o_asid = "CN,KR,KP,MN,JP,VN,LA,KH,MM,TH,MY,SG,ID,PH,BN,TL,LK,MV,PK,IN,BD,NP,BT,AF,IR,TR,CY,SY,LB,PS,JO,IQ,KW,SA,YE,OM,AE,QA,BH,GE,AM,AZ,TM,UZ,KG,TJ";
        string o_american = "BS,BZ,US,BB,CA,CR,CU,SV,GD,GT,HN,HT,JM,LC,MX,NI,PA,DO,DM,TT,AG,KN,PR,GY,SR,VE,CO,EC,PE,BO,CL,AR,UY,PY,BR";
        // Matching is exact and case-sensitive, with Asia checked before Us. Anything else,
        // including null or lowercase codes, gets Eu: "JP" gives Asia, "BR" gives Us, "DE" gives
        // Eu.
        string[] countryListAsid = o_asid.Split(',');
        string[] countryListAmerican = o_american.Split(',');

        EnumPhotonRegion region = EnumPhotonRegion.Eu;
        for (int i = 0; i < countryListAsid.Length; i++)
        {
            if (countryListAsid[i] == shortName)
            {
                region = EnumPhotonRegion.Asia;
                return region;
            }
        }

        for (int i = 0; i < countryListAmerican.Length; i++)
        {
            if (countryListAmerican[i] == shortName)
            {
                region = EnumPhotonRegion.Us;
                return region;
            }
        }

        return region;
    }

    //获取IP对应的国家
    public static string GetCountryName(string json)
    {
        // Expects a string retCode of "200" and a result table. Nothing is caught here, and a
        // result lacking country returns null rather than empty.
        Hashtable countryInfo = EvroLio.Utils.FCJson.jsonDecode(json) as Hashtable;
        if (countryInfo.ContainsKey("retCode"))
        {
            string retCode = countryInfo["retCode"] as string;
            if (retCode == "200" && countryInfo.ContainsKey("result"))
            {
                Hashtable result = countryInfo["result"] as Hashtable;
                string country = result["country"] as string;

                return country;
            }
        }

        return string.Empty;
    }

    public static byte[] EncodeByteArray(byte[] src)
    {
        // Returns the input array itself, not a copy, so changes through the result also change
        // src.
        byte[] trueByte = src;

        return trueByte;
    }
}
