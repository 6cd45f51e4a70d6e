/*
 * Runs before the launcher. On wake it sets the language. Start then keeps the screen awake,
 * restores normal time and tears down leftover persistent singletons. It then waits, in turn, for
 * the channel config and the web-root config from streaming assets. When both are done, it may
 * play an intro video and then loads the launcher scene. An optional IMGUI menu can instead pick a
 * web root and server tag by hand and load the launcher directly. ServerManager's static fields
 * carry the chosen values out of this scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PreBoot : MonoBehaviour {
	
	/// <summary>
	/// Of these scene names, only the launcher name is loaded by this class.
	/// </summary>
	public const string k_preboot_scene  = "PreBoot"; 
	public const string k_boot_scene     = "Boot";
    public const string k_launcher_scene = "GameLaunch";

    /// <summary>
    /// Gates the whole server menu; while it is false, OnGUI draws nothing.
    /// </summary>
    bool _showMenu = false;

    /// <summary>
    /// Built lazily inside OnGUI, because GUI.skin can only be read during GUI calls.
    /// </summary>
    GUIStyle _buttonStyle;
    GUIStyle _labelStyle;

	void Awake() {
        EldaTec.Localization.language = Utils.GetSystemLanguge();
    }

    // Use this for initialization
    IEnumerator Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Time.timeScale is global and survives scene loads, so any value left by an earlier scene
        // is reset here.
        Time.timeScale = 1;
        // Runs before the configs are read, so SDK state and the persistent UmengManager and
        // GameLauncher objects from an earlier pass through this scene do not carry over.
        ClearSingletons();
        // The two loads are awaited in order. ParseWebRoot writes the web root second, so its
        // value wins over any root set earlier in this run.
        yield return StartCoroutine(SetChannelInfo());
        yield return StartCoroutine(ParseWebRoot());
        if (U8SDKInterface.Instance.SupportFeature("PlayCGVideo"))
        {
            // The video plays when the channel supports it and either the key is missing
            // (GetString returns the empty default) or the channel asks for it on every launch.
            // The flag is stored before playing, so a launch killed mid-video will not replay it
            // unless every-time is on.
            if (PlayerPrefs.GetString("PlayCGVideo") == string.Empty || U8SDKInterface.Instance.SupportFeature("PlayCGVideoEveryTime"))
            {
                PlayerPrefs.SetString("PlayCGVideo", "Had");
                if (Utils.IfStreamingFileExists("cg.mp4"))
                    Handheld.PlayFullScreenMovie("cg.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
            }            
        }

        
        // Reached only after both configs have loaded and any video call has returned.
        SceneManager.LoadScene(k_launcher_scene);
    }

    IEnumerator SetChannelInfo()
    {
        string url = Utils.GetStreamingAssetUrl("ChannelConfig.json");
        using (WWW www = new WWW(url))
        {
            // Polls once per frame until the request finishes or reports an error. The text below
            // is used the same way in both cases.
            while (string.IsNullOrEmpty(www.error) && ! www.isDone)
            {
                yield return null;
            }
            // The SDK gets the raw JSON text. The app name comes from a separate decode and is set
            // only when "AppName" exists; otherwise the earlier static value is kept.
            U8SDKInterface.Instance.SetChannelInfo(www.text);
            var channelConfig = EvroLio.Utils.FCJson.jsonDecode(www.text) as Hashtable;
            if (channelConfig.ContainsKey("AppName"))
            {
                ServerManager.s_app_name = channelConfig["AppName"] as string;
            }
        }
        // Gives one more frame before Start goes on to the next load.
        yield return null;
    }

    void OnGUI()
    {
        if (! _showMenu)
        {
            return;
        }
        // Holds the menu back for the first second after the scene loads.
        if (Time.timeSinceLevelLoad < 1.0f)
        {
            return;
        }
        if (_buttonStyle == null)
        {
            _buttonStyle = new GUIStyle(GUI.skin.button);
            _buttonStyle.fontSize = 24;
            _labelStyle = new GUIStyle(GUI.skin.label);
            _labelStyle.fontSize = 24;
        }

        // Example on a 1280x720 screen: width = 1260 / 3 = 420 (integer division), and
        // buttonHeight = 720 / 8 - 10 = 80. The left column then starts at x = 420 / 2 - 10 = 200,
        // y = 80.
        float width = (Screen.width - 20) / 3;
        float buttonHeight = Screen.height / 8 - 10;

        GUILayout.BeginArea(new Rect(width / 2 - 10, buttonHeight, width, Screen.height - buttonHeight * 2));
        GUILayout.BeginVertical();
            // Each button sets both the web root and the server tag before loading the launcher,
            // then returns, so no other button is handled in that pass.
            if (GUILayout.Button("内网 (220)", _buttonStyle, GUILayout.Width(width), GUILayout.Height(buttonHeight)))
            {
                ServerManager.s_web_root = @"http://192.168.1.201/conflict";
                ServerManager.s_serverpost_tag = "dev";
                UnityEngine.SceneManagement.SceneManager.LoadScene(k_launcher_scene);
                return;
            }

            if (GUILayout.Button("内网 (220)分支", _buttonStyle, GUILayout.Width(width), GUILayout.Height(buttonHeight)))
            {
                ServerManager.s_web_root = @"http://192.168.1.201/conflict";
                ServerManager.s_serverpost_tag = "fenzhi";
                UnityEngine.SceneManagement.SceneManager.LoadScene(k_launcher_scene);
                return;
            }
            if (GUILayout.Button("表妹", _buttonStyle, GUILayout.Width(width), GUILayout.Height(buttonHeight)))
            {
                ServerManager.s_web_root = @"http://192.168.1.201/conflict";
                ServerManager.s_serverpost_tag = "biaomei";
                UnityEngine.SceneManagement.SceneManager.LoadScene(k_launcher_scene);
                return;
            }

            if (GUILayout.Button("李明", _buttonStyle, GUILayout.Width(width), GUILayout.Height(buttonHeight)))
            {
                ServerManager.s_web_root = @"http://192.168.1.201/conflict";
                ServerManager.s_serverpost_tag = "liming";
                UnityEngine.SceneManagement.SceneManager.LoadScene(k_launcher_scene);
                return;
            }

            if (GUILayout.Button("王强", _buttonStyle, GUILayout.Width(width), GUILayout.Height(buttonHeight)))
            {
                ServerManager.s_web_root = @"http://192.168.1.201/conflict";
                ServerManager.s_serverpost_tag = "wangqiang";
                UnityEngine.SceneManagement.SceneManager.LoadScene(k_launcher_scene);
                return;
            }
        GUILayout.EndVertical();
        GUILayout.EndArea();

        // The right column starts at x = 1280 - 630 - 10 = 640 in the example above.
        GUILayout.BeginArea(new Rect(Screen.width - width * 1.5f - 10, buttonHeight, (Screen.width - 30) / 2, Screen.height - buttonHeight * 2));
        GUILayout.BeginVertical();

        if (GUILayout.Button("搬瓦工", _buttonStyle, GUILayout.Width(width), GUILayout.Height(buttonHeight)))
        {
            ServerManager.s_web_root = @"http://203.0.113.10/conflict";
            ServerManager.s_serverpost_tag = "bwg";
            UnityEngine.SceneManagement.SceneManager.LoadScene(k_launcher_scene);
            return;
        }

        if (GUILayout.Button("金山云", _buttonStyle, GUILayout.Width(width), GUILayout.Height(buttonHeight)))
        {
            ServerManager.s_web_root = @"http://203.0.113.10/conflict";
            ServerManager.s_serverpost_tag = "ksyun";
            UnityEngine.SceneManagement.SceneManager.LoadScene(k_launcher_scene);
            return;
        }

        if (GUILayout.Button("海外亚马逊", _buttonStyle, GUILayout.Width(width), GUILayout.Height(buttonHeight)))
        {
            ServerManager.s_web_root = @"http://aws-server.example/conflict";
            ServerManager.s_serverpost_tag = "aws";
            UnityEngine.SceneManagement.SceneManager.LoadScene(k_launcher_scene);
            return;
        }
        GUILayout.EndVertical();
        GUILayout.EndArea();

        // A bottom strip, one button high, along the screen's lower edge, starting a quarter of
        // the way across.
        GUILayout.BeginArea(new Rect(Screen.width/4, Screen.height - buttonHeight, (Screen.width - 30), buttonHeight));
        GUILayout.BeginVertical();
        if (GUILayout.Button("Clean Local Cache", _buttonStyle, GUILayout.Width(Screen.width/2), GUILayout.Height(buttonHeight)))
        {
            // Wipes every saved preference, including the intro-video flag and the saved login,
            // plus Unity's asset cache. Unlike the server buttons, it loads no scene.
            PlayerPrefs.DeleteAll();
            Caching.ClearCache();
        }
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    void ClearSingletons()
    {
        U8SDKInterface.Instance.Reset();
        Utils.DestroySingleton<UmengManager>();
        Utils.DestroySingleton<U8SDKCallback>();
        Utils.DestroySingleton<GameLauncher>();
    }

    IEnumerator ParseWebRoot()
    {
        string url = Utils.GetStreamingAssetUrl("op.json");
        using (WWW www = new WWW(url))
        {
            while (string.IsNullOrEmpty(www.error) && ! www.isDone)
            {
                yield return null;
            }
            Hashtable ht = EvroLio.Utils.FCJson.jsonDecode(www.text) as Hashtable;
            // Replaces any web root set before with the "Url" entry of op.json.
            ServerManager.s_web_root = ht["Url"] as string;
        }
    }
}
