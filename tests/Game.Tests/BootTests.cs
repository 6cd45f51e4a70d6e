// Boot area: splash, PreBoot, the launcher and its server settings, channel queries, logout,
// localized strings, config tables and the region guess.
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[Collection("server")]
public class BootTests
{
	readonly ServerProcess _server;

	public BootTests(ServerFixture fixture) { _server = fixture.Server; }

	static string Scene { get { return SceneManager.GetActiveScene().name; } }

	/// <summary>The tables as the GameLaunch scene loads them on the way to Login.</summary>
	DataManager LoadTables()
	{
		Assert.True(Harness.BootToLogin(_server));
		return Singleton<DataManager>.Instance;
	}

	static void HasText(string key) { Assert.DoesNotContain("IDS_", EldaTec.Localization.Get(key)); }

	// J01: the splash scene, the first, shows the Chinese logo only for Chinese, then loads PreBoot after 2 s.
	[Theory]
	[InlineData(SystemLanguage.English, false)]
	[InlineData(SystemLanguage.ChineseSimplified, true)]
	public void SplashLoadsPreBootAfterTwoSeconds(SystemLanguage language, bool chineseLogo)
	{
		Harness.Reset();
		Application.systemLanguage = language;
		try
		{
			Harness.Load("Splash");
			UISplash splash = Object.FindObjectOfType<UISplash>();
			EngineRunner.RunFrames(18, 0.1f);
			Assert.Equal(chineseLogo, splash.logo.mainTexture != null);
			Assert.NotEqual("PreBoot", Scene);
			EngineRunner.RunFrames(5, 0.1f);
			Assert.Equal("PreBoot", Scene);
		}
		finally { Application.systemLanguage = SystemLanguage.English; }
	}

	// J02 (J03: the debug menu stays off): PreBoot sets the language, channel and web root from streaming
	// assets, then loads GameLaunch.
	[Fact]
	public void PreBootReadsStreamingAssetsThenLoadsGameLaunch()
	{
		Harness.Reset("http://127.0.0.1:9/");
		EldaTec.Localization.language = null;
		ServerManager.s_app_name = ServerManager.s_build_tag = "";
		Harness.Load("PreBoot");
		Assert.True(Harness.Until(() => Scene == "GameLaunch"));
		Assert.Equal("English", EldaTec.Localization.language);
		Assert.Equal("http://127.0.0.1:9/", ServerManager.s_web_root);
		Assert.Equal("Game", ServerManager.s_app_name);
		Assert.Equal("1.0.0", ServerManager.s_build_tag);
		Assert.Equal("1", U8SDKInterface.Instance.channelID);
	}

	// J02: a missing or broken op.json stops PreBoot with a logged exception; GameLaunch never loads.
	[Theory]
	[InlineData(null)]
	[InlineData("{\"Url\": ")]
	public void PreBootStopsWithoutAReadableOpJson(string opJson)
	{
		Harness.Reset();
		string path = Path.Combine(EngineRunner.DataPath, "assets", "op.json");
		if (opJson == null) File.Delete(path); else File.WriteAllText(path, opJson);
		ServerManager.s_web_root = "before";
		Harness.Load("PreBoot");
		Harness.Until(() => Scene != "PreBoot", 1f);
		Assert.Equal("PreBoot", Scene);
		Assert.Equal("before", ServerManager.s_web_root);
		Assert.Contains(Harness.Errors, e => e.Contains("NullReferenceException"));
	}

	// J04: the launcher persists and hooks the SDK logout; the GameLaunch step takes the server settings,
	// loads the tables and opens Login, whose welcome screen shows the channel's login buttons only.
	[Fact]
	public void GameLaunchTakesServerSettingsAndOpensLogin()
	{
		Assert.True(Harness.BootToLogin(_server));
		Assert.NotNull(Object.FindObjectOfType<GameLauncher>());
		Assert.NotNull(U8SDKInterface.Instance.OnLogout);
		Assert.Equal(_server.WebRoot + "log", ServerManager.s_logServerUrl);
		Assert.Equal(_server.WebRoot + "game", typeof(HttpManager).GetField("_serverUrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(HttpManager.Instance));
		Assert.Equal("127.0.0.1", SocketManager.Instance.CurrIP);
		Assert.Equal(_server.TcpPort, SocketManager.Instance.CurrPort);
		Assert.NotNull(Singleton<DataManager>.Instance.itemDataList.GetData("fist"));
		UIWelcome welcome = Object.FindObjectOfType<UIWelcome>();
		EngineRunner.Step(0.03f);
		Assert.True(welcome.FastLoginButton.gameObject.activeSelf);
		Assert.True(welcome.loginButton.gameObject.activeSelf);
		Assert.False(welcome.FacebookLoginButton.gameObject.activeSelf);
		Assert.False(welcome.startButton.gameObject.activeSelf || welcome.FacebookBindButton.gameObject.activeSelf);
		Assert.False(welcome.uiLogin.activeSelf);
		Assert.Empty(Harness.Errors);
	}

	// J05: capability queries answer from the channel config's lists.
	[Fact]
	public void ChannelQueriesAnswerFromChannelConfig()
	{
		Harness.Reset();
		U8SDKInterface sdk = U8SDKInterface.Instance;
		try
		{
			sdk.SetChannelInfo("{\"ChannelID\":7,\"ChannelName\":\"ch\",\"BuildTag\":\"2.0\",\"LoginMethods\":[\"Google\",\"QQ\"],"
				+ "\"PaymentMethods\":[\"Google\"],\"ShareMethods\":[\"Facebook\"],\"AdMethods\":[\"AppsFlyer\"],"
				+ "\"Other\":[\"SDKAutoLogin\",\"PlayCGVideo\"],\"UmengKey\":\"k\"}");
			Assert.Equal(new[] { false, false, false, true, false, true, true },
				new[] { sdk.SupportLogin_Fast, sdk.SupportLogin_Account_EvroLio_UI, sdk.SupportLogin_Facebook, sdk.SupportLogin_Google,
					sdk.SupportLogin_WeChat, sdk.SupportLogin_QQ, sdk.SupportPay_GooglePlay });
			Assert.True(sdk.SupportSDKAutoLogin && sdk.SupportFeature("PlayCGVideo") && sdk.SupportShare("Facebook") && sdk.SupportAppsFlyer);
			Assert.False(sdk.SupportIAPBuyInSDK || sdk.SupportFeature("AlwaysKeepFastLogin"));
			Assert.Equal("7", sdk.channelID);
			Assert.Equal("ch", sdk.channelName);
			Assert.Equal("k", sdk.GetChannelValueByKey("UmengKey"));
			Assert.Equal("2.0", ServerManager.s_build_tag);
			sdk.SetChannelInfo("{\"ChannelID\":8,\"ChannelName\":\"ch\"}");
			Assert.False(sdk.SupportLogin_Fast || sdk.SupportLogin_Google || sdk.SupportPay_GooglePlay);
		}
		finally { sdk.SetChannelInfo(File.ReadAllText(Path.Combine(EngineRunner.DataPath, "assets", "ChannelConfig.json"))); }
	}

	// J06: an SDK logout erases the saved login and loads the Login scene again.
	[Fact]
	public void SdkLogoutErasesSavedLoginAndReturnsToLogin()
	{
		Assert.True(Harness.BootToLogin(_server));
		UIWelcome before = Object.FindObjectOfType<UIWelcome>();
		PlayerPrefs.SetString(PrefsKey.LastLoginInfo, "{\"username\":\"a\",\"password\":\"b\",\"loginMethod\":\"Fast\"}");
		U8SDKInterface.Instance.loginState = U8SDKInterface.LoginState.loggedIn;
		Object.FindObjectOfType<U8SDKCallback>().OnLogout();
		Assert.True(Harness.Until(() => before == null && Object.FindObjectOfType<UIWelcome>() != null));
		Assert.False(PlayerPrefs.HasKey(PrefsKey.LastLoginInfo));
		Assert.Equal(U8SDKInterface.LoginState.loggedOut, U8SDKInterface.Instance.loginState);
		Assert.Equal("Login", Scene);
	}

	// J83: the login panel's labels take their text from the strings file when the panel opens.
	[Fact]
	public void LabelsShowLocalizedText()
	{
		Assert.True(Harness.BootToLogin(_server));
		UIWelcome welcome = Object.FindObjectOfType<UIWelcome>();
		EngineRunner.Step(0.03f);
		welcome.OnClickLoginButton();
		EngineRunner.Step(0.03f);
		UILogin login = welcome.uiLogin.GetComponent<UILogin>();
		Assert.Equal("Please enter an email", login.accountPlaceHolder.text);
		Assert.Equal("At least 6 characters", login.passwordPlaceHolder.text);
	}

	// J83: a key is looked up in the current language, then in English; an unknown key comes back unchanged.
	[Theory]
	[InlineData("English", "IDS_DES_LOGIN_FAIL", "Sign-in failed")]
	[InlineData("Spanish", "IDS_DES_LOGIN_FAIL", "Sign-in failed")]
	[InlineData("English", "IDS_NO_SUCH_KEY", "IDS_NO_SUCH_KEY")]
	public void LocalizationFallsBackToEnglishThenToTheKey(string language, string key, string text)
	{
		Harness.Reset();
		EldaTec.Localization.language = language;
		try { Assert.Equal(text, EldaTec.Localization.Get(key)); }
		finally { EldaTec.Localization.language = "English"; }
	}

	// J83: a server error code shows its table text; an unknown code the generic text with the code.
	[Theory]
	[InlineData(1, "This account name is taken")]
	[InlineData(99, "Error 99")]
	public void ErrorCodesShowTheirText(int code, string text)
	{
		LoadTables();
		Assert.Equal(text, Utils.GetErrorIDS(code));
	}

	// J85: every table loads, the index builders run and the ids that refer to each other agree.
	[Fact]
	public void EveryTableLoadsAndItsReferencesAgree()
	{
		DataManager dm = LoadTables();
		Assert.Empty(Harness.Errors);
		foreach (ItemData item in dm.itemDataList.dataList)
		{
			Assert.Same(item, dm.itemDataList.GetData(item.id));
			HasText(item.name);
			HasText(item.desc);
			if (item.type == EnumItemType.Skill) HasText(dm.skillInfoList.GetData(item.var1).name);
		}
		foreach (RobotCreateData tier in dm.robotCreateList.dataList)
			for (int w = 0; w < dm.robotTypeList.GetAllWeight(tier.robotTypeID); w++)
			{
				RobotTypeData type = dm.robotTypeList.GetRobotTypeDataByWeight(tier.robotTypeID, w);
				RobotEquipData equip = dm.robotEquipList.GetRobotEquipDataByWeight(type.equip, 0);
				foreach (string weapon in equip.weapon) Assert.True(weapon == "" || dm.itemDataList.GetData(weapon) != null, weapon);
				Assert.NotNull(dm.robotLootList.GetRobotLootDataByLootTypeAndTime(equip.lootType, 0));
			}
		foreach (ItemRefreshIdData refresh in dm.itemRefreshIdList.itemRefreshIdDict.Values)
			foreach (string group in refresh.group)
				if (group != "empty")
					foreach (string item in dm.itemRefreshGroupList.itemRefreshGroupDict[group].item) Assert.NotNull(dm.itemDataList.GetData(item));
		for (int ring = 1; ring <= dm.poisonRingInfoList.MaxRing; ring++) Assert.NotNull(dm.poisonRingInfoList.GetPoisonRingInfoById(ring));
		foreach (string key in dm.portraitDataList.portraitDict.Keys) Assert.NotNull(dm.itemDataList.GetData(key));
		foreach (ShopInfoData shop in dm.shopInfoDataList.dataList) Assert.NotNull(dm.itemDataList.GetData(shop.itemID));
		Assert.Equal(100, (int)dm.CurGlobalConfig.getConfig("hp"));
		Assert.IsType<float>(dm.CurGlobalConfig.getConfig("moveSpeed_water"));
		Assert.NotNull(dm.playerLevelDataList.GetData(1));
		Assert.Equal(4, dm.livenessList.dataList.Count);
		Assert.NotEmpty(dm.taskList.GetTaskList(1));
		Assert.NotEmpty(dm.nickNameDataList.GetNickName());
		Assert.NotEmpty(dm.GetRandomRobotNickName());
	}

	// J85: a weighted pick takes the first row whose running weight reaches the roll (types 1 and 2 weigh 60
	// and 40); a roll past the total finds none.
	[Theory]
	[InlineData(0, 1)]
	[InlineData(60, 1)]
	[InlineData(61, 2)]
	[InlineData(100, 2)]
	[InlineData(101, 0)]
	public void WeightedPickTakesTheRowTheRollFallsIn(int roll, int typeId)
	{
		RobotTypeData type = LoadTables().robotTypeList.GetRobotTypeDataByWeight("1,2", roll);
		Assert.Equal(typeId, type == null ? 0 : type.id);
	}

	// J86: the country code from a geocode reply gives the Photon region (exact, case-sensitive codes).
	[Theory]
	[InlineData("JP", EnumPhotonRegion.Asia)]
	[InlineData("BR", EnumPhotonRegion.Us)]
	[InlineData("DE", EnumPhotonRegion.Eu)]
	[InlineData("jp", EnumPhotonRegion.Eu)]
	public void RegionGuessFromCountryCode(string code, EnumPhotonRegion region)
	{
		string geocode = "{\"results\":[{\"address_components\":[{\"short_name\":\"Town\",\"types\":[\"locality\"]},"
			+ "{\"short_name\":\"" + code + "\",\"types\":[\"country\",\"political\"]}]}]}";
		Assert.Equal(region, Utils.GetRegionByShortName(Utils.GetCountryShortName(geocode)));
	}
}
