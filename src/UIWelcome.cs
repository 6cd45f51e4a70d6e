/*
 * Drives the welcome screen's login flow. It chooses which login buttons to show from the saved
 * last login and the SDK's supported methods, then sends a login through U8SDKInterface and walks
 * the server handshake into the game. A successful SDK login reaches Callback_LoginU8SDK, which
 * posts an HTTP login. Callback_Login stores the account id, opens the socket and asks for roles,
 * and the roles reply either opens role creation or picks the first role and sends EnterGame. That
 * reply fills the item table, connects Photon and loads the title scene; Awake must run before
 * Start and AutoLogin because it parses the saved method into _lastLoginMethod, and socket replies
 * arrive through MessageCenter observers added in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ProtoBuf;
using IJunior.TypedScenes;
using ProtoCode;
using EvroLio.Utils;
using MiniJSON;
using Photon;
using Photon.Realtime;
using EldaTec;
using MonoBehaviour = UnityEngine.MonoBehaviour;

public class UIWelcome : MonoBehaviour
{
	private string _prefabPath = "Prefabs/Login/LogoEffect";
	public Button switchAccountButton;
	public Button modifyPasswordButton;
	public Button FastLoginButton;
	public Button loginButton;
	public Button startButton;
	public Button FacebookLoginButton;
	public Button FacebookBindButton;
	public Button QQLoginButton;

	public Button WeChatLoginButton;
	public Button GoogleLoginButton;
	public GameObject uiLogin;
	public GameObject uiRegisterAccount;
	public GameObject UISelectRole;
	public GameObject UINotice;

	/// <summary>
	/// The last saved login as raw JSON, its decoded table and its parsed method. Awake fills them
	/// from PlayerPrefs, and OnClickLoginButton resends _lastLoginInfo when no SDK login UI is
	/// available.
	/// </summary>
	private string _lastLoginString;
	private U8SDKInterface.LoginMethod _lastLoginMethod;
	private Hashtable _lastLoginInfo;

	private bool _firstEnterGameShowSelectServer = false;

	private GameObject _logoEffectInstance;

	/// <summary>
	/// True when PlayerPrefs holds a saved login; AutoLogin does nothing while it is false.
	/// </summary>
	private bool _hadLogin;

	public void Awake()
	{
		// When a forced update is pending, only the update prompt runs: the object is deactivated
		// before Start, so no observers are registered and no login starts.
		if (ServerManager.s_needForceUpdate == 1)
		{
			Singleton <UIMessageBox>.Instance.ShowMessageContentWithOK(EldaTec.Localization.Get("IDS_DES_VERSION_UPDATE"), Callback_OnForceUpdate);
			gameObject.SetActive(false);
			return;
		}

		_lastLoginString = PlayerPrefs.GetString(PrefsKey.LastLoginInfo);
		_lastLoginInfo = FCJson.jsonDecode(_lastLoginString) as Hashtable;
		if (!string.IsNullOrEmpty(_lastLoginString))
		{
			PlayerData.Instance.userAccount = _lastLoginInfo["username"] as string;
		}
		// Reset before ShowUIButtonsByChannel, which overwrites it only when a saved table exists,
		// so a first launch lands in the None case.
		_lastLoginMethod = U8SDKInterface.LoginMethod.None;

		ShowUIButtonsByChannel();

		// The handler is assigned before the saved result is passed to U8SDKCallback below, and
		// SavedLoginJson is cleared afterwards so the same result is not handed over a second
		// time.
		U8SDKInterface.Instance.OnLoginSuc = Callback_LoginU8SDK;
		if (U8SDKInterface.Instance.SavedLoginJson != null)
		{
            U8SDKCallback sdkCallback = FindObjectOfType<U8SDKCallback>();
            sdkCallback.OnLoginSuc(U8SDKInterface.Instance.SavedLoginJson);
			U8SDKInterface.Instance.SavedLoginJson = null;
		}
	}

	// Use this for initialization
	public void Start () 
	{
		AnalyticsWrapper.Instance.OpenPage("UIWelcome");
		uiLogin.SetActive (false);
		uiRegisterAccount.SetActive (false);
		UISelectRole.SetActive (false);
		UINotice.SetActive (false);


		// Socket replies for the role list, entering the game and the gold upload come back
		// through these observers; OnDestroy removes the same three.
		Singleton <MessageCenter>.Instance.addObsever (ProtocolCommand.protobuf_EnterGame, CallBack_Protobuf_EnterGame);
		Singleton <MessageCenter>.Instance.addObsever (ProtocolCommand.protobuf_GetRoles, CallBack_Protobuf_GetRoles);
		Singleton <MessageCenter>.Instance.addObsever (ProtocolCommand.protobuf_UploadData, CallBack_Protobuf_UploadData);
		string lastLoginString = PlayerPrefs.GetString(PrefsKey.LastLoginInfo);
		_hadLogin = !string.IsNullOrEmpty(lastLoginString);

		// With a saved login the generic login buttons are hidden. The fast-login button comes
		// back only for fast or account logins, when the SDK is logged out and the
		// AlwaysKeepFastLogin feature is on.
		if (_hadLogin)
		{
			ShowLoginButtons(false);
			Hashtable lastLoginInfo = FCJson.jsonDecode(lastLoginString) as Hashtable;
			string lastLoginMethod = lastLoginInfo["loginMethod"] as string;
			if (lastLoginMethod == "Fast" || lastLoginMethod == "Account_EvroLio_UI")
			{
				bool showFastLoginButton = U8SDKInterface.Instance.loginState == U8SDKInterface.LoginState.loggedOut && U8SDKInterface.Instance.SupportFeature("AlwaysKeepFastLogin");
				FastLoginButton.gameObject.SetActive(showFastLoginButton);
			}
		}

		// While the notice panel is shown, the automatic login is not started here.
		if (ServerManager.showNotice)
		{
			UINotice.SetActive(true);
		}
		else
		{
			AutoLogin();
		}
	}

	/// <summary>
	/// Re-runs the last login without user input, only when a login was saved, the SDK is logged
	/// out and the saved method is one of the five listed; Facebook and Account_3rd_UI logins are
	/// not replayed here.
	/// </summary>
	public void AutoLogin()
	{
		if (!_hadLogin)
			return;

		if (U8SDKInterface.Instance.loginState == U8SDKInterface.LoginState.loggedOut)
		{
			if (_lastLoginMethod == U8SDKInterface.LoginMethod.Fast
			    || _lastLoginMethod == U8SDKInterface.LoginMethod.Google
			    || _lastLoginMethod == U8SDKInterface.LoginMethod.Account_EvroLio_UI
			    || _lastLoginMethod == U8SDKInterface.LoginMethod.QQ
				|| _lastLoginMethod == U8SDKInterface.LoginMethod.WeChat
				)
			{
				OnClickLoginButton();
			}
		}
	}

	public void ShowLoginButtons(bool visible)
	{
		GoogleLoginButton.gameObject.SetActive(visible);
		FacebookLoginButton.gameObject.SetActive(visible);
		FastLoginButton.gameObject.SetActive(visible);
		loginButton.gameObject.SetActive(visible);
	}

	/// <summary>
	/// Drops the SDK callback so a login result that arrives while this screen is inactive does not
	/// reach it.
	/// </summary>
	public void OnDisable()
	{
		U8SDKInterface.Instance.OnLoginSuc = null;
	}
		
	/// <summary>
	/// Enum.Parse throws on a saved name that is not a LoginMethod member; a missing or empty name
	/// maps to None.
	/// </summary>
	public void ShowUIButtonsByChannel()
	{
		if (_lastLoginInfo != null)
		{
			string loginMethod = _lastLoginInfo["loginMethod"] as string;
			_lastLoginMethod = string.IsNullOrEmpty(loginMethod) ? U8SDKInterface.LoginMethod.None : (U8SDKInterface.LoginMethod)Enum.Parse(typeof(U8SDKInterface.LoginMethod), loginMethod);
		}

		switchAccountButton.gameObject.SetActive(false);
		modifyPasswordButton.gameObject.SetActive(false);

		// None shows every method the SDK supports, and fast, account and Facebook logins hide
		// only the Facebook button. Account_3rd_UI leaves the buttons as they are, while QQ and
		// WeChat show just those two. The account button appears only when an account UI is
		// supported and the SDK does not log in by itself.
		switch (_lastLoginMethod)
		{
		case U8SDKInterface.LoginMethod.None:
		{
			FastLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Fast || U8SDKInterface.Instance.SupportFeature("AlwaysKeepFastLogin"));
			FacebookLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Facebook);
			loginButton.gameObject.SetActive((U8SDKInterface.Instance.SupportLogin_Account_3rd_UI || U8SDKInterface.Instance.SupportLogin_Account_EvroLio_UI) && !U8SDKInterface.Instance.SupportSDKAutoLogin);
			QQLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_QQ);
			WeChatLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_WeChat);
			GoogleLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Google);
			break;
		}
		case U8SDKInterface.LoginMethod.Fast:
		case U8SDKInterface.LoginMethod.Account_EvroLio_UI:
		case U8SDKInterface.LoginMethod.Facebook:
		{
            FastLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Fast || U8SDKInterface.Instance.SupportFeature("AlwaysKeepFastLogin"));
			FacebookLoginButton.gameObject.SetActive(false);
			loginButton.gameObject.SetActive((U8SDKInterface.Instance.SupportLogin_Account_3rd_UI || U8SDKInterface.Instance.SupportLogin_Account_EvroLio_UI) && !U8SDKInterface.Instance.SupportSDKAutoLogin);
			QQLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_QQ);
			WeChatLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_WeChat);
			break;
		}
		case U8SDKInterface.LoginMethod.Account_3rd_UI:
		{
			break;
		}
		case U8SDKInterface.LoginMethod.QQ:
		case U8SDKInterface.LoginMethod.WeChat:
		{
			FastLoginButton.gameObject.SetActive(false);
			FacebookLoginButton.gameObject.SetActive(false);
			loginButton.gameObject.SetActive(false);
			QQLoginButton.gameObject.SetActive(true);
			WeChatLoginButton.gameObject.SetActive(true);
			break;
		}
		}
	}

	/// <summary>
	/// Logged in: the login options give way to switch-account, and change-password shows only for
	/// the EvroLio account UI without the Login-Hide-ChangePassword feature. Logged out: every
	/// supported method is offered, and the account button is hidden whenever QQ or WeChat is
	/// supported.
	/// </summary>
	public void SetUIByLoginState()
	{
		if (U8SDKInterface.Instance.loginState == U8SDKInterface.LoginState.loggedIn)
		{
			FastLoginButton.gameObject.SetActive(false);
			FacebookLoginButton.gameObject.SetActive(false);
			GoogleLoginButton.gameObject.SetActive(false);
			QQLoginButton.gameObject.SetActive(false);
			WeChatLoginButton.gameObject.SetActive(false);
			switchAccountButton.gameObject.SetActive(true);
			modifyPasswordButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Account_EvroLio_UI);
			if (U8SDKInterface.Instance.SupportLogin_Account_EvroLio_UI && U8SDKInterface.Instance.SupportFeature("Login-Hide-ChangePassword"))
			{
				modifyPasswordButton.gameObject.SetActive(false);
			}
			loginButton.gameObject.SetActive(false);
		}
		else
		{
            FastLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Fast || U8SDKInterface.Instance.SupportFeature("AlwaysKeepFastLogin"));
			FacebookLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Facebook);
			QQLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_QQ);
			WeChatLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_WeChat);
			GoogleLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Google);
			switchAccountButton.gameObject.SetActive(false);
			modifyPasswordButton.gameObject.SetActive(false);

			//在QQ、WeChat登录情况下，登录按钮不显示
			if (U8SDKInterface.Instance.SupportLogin_QQ || U8SDKInterface.Instance.SupportLogin_WeChat)
			{
				loginButton.gameObject.SetActive(false);
			}
			else
			{
				loginButton.gameObject.SetActive(true);
			}
		}
		//NOTE: 由于SwitchAccount按钮大小经常会改变，导致挤掉下方的Facendbook/Google和Start按钮位置
		UIGrid grid = loginButton.gameObject.transform.parent.GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.Reposition();
		}
	}

	/// <summary>
	/// Each press builds new credentials: the username is '#' followed by a fresh GUID, and the
	/// password is the Utils.Md5Encryt result of a second GUID.
	/// </summary>
	public void OnClickFastLogin()
	{
		FastLoginButton.gameObject.SetActive(false);
		loginButton.gameObject.SetActive(false);
		FacebookLoginButton.gameObject.SetActive(false);

		string guid = "#" + Guid.NewGuid();
		string pwd = Utils.Md5Encryt(Guid.NewGuid().ToString());
		Hashtable htLogin = new Hashtable();
		htLogin["username"] = guid;
		htLogin["password"] = pwd;
		htLogin["channel"] = U8SDKInterface.Instance.channelID;
		htLogin["loginMethod"] = "Fast";
		htLogin["token"] = string.Empty;
		htLogin["isRegister"] = 0;
		PlayerData.Instance.userAccount = guid;
		AnalyticsWrapper.Instance.LogEventOnce("OnClickFastLogin");
		U8SDKInterface.Instance.LoginCustom(htLogin);
	}

	/// <summary>
	/// Strips the first character, such as the '#' that OnClickFastLogin puts before the GUID, then
	/// hashes the rest with the fixed suffix: '#abc' becomes the hash of 'abcEVROLIO'. An empty
	/// udid throws, since Remove(0,1) needs at least one character.
	/// </summary>
	public static string GetUDPassword(string udid)
	{
		udid = udid.Remove(0,1);
		return Utils.Md5Encryt(string.Format("{0}EVROLIO", udid));
	}

	void OnClickStartButton()
	{
		EnterGame();
	}

	public void OnClickRegisterButton() 
	{
	}

	/// <summary>
	/// Tries in order: enter the game if already logged in; hand over to the SDK's own login when
	/// it offers a third-party UI, QQ or WeChat; resend the saved credentials as a
	/// non-registration; otherwise open the login panel.
	/// </summary>
	public void OnClickLoginButton()
	{
		if (U8SDKInterface.Instance.loginState == U8SDKInterface.LoginState.loggedIn) 
		{
			EnterGame();
		}
		else if (U8SDKInterface.Instance.SupportLogin_Account_3rd_UI || U8SDKInterface.Instance.SupportLogin_WeChat || U8SDKInterface.Instance.SupportLogin_QQ) 
		{
			U8SDKInterface.Instance.Login();
		}
		else if (_lastLoginInfo != null)
		{
			_lastLoginInfo["isRegister"] = 0;
			U8SDKInterface.Instance.LoginCustom(_lastLoginInfo);
		}
		else
		{
			AnalyticsWrapper.Instance.ClosePage("UIWelcome");
			uiLogin.SetActive(true);
		}
	}

	public void OnClickFacebookLoginButton()
	{
		// The buttons are hidden first so they are not pressed again while the request runs.
		// Facebook and Google requests carry empty credentials and no channel or token, unlike QQ
		// and WeChat below.
		FastLoginButton.gameObject.SetActive(false);
		loginButton.gameObject.SetActive(false);
		FacebookLoginButton.gameObject.SetActive(false);
		GoogleLoginButton.gameObject.SetActive(false);

		Hashtable htLogin = new Hashtable ();
		htLogin["username"] = string.Empty;
		htLogin["password"] = string.Empty;
		htLogin["loginMethod"] = "Facebook";
		U8SDKInterface.Instance.LoginCustom (htLogin);
	}

	public void OnClickGoogleLoginButton()
	{
		FastLoginButton.gameObject.SetActive(false);
		loginButton.gameObject.SetActive(false);
		FacebookLoginButton.gameObject.SetActive(false);
		GoogleLoginButton.gameObject.SetActive(false);
		Hashtable htLogin = new Hashtable ();
		htLogin["username"] = string.Empty;
		htLogin["password"] = string.Empty;
		htLogin["loginMethod"] = "Google";
		AnalyticsWrapper.Instance.LogEventOnce("OnClickGoogleLoginButton");
		U8SDKInterface.Instance.LoginCustom (htLogin);
	}

	public void OnClickQQButton()
	{
		Hashtable htLogin = new Hashtable();
		htLogin["username"] = string.Empty;
		htLogin["password"] = string.Empty;
		htLogin["channel"] = U8SDKInterface.Instance.channelID;
		htLogin["loginMethod"] = "QQ";
		htLogin["token"] = string.Empty;
		U8SDKInterface.Instance.LoginCustom(htLogin);
	}

	public void OnClickWeChatButton()
	{
		Hashtable htLogin = new Hashtable();
		htLogin["username"] = string.Empty;
		htLogin["password"] = string.Empty;
		htLogin["channel"] = U8SDKInterface.Instance.channelID;
		htLogin["loginMethod"] = "WeChat";
		htLogin["token"] = string.Empty;
		U8SDKInterface.Instance.LoginCustom(htLogin);
	}

	#region Call_back

	/// <summary>
	/// Keeps the SDK's login table on PlayerData and forwards it as JSON inside C2SLogin over HTTP,
	/// and Callback_Login handles the reply. A null table is ignored and no request is sent.
	/// </summary>
	public void Callback_LoginU8SDK(Hashtable htLogin)
	{
		if (htLogin != null)
		{
            PlayerData.Instance.htLogin = htLogin;

			C2SLogin request = new C2SLogin();
			string strLogin = FCJson.jsonEncode(htLogin);
			request.LoginInfo = strLogin;

			AnalyticsWrapper.Instance.LogEventOnce("LoginToSever");
			Singleton <UIMessageBox>.Instance.ShowLoadingMessage();
			HttpManager.Instance.SendMessage(ProtocolCommand.protobuf_Login,request, Callback_Login, false);
		}
	}

	/// <summary>
	/// A reply with errCode above zero only shows the error and leaves the login state unchanged.
	/// On success the account id and loggedIn state are stored, the SDK's login JSON becomes the
	/// saved last login, the socket connects and the roles are requested. A failed request offers
	/// OK, which reloads the pre-boot scene.
	/// </summary>
	void Callback_Login(HttpCommand.NetResponse msg)
	{
		Singleton <UIMessageBox>.Instance.StopLoadingMessage();
		if (msg.Succeeded) {
			AnalyticsWrapper.Instance.LogEventOnce("LoginSeverSuccess");
			S2CLogin result = SocketManager.ProtoBuf_Deserialize<S2CLogin> (msg.msgData);
			if (result.errCode > 0) {
				Debug.LogError ("[UIWelcome] Login server callBack error:" + msg.errorMsg);


				Singleton <UIMessageBox>.Instance.ShowErrorMessage(result.errCode, null);
				return;
			}

			PlayerData.Instance.uid = result.accountId;
			U8SDKInterface.Instance.loginState = U8SDKInterface.LoginState.loggedIn;
			PlayerPrefs.SetString(PrefsKey.LastLoginInfo, U8SDKInterface.Instance.loginSucJsonStr);
			Umeng.GA.ProfileSignIn(PlayerData.Instance.uid.ToString(), U8SDKInterface.Instance.channelName);
			
			SocketManager.Instance.Connect();
			GetRoleInfo();

		} else {

			Singleton <UIMessageBox>.Instance.ShowMessageContentWithOK(EldaTec.Localization.Get("IDS_DES_LOGIN_FAIL"), ClickButtonCallback);
		}
	}

	void GetRoleInfo(){

		// The loading message stays up until CallBack_Protobuf_GetRoles stops it.
		Singleton <UIMessageBox>.Instance.ShowLoadingMessage();
		C2SGetRoles request = new C2SGetRoles ();
		request.accountId = PlayerData.Instance.uid;

        Debug.Log(string.Format("[UIWelcome] GetRoleInfo... for account: {0}", request.accountId));

		SocketManager.Instance.SendMessage (ProtocolCommand.protobuf_GetRoles, request);
	}

	void ClickButtonCallback(ID_BUTTON buttonID)
	{
		if (buttonID == ID_BUTTON.ID_OK)
			SceneManager.LoadScene(Const.ScenePreBoot);
	}

	/// <summary>
	/// Marks the SDK as logged in and switches to the logged-in button layout, saving the login
	/// JSON only for the EvroLio account UI.
	/// </summary>
	public void OnLoginGameServer()
	{
		U8SDKInterface.Instance.loginState = U8SDKInterface.LoginState.loggedIn;

		if (U8SDKInterface.Instance.SupportLogin_Account_EvroLio_UI)
		{
			PlayerPrefs.SetString(PrefsKey.LastLoginInfo, U8SDKInterface.Instance.loginSucJsonStr);
			modifyPasswordButton.gameObject.SetActive(true);
			if (U8SDKInterface.Instance.SupportFeature("Login-Hide-ChangePassword"))
			{
				modifyPasswordButton.gameObject.SetActive(false);
			}
		}

		switchAccountButton.gameObject.SetActive(true);
		FastLoginButton.gameObject.SetActive(false);
		loginButton.gameObject.SetActive(false);
		QQLoginButton.gameObject.SetActive(false);
		WeChatLoginButton.gameObject.SetActive(false);
		FacebookLoginButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sends locally kept gold together with outfit state, and missing prefs fall back to
	/// normal_man. More than one decoded goods entry sends shopID 2 with normal_woman, marked in
	/// use only when it is the current mode item. Otherwise normal_man is sent as in use with
	/// shopID 0.
	/// </summary>
	void UploadData(int gold)
	{
		Singleton <UIMessageBox>.Instance.ShowLoadingMessage();

		string goodsItemsData = PlayerPrefs.GetString(PrefsKey.goodsStr, "normal_man");
		List<string> goodsItemList =PlayerData.Instance.DecodeGoodsListData(goodsItemsData);	
		string curModeItemID = PlayerPrefs.GetString(PrefsKey.curModeItemID, "normal_man");
		C2SUploadData request = new C2SUploadData ();
		request.roleId = PlayerData.Instance.role_mine.roleID;
		request.gold = gold;
		if (goodsItemList.Count > 1)
		{
			//有男女装
			request.shopID = 2;
			request.itemID = "normal_woman";
			request.useType = (curModeItemID == "normal_woman") ? 1 : 0;
		}
		else
		{
			request.shopID = 0;
			request.itemID = "normal_man";
			request.useType = 1;
		}

		SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UploadData, request);
	}

	/// <summary>
	/// Asks to enter with the current role, sending the Photon region as the server id and the
	/// build tag as the version; CallBack_Protobuf_EnterGame handles the reply.
	/// </summary>
	public void EnterGame()
	{
		AnalyticsWrapper.Instance.ClosePage("UIWelcome");
		Singleton <UIMessageBox>.Instance.ShowLoadingMessage();
		C2SEnterGame request = new C2SEnterGame();
		request.roleId = PlayerData.Instance.role_mine.roleID;
		request.serverID = (int)PlayerData.Instance.photonRegion;
		request.version = ServerManager.s_build_tag;
		SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_EnterGame, request);
	}

	void CallBack_Protobuf_EnterGame(byte[] _msgData)
	{
		Singleton <UIMessageBox>.Instance.StopLoadingMessage();
        AnalyticsWrapper.Instance.LogEvent("EnterGame", false);

        // The item table is cleared and rebuilt from the reply. When an item id repeats, the first
        // entry is kept, so ids A, B, A give two entries. Photon connects before the title scene
        // loads.
        PlayerData.Instance.itemDict.Clear();
		S2CEnterGame result = SocketManager.ProtoBuf_Deserialize<S2CEnterGame> (_msgData);
		PlayerData.Instance.photonAppId = result.photonStr;
		foreach (var item in result.item) {
			if(!PlayerData.Instance.itemDict.ContainsKey(item.itemID)){
				PlayerData.Instance.itemDict.Add(item.itemID,item);
			}
		}
		PhotonManager.instance.Connect ();
		SceneManager.LoadScene(Const.SceneTitle);
	}

	void CallBack_Protobuf_GetRoles(byte[] _msgData)
	{
		Singleton <UIMessageBox>.Instance.StopLoadingMessage();
		S2CGetRoles result = SocketManager.ProtoBuf_Deserialize<S2CGetRoles> (_msgData);

		// An empty role list opens role creation and stops here; otherwise only the first role is
		// used and the game is entered straight away.
		if (result.roleInfo.Count == 0) 
		{
			UISelectRole.SetActive (true);
		} 
		else 
		{
			PlayerData.Instance.role_mine = result.roleInfo[0];
			PlayerData.Instance.nickName = PlayerData.Instance.role_mine.nickName;
			PlayerData.Instance.diamonds = 0;

			// old Data
			if(PlayerData.Instance.gold == 0 && PlayerPrefs.HasKey(PrefsKey.player_gold))
			{
				Debug.Log("Uploading local gold to server ...");
				int gold = PlayerPrefs.GetInt(PrefsKey.player_gold, 0);
				UploadData(gold);
				PlayerPrefs.DeleteKey(PrefsKey.player_gold); 
			}

			EnterGame();
		}
	}
		
	void CallBack_Protobuf_UploadData(byte[] _msgData)
	{
		// The upload reply only closes the loading message opened in UploadData.
		Singleton <UIMessageBox>.Instance.StopLoadingMessage();
		Debug.LogError("CallBack_Protobuf_UploadGold...");
	}
	#endregion

	/// <summary>
	/// Saves new credentials as the last login. Token, subChannel and channel are set only when no
	/// table exists yet, with subChannel taken from the SDK's login table when it has that key. The
	/// user fields are overwritten on every call and stored as JSON in PlayerPrefs.
	/// </summary>
	public void UpdateLoginInfo(string newusername, string newpassword, U8SDKInterface.LoginMethod newLoginMethod)
	{
		if (_lastLoginInfo == null)
		{
			_lastLoginInfo = new Hashtable();
			_lastLoginInfo["token"] = string.Empty;
			if (U8SDKInterface.Instance.htLogin == null)
			{
				_lastLoginInfo["subChannel"] = string.Empty;
			}
			else
			{
				_lastLoginInfo["subChannel"] = U8SDKInterface.Instance.htLogin.ContainsKey("subChannel")? (U8SDKInterface.Instance.htLogin["subChannel"] as string) : string.Empty;
			}
			_lastLoginInfo["channel"] = U8SDKInterface.Instance.channelID;
		}

		_lastLoginInfo["username"] = newusername;
		_lastLoginInfo["password"] = newpassword;
		_lastLoginInfo["loginMethod"] = newLoginMethod.ToString();
		_lastLoginInfo["isRegister"] = 0;

		_lastLoginString = Json.Serialize(_lastLoginInfo);
		PlayerPrefs.SetString(PrefsKey.LastLoginInfo, _lastLoginString);
	}

	void Callback_OnForceUpdate(ID_BUTTON button)
	{
		// Opens the update address and then quits, whatever button was pressed.
		Application.OpenURL(ServerManager.s_forceUpdateUrl);
		Application.Quit();
	}
		
	public void OnDestroy()
	{
        // Detaches the SDK callback and the three socket observers added in Start, and skips the
        // removal when the MessageCenter instance is null.
        U8SDKInterface.Instance.OnLoginSuc = null;

		if (Singleton <MessageCenter>.Instance != null)
		{
			Singleton <MessageCenter>.Instance.removeObserver (ProtocolCommand.protobuf_EnterGame, CallBack_Protobuf_EnterGame);
			Singleton <MessageCenter>.Instance.removeObserver (ProtocolCommand.protobuf_GetRoles, CallBack_Protobuf_GetRoles);
			Singleton <MessageCenter>.Instance.removeObserver (ProtocolCommand.protobuf_UploadData, CallBack_Protobuf_UploadData);
		}
	}
}
