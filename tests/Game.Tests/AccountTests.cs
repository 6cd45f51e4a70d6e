// Account and profile jobs of the Title-scene settings (J18-J23): binding a guest account, changing the
// nickname, head icon and frame (both screen variants), the settings sub-panels and nickname checks; the
// panels are the Title scene's, on a logged-in player, reached and left through their buttons.
using System;
using System.Collections;
using System.Linq;
using EvroLio.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("server")]
public class AccountTests
{
	readonly ServerProcess _server;

	public AccountTests(ServerFixture fixture)
	{
		_server = fixture.Server;
	}

	static UIMessageBox Box { get { return Singleton<UIMessageBox>.Instance; } }

	static UIManager UI { get { return Singleton<UIManager>.Instance; } }

	/// <summary>Restarts and logs in again with the saved login, and with legacy local gold, which the login
	/// uploads (J17), when gold > 0.</summary>
	void Relog(int gold = 0)
	{
		string saved = PlayerPrefs.GetString("LastLoginInfo");
		LoginTests.Boot(_server, () => { PlayerPrefs.SetString("LastLoginInfo", saved); if (gold > 0) PlayerPrefs.SetInt("gold", gold); });
		LoginTests.UntilTitle();
		Assert.True(Harness.Until(() => PlayerData.Instance.gold == gold));
	}

	/// <summary>Taps the named button of the screen, as a player would: it shows and takes taps.</summary>
	static void Press(Component screen, string name)
	{
		Button button = screen.GetComponentsInChildren<Button>(true).First(b => b.name == name);
		Assert.True(button.gameObject.activeInHierarchy && button.interactable, name);
		button.onClick.Invoke();
		EngineRunner.Step(1f / 30f);
	}

	/// <summary>The setting panel, opened from the Title's head.</summary>
	static PlayerSettingPanel Settings()
	{
		UnityEngine.Object.FindObjectOfType<UITitle>().HeadOnClick();
		Assert.True(UI.settingPanel.isActiveAndEnabled);
		return UI.settingPanel;
	}

	/// <summary>The setting panel's back button goes to the main screen, with no other screen left.</summary>
	static void BackToMain()
	{
		Press(UI.settingPanel, "SettingBackButton");
		Assert.True(UI.mainPanel.isActiveAndEnabled);
		Assert.False(UI.settingPanel.gameObject.activeSelf || UI.bindPanel.activeSelf || UI.changeHeadPanel.activeSelf);
	}

	// J18: from the setting panel's button, a guest binds a mail account (a bad mail and a mismatched confirm are
	// refused, and a second bind, the guest being gone); the panel returns to the settings; the saved login then names
	// the mail account and logs into the same player.
	[Fact]
	public void GuestBindsMailAccount()
	{
		LoginTests.FastLoginToTitle(_server);
		int uid = PlayerData.Instance.uid;
		string mail = "b" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@test.cc";
		Press(Settings(), "BindButton");
		PlayerAccountBind bind = UI.bindPanel.GetComponent<PlayerAccountBind>();
		Assert.True(bind.isActiveAndEnabled && !UI.settingPanel.gameObject.activeSelf);
		bind.accountInput.text = "b.test.cc";
		bind.passwordInput.text = "pw1";
		bind.confirmPasswordInput.text = "pw1";
		bind.OnClickBindButton();
		Assert.Equal(EldaTec.Localization.Get("Please input email"), bind.accountError.text);
		bind.accountInput.text = mail;
		bind.confirmPasswordInput.text = "pw2";
		bind.OnClickBindButton();
		Assert.NotEqual("", bind.confirmPasswordError.text);
		bind.confirmPasswordInput.text = "pw1";
		bind.OnClickBindButton();
		Assert.True(Harness.Until(() => !bind.gameObject.activeSelf));
		Assert.True(UI.settingPanel.isActiveAndEnabled);
		Assert.Equal(EldaTec.Localization.Get("IDS_DES_BOUND_SUCCESS"), Box.messageText.text);
		Hashtable saved = FCJson.jsonDecode(PlayerPrefs.GetString("LastLoginInfo")) as Hashtable;
		Assert.Equal(mail, saved["username"]);
		Assert.Equal("Account_EvroLio_UI", saved["loginMethod"]);

		Press(UI.settingPanel, "BindButton");
		bind.OnClickBindButton();
		Assert.True(Harness.Until(() => Box.messageText.text == Utils.GetErrorIDS(2)));
		HttpManager.Instance.serverUrl = "http://127.0.0.1:" + ChannelTests.FreePort() + "/game";
		bind.OnClickBindButton();
		Assert.True(Harness.Until(() => Box.messageText.text == ((int)ErrorType.www_error).ToString()));
		Assert.False(Box.loadingObj.activeSelf);
		HttpManager.Instance.serverUrl = _server.WebRoot + "game";
		bind.OnClickCloseButton();
		BackToMain();

		Relog();
		Assert.Equal(uid, PlayerData.Instance.uid);
	}

	/// <summary>The setting panel's name screen, opened by its button (which holds the panel's back button until
	/// the screen's own back), with the name typed into its field.</summary>
	static PlayerChangeName ChangeName(string name)
	{
		Press(Settings(), "NameButton");
		PlayerChangeName panel = UI.settingPanel.GetComponentInChildren<PlayerChangeName>();
		Assert.False(panel.SettingBackButton.GetComponent<Button>().interactable);
		panel.Inputfield.GetComponent<InputField>().text = name;
		return panel;
	}

	// J19: the cost comes from the global config; with too little gold the server refuses and the name stays;
	// with gold the typed name changes on the server and locally and the gold is taken; the screen's back and the
	// panel's back lead to the main screen.
	[Fact]
	public void ChangeNicknameCostsGold()
	{
		LoginTests.FastLoginToTitle(_server);
		string old = PlayerData.Instance.nickName;
		string name = "Ren" + UnityEngine.Random.Range(100000, 999999);
		PlayerChangeName panel = ChangeName(name);
		Assert.Equal("100", panel.GoldText.text);
		Assert.Equal(old, panel.PlayerName.GetComponent<Text>().text);
		panel.OnClickConfirmButton();
		Assert.True(panel.Confirmpanel.activeSelf);
		Assert.Contains(name, panel.Confirmpaneltext.text);
		panel.OnClickChangeButton();
		Assert.True(Harness.Until(() => Box.okText.text == Utils.GetErrorIDS(3)));
		Assert.Equal(old, PlayerData.Instance.nickName);

		Relog(150);
		panel = ChangeName(name);
		panel.OnClickChangeButton();
		Assert.True(Harness.Until(() => PlayerData.Instance.nickName == name));
		Assert.Equal(name, PlayerData.Instance.role_mine.nickName);
		Assert.Equal(name, panel.PlayerSettingName.text);
		Assert.Equal("", panel.NewPlayerName.GetComponent<Text>().text);
		Assert.True(Harness.Until(() => PlayerData.Instance.gold == 50));
		panel.Inputfield.GetComponent<InputField>().text = "Again1";
		panel.OnClickConfirmButton();
		Assert.Equal(string.Format(EldaTec.Localization.Get("IDS_DES_CHANGE_NAME"), 100, name, "Again1"), panel.Confirmpaneltext.text);
		panel.OnClickCancelButton();
		Press(panel, "ChangeBackButton");
		Assert.False(panel.gameObject.activeSelf);
		BackToMain();
	}

	// J23: names starting with a digit, with symbols, of a wrong weighted length or with a bad word are
	// refused with their message; a good one (CJK weighing 2) opens the confirmation.
	[Theory]
	[InlineData("1Abc", "IDS_DES_NICKNAME_ERROR_1")]
	[InlineData("Ab c!", "IDS_DES_NICKNAME_ERROR_2")]
	[InlineData("A", "IDS_DES_NICKNAME_LENGTH")]
	[InlineData("中文中文中文中", "IDS_DES_NICKNAME_LENGTH")]
	[InlineData("xadminx", "IDS_DES_NICKNAME_ERROR_2")]
	[InlineData("Ok中文", null)]
	public void NicknameRules(string name, string message)
	{
		LoginTests.FastLoginToTitle(_server);
		PlayerChangeName panel = ChangeName(name);
		panel.OnClickConfirmButton();
		Assert.Equal(message == null, panel.Confirmpanel.activeSelf);
		if (message != null) Assert.StartsWith(EldaTec.Localization.Get(message).Split('{')[0], Box.messageText.text);
	}

	// J20 J21 J22: the setting panel's button opens the head container, whose tabs switch between the icon and frame
	// screens, which list the owned portraits in order; choosing one and confirming saves it; the container's close
	// brings the setting panel back with the new icon and frame.
	[Fact]
	public void HeadIconAndFrameChangedFromSettings()
	{
		LoginTests.FastLoginToTitle(_server);
		Press(Settings(), "ChangeHeadPanelButton");
		ChangeBtnClick buttons = UI.changeHeadPanel.GetComponent<ChangeBtnClick>();
		Assert.True(buttons.isActiveAndEnabled && !UI.settingPanel.gameObject.activeSelf);
		Press(buttons, "HeadTab");
		UIChangeHead head = buttons.ChangeHead.GetComponent<UIChangeHead>();
		Assert.True(Harness.Until(() => head.sortHeadInfoDict.Count == 2));
		Assert.Equal(new[] { "head_1", "head_2" }, head.sortHeadInfoDict.Keys);
		head.grid.GetComponentsInChildren<HeadInfo>()[1].OnClickHead();
		head.OnClickOK();
		Assert.True(Harness.Until(() => PlayerData.Instance.role_mine.headIcon == "head_2"));

		Press(buttons, "FrameTab");
		Assert.False(head.gameObject.activeSelf);
		UIChangeHeadFrame frame = buttons.ChangeHeadFrame.GetComponent<UIChangeHeadFrame>();
		Assert.True(Harness.Until(() => frame.sortHeadInfoDict.Count == 2));
		frame.grid.GetComponentsInChildren<HeadFrameInfo>()[1].OnClickHead();
		frame.OnClickOK();
		Assert.True(Harness.Until(() => PlayerData.Instance.role_mine.headFrame == "touxiangkuang_lv1"));

		Press(buttons, "CloseButton");
		Assert.False(buttons.gameObject.activeSelf);
		Assert.True(UI.settingPanel.isActiveAndEnabled);
		Assert.Equal("head_2", UI.settingPanel.headIcon.sprite.name);
		Assert.Equal("touxiangkuang_lv1", UI.settingPanel.headFrame.sprite.name);
		BackToMain();
	}

	// J20 J21: the other screen variant in the setting panel (PlayerHead from the panel's button, then PlayerHeadFrame
	// from its frame button): toggles choose, Change saves with a done message; each screen's back returns to the
	// setting panel, which shows the new icon and frame.
	[Fact]
	public void HeadIconAndFrameChangedFromPlayerHeadScreens()
	{
		LoginTests.FastLoginToTitle(_server);
		Press(Settings(), "HeadButton");
		PlayerHead head = UI.settingPanel.GetComponentInChildren<PlayerHead>();
		Assert.True(Harness.Until(() => head.HeadToggleGroup.transform.childCount == 2));
		head.HeadToggleGroup.transform.GetChild(1).GetComponent<Toggle>().isOn = true;
		Assert.Equal("head_2", head.indexID);
		head.OnClickChangeButton();
		Assert.True(Harness.Until(() => PlayerData.Instance.role_mine.headIcon == "head_2"));
		Assert.Equal("Avatar changed", Box.messageText.text);
		Press(head, "BackButton");
		Assert.False(head.gameObject.activeSelf);
		Assert.Equal("head_2", UI.settingPanel.headIcon.sprite.name);

		Press(UI.settingPanel, "HeadButton");
		Press(head, "FrameButton");
		PlayerHeadFrame frame = UI.settingPanel.GetComponentInChildren<PlayerHeadFrame>();
		Assert.False(head.gameObject.activeSelf);
		Assert.True(Harness.Until(() => frame.HeadFrameToggleGroup.transform.childCount == 2));
		frame.HeadFrameToggleGroup.transform.GetChild(1).GetComponent<Toggle>().isOn = true;
		frame.OnClickChangeButton();
		Assert.True(Harness.Until(() => PlayerData.Instance.role_mine.headFrame == "touxiangkuang_lv1"));
		Press(frame, "BackButton");
		Assert.False(frame.gameObject.activeSelf);
		Assert.Equal("head_2", UI.settingPanel.headIcon.sprite.name);
		Assert.Equal("touxiangkuang_lv1", UI.settingPanel.headFrame.sprite.name);
		BackToMain();
		Assert.Empty(Harness.Errors);
	}
}
