/*
 * A launcher object that persists across scene loads. It hooks up the channel SDK on wake, caps
 * the frame rate at 30 and closes the socket when it is destroyed.
 */
using UnityEngine;


public class GameLauncher : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad(gameObject);
		InitChannelSDK();
	}
		
	void Start(){
        Application.targetFrameRate = 30;
   }

	void InitUmengGameAnalytics(){
		//初始化U-app
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "google");
		Debug.LogError("!!!!:"+Umeng.Analytics.GetDeviceInfo());
		Umeng.Analytics.SetLogEnabled(true);
		Umeng.Analytics.Event("OpenAPP");
  }
    void Update()
    {
    }
    public void OnDestroy()
    {
        SocketManager.Instance.Close();
    }

    void InitChannelSDK()
    {
        U8SDKCallback.InitCallback();
        U8SDKInterface.Instance.OnLogout = OnLogoutU8SDKCallback;
    }

    /// <summary>
    /// On a channel logout, the SDK is marked logged out and the saved login is erased so
    /// auto-login cannot reuse it. The analytics profile is signed off, and loading the Login scene
    /// comes last.
    /// </summary>
    void OnLogoutU8SDKCallback()
    {
        U8SDKInterface.Instance.loginState = U8SDKInterface.LoginState.loggedOut;
        PlayerPrefs.DeleteKey(PrefsKey.LastLoginInfo);
        AnalyticsWrapper.Instance.UmengProfileSignOff();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Login");
    }
}
