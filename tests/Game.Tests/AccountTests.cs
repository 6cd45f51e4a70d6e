// Account and profile jobs of the Title-scene settings (J18-J23): binding a guest account, changing the
// nickname, head icon and frame (both screen variants), the settings sub-panels and nickname checks; the
// panels are the Title scene's, on a logged-in player.
using System;
using System.Collections;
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

	// J18: a guest binds a mail account (a mismatched confirm is refused, and a second bind, the guest being
	// gone); the saved login then names the mail account and logs into the same player.
	[Fact]
	public void GuestBindsMailAccount()
	{
		LoginTests.FastLoginToTitle(_server);
		int uid = PlayerData.Instance.uid;
		string mail = "b" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@test.cc";
		UI.OpenUI(EnumUIType.Bind);
		PlayerAccountBind bind = UI.bindPanel.GetComponent<PlayerAccountBind>();
		bind.accountInput.text = mail;
		bind.passwordInput.text = "pw1";
		bind.confirmPasswordInput.text = "pw2";
		bind.OnClickBindButton();
		Assert.NotEqual("", bind.confirmPasswordError.text);
		bind.confirmPasswordInput.text = "pw1";
		bind.OnClickBindButton();
		Assert.True(Harness.Until(() => !bind.gameObject.activeSelf));
		Assert.Equal(EldaTec.Localization.Get("IDS_DES_BOUND_SUCCESS"), Box.messageText.text);
		Hashtable saved = FCJson.jsonDecode(PlayerPrefs.GetString("LastLoginInfo")) as Hashtable;
		Assert.Equal(mail, saved["username"]);
		Assert.Equal("Account_EvroLio_UI", saved["loginMethod"]);

		UI.OpenUI(EnumUIType.Bind);
		bind.OnClickBindButton();
		Assert.True(Harness.Until(() => Box.messageText.text == Utils.GetErrorIDS(2)));

		Relog();
		Assert.Equal(uid, PlayerData.Instance.uid);
	}

	/// <summary>The setting panel opened, then its name screen (its button shows the screen).</summary>
	static PlayerChangeName ChangeName()
	{
		UI.OpenUI(EnumUIType.Setting);
		PlayerChangeName panel = UI.settingPanel.GetComponentInChildren<PlayerChangeName>(true);
		panel.MainPlane.SetActive(true);
		EngineRunner.Step(1f / 30f);
		return panel;
	}

	// J19: the cost comes from the global config; with too little gold the server refuses and the name stays;
	// with gold the name changes on the server and locally and the gold is taken.
	[Fact]
	public void ChangeNicknameCostsGold()
	{
		LoginTests.FastLoginToTitle(_server);
		string old = PlayerData.Instance.nickName;
		string name = "Ren" + UnityEngine.Random.Range(100000, 999999);
		PlayerChangeName panel = ChangeName();
		Assert.Equal("100", panel.GoldText.text);
		Assert.Equal(old, panel.PlayerName.GetComponent<Text>().text);
		panel.NewPlayerName.GetComponent<Text>().text = name;
		panel.OnClickConfirmButton();
		Assert.True(panel.Confirmpanel.activeSelf);
		Assert.Contains(name, panel.Confirmpaneltext.text);
		panel.OnClickChangeButton();
		Assert.True(Harness.Until(() => Box.okText.text == Utils.GetErrorIDS(3)));
		Assert.Equal(old, PlayerData.Instance.nickName);

		Relog(150);
		panel = ChangeName();
		panel.NewPlayerName.GetComponent<Text>().text = name;
		panel.OnClickChangeButton();
		Assert.True(Harness.Until(() => PlayerData.Instance.nickName == name));
		Assert.Equal(name, PlayerData.Instance.role_mine.nickName);
		Assert.Equal(name, panel.PlayerSettingName.text);
		Assert.True(Harness.Until(() => PlayerData.Instance.gold == 50));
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
		PlayerChangeName panel = ChangeName();
		panel.NewPlayerName.GetComponent<Text>().text = name;
		panel.OnClickConfirmButton();
		Assert.Equal(message == null, panel.Confirmpanel.activeSelf);
		if (message != null) Assert.StartsWith(EldaTec.Localization.Get(message).Split('{')[0], Box.messageText.text);
	}

	// J20 J21 J22: the head container's buttons switch between the icon and frame screens, which list the owned
	// portraits in order; choosing one and confirming saves it; closing shows the new icon and frame.
	[Fact]
	public void HeadIconAndFrameChangedFromSettings()
	{
		LoginTests.FastLoginToTitle(_server);
		UI.OpenUI(EnumUIType.ChangeHead);
		ChangeBtnClick buttons = UI.changeHeadPanel.GetComponent<ChangeBtnClick>();
		buttons.ChangeHeadPanel();
		UIChangeHead head = buttons.ChangeHead.GetComponent<UIChangeHead>();
		Assert.True(Harness.Until(() => head.sortHeadInfoDict.Count == 2));
		Assert.Equal(new[] { "head_1", "head_2" }, head.sortHeadInfoDict.Keys);
		head.grid.GetComponentsInChildren<HeadInfo>()[1].OnClickHead();
		head.OnClickOK();
		Assert.True(Harness.Until(() => PlayerData.Instance.role_mine.headIcon == "head_2"));

		buttons.ChangeHeadFramePanel();
		Assert.False(head.gameObject.activeSelf);
		UIChangeHeadFrame frame = buttons.ChangeHeadFrame.GetComponent<UIChangeHeadFrame>();
		Assert.True(Harness.Until(() => frame.sortHeadInfoDict.Count == 2));
		frame.grid.GetComponentsInChildren<HeadFrameInfo>()[1].OnClickHead();
		frame.OnClickOK();
		Assert.True(Harness.Until(() => PlayerData.Instance.role_mine.headFrame == "touxiangkuang_lv1"));

		buttons.OnCloseClick();
		Assert.False(buttons.gameObject.activeSelf);
		Assert.Equal("head_2", buttons.playerSettingPanel.headIcon.sprite.name);
		Assert.Equal("touxiangkuang_lv1", buttons.playerSettingPanel.headFrame.sprite.name);
	}

	// J20 J21: the other screen variant in the setting panel (PlayerHead, then its PlayerHeadFrame; their buttons
	// show them): toggles choose, Change saves.
	[Fact]
	public void HeadIconAndFrameChangedFromPlayerHeadScreens()
	{
		LoginTests.FastLoginToTitle(_server);
		UI.OpenUI(EnumUIType.Setting);
		PlayerHead head = UI.settingPanel.GetComponentInChildren<PlayerHead>(true);
		head.gameObject.SetActive(true);
		Assert.True(Harness.Until(() => head.HeadToggleGroup.transform.childCount == 2));
		head.HeadToggleGroup.transform.GetChild(1).GetComponent<Toggle>().isOn = true;
		Assert.Equal("head_2", head.indexID);
		head.OnClickChangeButton();
		Assert.True(Harness.Until(() => PlayerData.Instance.role_mine.headIcon == "head_2"));

		head.gameObject.SetActive(false);
		PlayerHeadFrame frame = head.PlayerHeadFrame.GetComponent<PlayerHeadFrame>();
		frame.gameObject.SetActive(true);
		Assert.True(Harness.Until(() => frame.HeadFrameToggleGroup.transform.childCount == 2));
		frame.HeadFrameToggleGroup.transform.GetChild(1).GetComponent<Toggle>().isOn = true;
		frame.OnClickChangeButton();
		Assert.True(Harness.Until(() => PlayerData.Instance.role_mine.headFrame == "touxiangkuang_lv1"));
		Assert.Empty(Harness.Errors);
	}
}
