// Login scene jobs (J06-J17): welcome screen, logins, the server handshake, role creation and entering
// the game, run through UIWelcome and its panels against the server stand-in.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using EvroLio.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[Collection("server")]
public class LoginTests
{
	readonly ServerProcess _server;

	public LoginTests(ServerFixture fixture)
	{
		_server = fixture.Server;
	}

	/// <summary>Boots to the Login scene as Harness.BootToLogin does (Harness.Reset forgets the process-wide
	/// singletons a restarted game would not have); seed runs on the clean engine
	/// before the boot (saved PlayerPrefs, channel config).</summary>
	public static void Boot(ServerProcess server, Action seed = null)
	{
		if (seed == null)
		{
			Assert.True(Harness.BootToLogin(server), "boot to Login");
		}
		else
		{
			Harness.Reset(server.WebRoot);
			seed();
			Harness.Load("PreBoot");
			Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Login"), "boot to Login");
		}
		EngineRunner.Step(1f / 30f);
	}

	/// <summary>Runs frames until the Title scene is active with the role in PlayerData, creating the role when the
	/// select-role panel opens: with the proposed random nickname, or, when the server refuses it (the
	/// name is taken; the refusal's logged error is expected), with a typed one; then until the title's ranks come.</summary>
	public static void UntilTitle()
	{
		bool created = false;
		Assert.True(Harness.Until(() =>
		{
			UISelectRole select = Object.FindObjectOfType<UISelectRole>();
			if (select != null && created && Box.okText.text == Utils.GetErrorIDS(4))
			{
				Box.OkOnClick();
				Box.okText.text = "";
				lock (Harness.Errors) Harness.Errors.Remove("[GameLogicManager] Server error code: 4");
				select.playerName.text = "Tester" + UnityEngine.Random.Range(100000, 999999);
				created = false;
			}
			if (!created && select != null && select.playerName.text != "")
			{
				select.PlayOnClick();
				created = true;
			}
			return SceneManager.GetActiveScene().name == "Title" && PlayerData.Instance.role_mine != null;
		}, 20), "Title; message: " + Box.okText.text + "; errors: " + string.Join(" | ", Harness.Errors));
		// the title's rank request is answered before a screen is left and the title shown again, which would ask again
		// while the first is still queued (SocketManager then reconnects)
		Assert.True(Harness.Until(() => PlayerData.Instance.currentRankList.Count == 4), "title ranks");
	}

	/// <summary>Boot, fast (guest) login, create the role, enter the game: ends with the Title scene active and
	/// PlayerData filled.</summary>
	public static void FastLoginToTitle(ServerProcess server)
	{
		Boot(server);
		Object.FindObjectOfType<UIWelcome>().OnClickFastLogin();
		UntilTitle();
	}

	static UIWelcome Welcome { get { return Object.FindObjectOfType<UIWelcome>(); } }
	static UIMessageBox Box { get { return Singleton<UIMessageBox>.Instance; } }
	static Hashtable Saved { get { return FCJson.jsonDecode(PlayerPrefs.GetString("LastLoginInfo")) as Hashtable; } }

	// J10 J14 J15 J16: a new guest account is made and saved (its password not derived from its name), its role
	// created with a random name, the game entered.
	[Fact]
	public void FastLoginCreatesRoleAndEntersTitle()
	{
		FastLoginToTitle(_server);
		string guest = PlayerData.Instance.userAccount;
		Assert.StartsWith("#", guest);
		Assert.Equal("Fast", Saved["loginMethod"]);
		Assert.Equal(guest, Saved["username"]);
		Assert.NotEqual(UIWelcome.GetUDPassword(guest), Saved["password"]);
		Assert.Equal(32, (Saved["password"] as string).Length);
		Assert.True(PlayerData.Instance.uid > 0);
		Assert.False(string.IsNullOrEmpty(PlayerData.Instance.nickName));
		Assert.Equal(PlayerData.Instance.nickName, PlayerData.Instance.role_mine.nickName);
		Assert.Contains("normal_man", PlayerData.Instance.itemDict.Keys);
		Assert.False(string.IsNullOrEmpty(PlayerData.Instance.photonAppId));
	}

	// J07 J09 J17 J06: the saved login logs in again by itself (same account and role; a channel that always keeps the
	// fast login shows it meanwhile), legacy local gold goes to the server; a channel logout erases the saved login, so
	// the Login scene then waits for the player.
	[Fact]
	public void SavedLoginAutoLogsInUploadsGoldAndLogoutErasesIt()
	{
		FastLoginToTitle(_server);
		string saved = PlayerPrefs.GetString("LastLoginInfo");
		int uid = PlayerData.Instance.uid;
		string nick = PlayerData.Instance.nickName;
		Boot(_server, () => { PlayerPrefs.SetString("LastLoginInfo", saved); PlayerPrefs.SetInt("gold", 50); SetChannel("\"Fast\"", "\"AlwaysKeepFastLogin\""); });
		Assert.True(Welcome.FastLoginButton.gameObject.activeSelf && !Welcome.loginButton.gameObject.activeSelf);
		UntilTitle();
		Assert.Equal(uid, PlayerData.Instance.uid);
		Assert.Equal(nick, PlayerData.Instance.nickName);
		Assert.False(PlayerPrefs.HasKey("gold"));
		Assert.True(Harness.Until(() => PlayerData.Instance.gold == 50), "gold uploaded");

		Object.FindObjectOfType<U8SDKCallback>().OnLogout();
		Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Login"));
		Assert.False(PlayerPrefs.HasKey("LastLoginInfo"));
		Harness.Until(() => false, 1);
		Assert.Equal("Login", SceneManager.GetActiveScene().name);
		Assert.Equal(U8SDKInterface.LoginState.loggedOut, U8SDKInterface.Instance.loginState);
	}

	// J07: with no saved login the channel's login methods choose the buttons shown.
	[Theory]
	[InlineData("\"Fast\",\"Account_EvroLio_UI\"", "FastLoginButton,loginButton")]
	[InlineData("\"QQ\",\"WeChat\"", "QQLoginButton,WeChatLoginButton")]
	[InlineData("\"Google\",\"Facebook\"", "FacebookLoginButton,GoogleLoginButton")]
	public void WelcomeButtonsFollowChannel(string methods, string shown)
	{
		Boot(_server, () => SetChannel(methods));
		string[] names = { "FastLoginButton", "loginButton", "FacebookLoginButton", "QQLoginButton", "WeChatLoginButton", "GoogleLoginButton" };
		var active = names.Where(n => ((UnityEngine.UI.Button)typeof(UIWelcome).GetField(n).GetValue(Welcome)).gameObject.activeSelf);
		Assert.Equal(shown, string.Join(",", active));
	}

	static void SetChannel(string methods, string other = "")
	{
		string path = Path.Combine(EngineRunner.DataPath, "assets", "ChannelConfig.json");
		File.WriteAllText(path, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(path), "\"LoginMethods\": \\[[^\\]]*\\]", "\"LoginMethods\": [" + methods + "]")
			.Replace("\"Other\": []", "\"Other\": [" + other + "]"));
	}

	// J13 J14: third-party buttons and the channel's own login UI go through the SDK to the server's login.
	[Theory]
	[InlineData("\"Google\"", "OnClickGoogleLoginButton", "Google")]
	[InlineData("\"Facebook\"", "OnClickFacebookLoginButton", "Facebook")]
	[InlineData("\"QQ\",\"WeChat\"", "OnClickQQButton", "QQ")]
	[InlineData("\"QQ\",\"WeChat\"", "OnClickWeChatButton", "WeChat")]
	[InlineData("\"Account_3rd_UI\"", "OnClickLoginButton", "Account_3rd_UI")]
	public void SdkLoginsReachTheServer(string methods, string click, string method)
	{
		Boot(_server, () => SetChannel(methods));
		Welcome.SendMessage(click);
		UntilTitle();
		Assert.Equal(method, PlayerData.Instance.htLogin["loginMethod"]);
		Assert.Equal(U8SDKInterface.LoginState.loggedIn, U8SDKInterface.Instance.loginState);
	}

	// J11: the account form refuses a malformed mail or an empty password before any request.
	[Theory]
	[InlineData("not-a-mail", "secret", true)]
	[InlineData("a@b.cc", "", false)]
	public void AccountFormRefusesBadFields(string account, string password, bool accountWrong)
	{
		Boot(_server);
		Welcome.OnClickLoginButton();
		UILogin login = Object.FindObjectOfType<UILogin>();
		login.accountInput.text = account;
		login.passwordInput.text = password;
		login.OnClickLoginButton();
		Harness.Until(() => false, 0.5f);
		Assert.Equal(accountWrong, login.accountError.text != "");
		Assert.Equal(!accountWrong, login.passwordError.text != "");
		Assert.Null(U8SDKInterface.Instance.htLogin);
		login.OnEditAccount();
		login.OnEditPassword();
		Assert.Equal("", login.accountError.text + login.passwordError.text);
	}

	// J12 J11: a new mail account is registered, saved and logged in; registering it again is refused; later the
	// account form logs into it (a wrong password is refused first).
	[Fact]
	public void RegisterThenAccountLogin()
	{
		string mail = "p" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@test.cc";
		Boot(_server);
		UIRegistAccount register = Register(mail, "pw1", "pw2");
		Assert.NotEqual("", register.retypeError.text);
		register.retypeInput.text = "pw1";
		register.OnClickButtonRegister();
		UntilTitle();
		int uid = PlayerData.Instance.uid;
		Assert.Equal(mail, Saved["username"]);
		Assert.Equal("Account_EvroLio_UI", Saved["loginMethod"]);

		Boot(_server);
		Register(mail, "pw1", "pw1");
		Assert.True(Harness.Until(() => Box.okText.text == Utils.GetErrorIDS(1)));
		Assert.False(Box.loadingObj.activeSelf);
		Box.OkOnClick();

		Object.FindObjectOfType<UIRegistAccount>().OnClickToCloseWindow();
		UILogin login = Object.FindObjectOfType<UILogin>();
		login.accountInput.text = mail;
		login.passwordInput.text = "wrong";
		login.OnClickLoginButton();
		Assert.True(Harness.Until(() => Box.okText.text == Utils.GetErrorIDS(2)));
		login.passwordInput.text = "pw1";
		login.OnClickLoginButton();
		UntilTitle();
		Assert.Equal(uid, PlayerData.Instance.uid);
	}

	static UIRegistAccount Register(string mail, string password, string retype)
	{
		Welcome.uiRegisterAccount.SetActive(true);
		UIRegistAccount register = Object.FindObjectOfType<UIRegistAccount>();
		register.accountInput.text = mail;
		register.passwordInput.text = password;
		register.retypeInput.text = retype;
		register.OnClickButtonRegister();
		return register;
	}

	// J07: a forced update stops the welcome screen; OK opens the store and quits.
	[Fact]
	public void ForceUpdateGateOpensStore()
	{
		Boot(_server);
		try
		{
			ServerManager.s_needForceUpdate = 1;
			ServerManager.s_forceUpdateUrl = "market://update";
			Harness.Load("Login");
			Assert.True(Harness.Until(() => Box.okText.text == EldaTec.Localization.Get("IDS_DES_VERSION_UPDATE")));
			Assert.Null(Welcome);
			Box.OkOnClick();
			Assert.Contains("market://update", EngineRunner.OpenedURLs);
			Assert.True(EngineRunner.QuitRequested);
		}
		finally
		{
			ServerManager.s_needForceUpdate = 0;
		}
	}

	// J08 J09: the server notice shows its texts and the store button; closing it runs the auto-login.
	[Fact]
	public void NoticeShownThenCloseRunsAutoLogin()
	{
		FastLoginToTitle(_server);
		string saved = PlayerPrefs.GetString("LastLoginInfo");
		int uid = PlayerData.Instance.uid;
		Boot(_server);
		try
		{
			PlayerPrefs.SetString("LastLoginInfo", saved);
			ServerManager.showNotice = true;
			ServerManager.s_needForceUpdate = 2;
			ServerManager.serverNoticeTitle = "News";
			ServerManager.serverNoticeContent = "Maintenance at noon";
			ServerManager.s_forceUpdateUrl = "market://update";
			Harness.Load("Login");
			UINotice notice = null;
			Assert.True(Harness.Until(() => (notice = Object.FindObjectOfType<UINotice>()) != null && notice.Title.text != ""));
			Assert.Equal("Maintenance at noon", notice.NoticeContent.text);
			Assert.True(notice.goolGe.activeSelf);
			notice.ClickGoolGeButton();
			Assert.Contains("market://update", EngineRunner.OpenedURLs);
			Assert.Equal(0, PlayerData.Instance.uid);
			notice.ClickCloseButton();
			UntilTitle();
			Assert.Equal(uid, PlayerData.Instance.uid);
		}
		finally
		{
			ServerManager.showNotice = false;
			ServerManager.s_needForceUpdate = 0;
		}
	}
}
