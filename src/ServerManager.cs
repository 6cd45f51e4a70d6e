/*
 * The launcher step of the GameLaunch scene and the server settings it carries into later scenes.
 * PreBoot sets the web root (op.json "Url"), the channel config sets the build tag and app name;
 * everything else has a plain default (no force update, no notice, ads off, 300 s video cooldowns,
 * 50/100 video gold, empty URLs). On Start it fetches s_web_root + "serverconfig.json", a JSON
 * object whose keys are the names of these static fields (a missing key keeps the default) plus
 * "HttpUrl", "SocketIP" and "SocketPort" for the HTTP command URL and the game socket. It then
 * points HttpManager and SocketManager there, starts AdmobAds, has DataManager load the tables and
 * opens the Login scene. A failed fetch is logged and the defaults are kept; the HTTP URL then is the web root.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;
using EvroLio.Utils;

public class ServerManager : MonoBehaviour
{
	public static string s_web_root = string.Empty;
	public static string s_serverpost_tag = string.Empty;
	public static string s_build_tag = string.Empty;
	public static string s_app_name = string.Empty;

	// 1 = forced update (UIWelcome), 2 = optional update button (UINotice).
	public static int s_needForceUpdate = 0;
	public static string s_forceUpdateUrl = string.Empty;
	public static bool showNotice = false;
	public static string serverNoticeTitle = string.Empty;
	public static string serverNoticeContent = string.Empty;
	public static string s_logServerUrl = string.Empty;

	public static string s_google_admob_app_id = string.Empty;
	public static string s_google_admob_gamereslut_video_id = string.Empty;
	public static string s_gAdGameID = string.Empty;
	public static bool s_adIsOpen = false;
	// An interstitial every s_adGameNum matches.
	public static int s_adGameNum = 0;

	// Reward video cooldowns in seconds: store, game result, title.
	public static int s_videoADtime = 300;
	public static int s_videoADtimeGameResult = 300;
	public static int s_videoADTitleTime = 300;
	// Reward video gold shown before (S) and after (E) the video.
	public static int s_videoADGoldStoreS = 50;
	public static int s_videoADGoldStoreE = 100;
	public static int s_videoADGoldGameReslutS = 50;
	public static int s_videoADGoldGameReslutE = 100;
	public static int s_videoADTitleS = 50;
	public static int s_videoADTitleE = 100;

	const string k_config_file = "serverconfig.json";
	const string k_login_scene = "Login";

	IEnumerator Start()
	{
		string httpUrl = s_web_root;
		using (WWW www = new WWW(s_web_root + k_config_file))
		{
			while (string.IsNullOrEmpty(www.error) && !www.isDone)
			{
				yield return null;
			}
			Hashtable config = string.IsNullOrEmpty(www.error) ? FCJson.jsonDecode(www.text) as Hashtable : null;
			if (config == null)
			{
				Debug.LogError("[ServerManager] No server config from " + www.url + ": " + www.error);
			}
			else
			{
				// Each key named like a static field above sets that field.
				foreach (FieldInfo field in typeof(ServerManager).GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					if (config.ContainsKey(field.Name))
					{
						field.SetValue(null, Convert.ChangeType(config[field.Name], field.FieldType));
					}
				}
				if (config.ContainsKey("HttpUrl"))
				{
					httpUrl = config["HttpUrl"] as string;
				}
				if (config.ContainsKey("SocketIP"))
				{
					SocketManager.Instance.CurrIP = config["SocketIP"] as string;
				}
				if (config.ContainsKey("SocketPort"))
				{
					SocketManager.Instance.CurrPort = Convert.ToInt32(config["SocketPort"]);
				}
			}
		}
		HttpManager.Instance.serverUrl = httpUrl;
		// The ad ids are known now: AdmobAds loads its rewarded video (InitAdmob has no other caller).
		AdmobAds.Instance.InitAdmob();

		Singleton<DataManager>.Instance.LoadAll();
		SceneManager.LoadScene(k_login_scene);
	}
}
