// Account and profile jobs of the Title-scene settings (J18-J23): binding a guest account, changing the
// nickname, head icon and frame (both screen variants), the settings sub-panels and nickname checks; the
// panels are built as the scene holds them, on a logged-in player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EvroLio.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[Collection("server")]
public class AccountTests
{
	readonly ServerProcess _server;

	public AccountTests(ServerFixture fixture)
	{
		_server = fixture.Server;
	}

	static UIMessageBox Box { get { return Singleton<UIMessageBox>.Instance; } }

	/// <summary>A panel as the scene holds it: its inspector fields filled, then wire adds what the scene's
	/// objects carry, then it is activated (Awake, OnEnable) and its Start has run.</summary>
	static T Panel<T>(Action<T> wire = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		EngineRunner.FillInspectorFields(c);
		if (wire != null) wire(c);
		go.SetActive(true);
		EngineRunner.Step(1f / 30f);
		return c;
	}

	/// <summary>A grid row prefab holding four cells.</summary>
	static GameObject Row<TRow, TCell>(Func<TRow, List<TCell>> cells) where TRow : Component where TCell : Component
	{
		GameObject row = EngineRunner.CreatePrefab("row", typeof(TRow));
		for (int i = 0; i < 4; i++)
		{
			GameObject cell = EngineRunner.CreatePrefab("cell" + i, typeof(TCell), typeof(Image));
			cell.transform.SetParent(row.transform, false);
			cells(row.GetComponent<TRow>()).Add(cell.GetComponent<TCell>());
		}
		return row;
	}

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
		PlayerAccountBind bind = Panel<PlayerAccountBind>();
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

		bind.gameObject.SetActive(true);
		bind.OnClickBindButton();
		Assert.True(Harness.Until(() => Box.messageText.text == Utils.GetErrorIDS(2)));

		Relog();
		Assert.Equal(uid, PlayerData.Instance.uid);
	}

	static PlayerChangeName ChangeName()
	{
		return Panel<PlayerChangeName>(c =>
		{
			c.PlayerName.AddComponent<Text>();
			c.NewPlayerName.AddComponent<Text>();
			c.Inputfield.AddComponent<InputField>();
			c.ChangeBackButton.AddComponent<Button>();
			c.SettingBackButton.AddComponent<Button>();
			c.Confirmpanel.SetActive(false);
		});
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

	// J20 J21 J22: the icon and frame screens list the owned portraits in order; choosing one and confirming
	// saves it; the sub-panel buttons switch screens and closing shows the new icon and frame.
	[Fact]
	public void HeadIconAndFrameChangedFromSettings()
	{
		LoginTests.FastLoginToTitle(_server);
		UIChangeHead head = Panel<UIChangeHead>(c => c.headItemPrefab = Row<HeadItem, HeadInfo>(r => r.headInfoList));
		Assert.True(Harness.Until(() => head.sortHeadInfoDict.Count == 2));
		Assert.Equal(new[] { "head_1", "head_2" }, head.sortHeadInfoDict.Keys);
		head.grid.GetComponentsInChildren<HeadInfo>()[1].OnClickHead();
		head.OnClickOK();
		Assert.True(Harness.Until(() => PlayerData.Instance.role_mine.headIcon == "head_2"));

		UIChangeHeadFrame frame = Panel<UIChangeHeadFrame>(c => c.headItemPrefab = Row<HeadFrameItem, HeadFrameInfo>(r => r.headInfoList));
		Assert.True(Harness.Until(() => frame.sortHeadInfoDict.Count == 2));
		frame.grid.GetComponentsInChildren<HeadFrameInfo>()[1].OnClickHead();
		frame.OnClickOK();
		Assert.True(Harness.Until(() => PlayerData.Instance.role_mine.headFrame == "touxiangkuang_lv1"));

		ChangeBtnClick buttons = Panel<ChangeBtnClick>(c =>
		{
			c.ChangeHead = head.gameObject;
			c.ChangeHeadFrame = frame.gameObject;
			c.playerSettingPanel = Panel<PlayerSettingPanel>();
		});
		buttons.ChangeHeadFramePanel();
		Assert.False(head.gameObject.activeSelf);
		buttons.ChangeHeadPanel();
		Assert.False(frame.gameObject.activeSelf);
		buttons.OnCloseClick();
		Assert.False(buttons.gameObject.activeSelf);
		Assert.Equal("head_2", buttons.playerSettingPanel.headIcon.sprite.name);
		Assert.Equal("touxiangkuang_lv1", buttons.playerSettingPanel.headFrame.sprite.name);
	}

	/// <summary>The prefabs the PlayerHead screens load: a toggle item with its gray-out part, and images.</summary>
	static Object HeadPrefabs(string path, Type type)
	{
		if (path.EndsWith("/HeadIcon/HeadIcon") || path.EndsWith("/HeadFrame/HeadFrame"))
			return EngineRunner.CreatePrefab("item", typeof(PlayerHeadGray), typeof(Toggle));
		return path.StartsWith("Prefabs/UI/Head") ? EngineRunner.CreatePrefab(path, typeof(Image)) : null;
	}

	// J20 J21: the other screen variant (PlayerHead, PlayerHeadFrame): toggles choose, Change saves.
	[Fact]
	public void HeadIconAndFrameChangedFromPlayerHeadScreens()
	{
		LoginTests.FastLoginToTitle(_server);
		EngineRunner.ResourceHook = HeadPrefabs;
		PlayerHead head = Panel<PlayerHead>(c =>
		{
			EngineRunner.FillInspectorFields(c.NewHeadBG.AddComponent<PlayerHeadGray>());
			c.NewHeadBG.AddComponent<RectTransform>();
			c.HeadNametext.AddComponent<Text>();
			c.Conditiontext.AddComponent<Text>();
		});
		Assert.True(Harness.Until(() => head.HeadToggleGroup.transform.childCount == 2));
		head.HeadToggleGroup.transform.GetChild(1).GetComponent<Toggle>().isOn = true;
		Assert.Equal("head_2", head.indexID);
		head.OnClickChangeButton();
		Assert.True(Harness.Until(() => PlayerData.Instance.role_mine.headIcon == "head_2"));

		PlayerHeadFrame frame = Panel<PlayerHeadFrame>(c =>
		{
			EngineRunner.FillInspectorFields(c.NewHeadBG.AddComponent<PlayerHeadGray>());
			c.NewHeadBG.AddComponent<RectTransform>();
			c.HeadframeNametext.AddComponent<Text>();
			c.Conditiontext.AddComponent<Text>();
		});
		Assert.True(Harness.Until(() => frame.HeadFrameToggleGroup.transform.childCount == 2));
		frame.HeadFrameToggleGroup.transform.GetChild(1).GetComponent<Toggle>().isOn = true;
		frame.OnClickChangeButton();
		Assert.True(Harness.Until(() => PlayerData.Instance.role_mine.headFrame == "touxiangkuang_lv1"));
	}
}
