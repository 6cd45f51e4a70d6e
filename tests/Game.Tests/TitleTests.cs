// Title scene jobs (issue 8: J24-J26, J31-J42, J80): the main screen and its navigation, region change, model
// preview, store, ads, props, tasks and rank, and the analytics wrapper, run through the real classes against the
// server stand-in; the Title is reached by the fast login, its scene, prefabs and clips from the host's tables.
using System.Linq;
using System.Reflection;
using EldaTec;
using EvroLio;
using GoogleMobileAds.Api;
using ProtoCode;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[Collection("server")]
public class TitleTests
{
	readonly ServerProcess _server;

	public TitleTests(ServerFixture fixture)
	{
		_server = fixture.Server;
	}

	static UIManager M { get { return Singleton<UIManager>.Instance; } }
	static UIMessageBox Box { get { return Singleton<UIMessageBox>.Instance; } }
	static PlayerData P { get { return PlayerData.Instance; } }

	/// <summary>Boot, fast login with a new role: the Title.</summary>
	UITitle Login()
	{
		LoginTests.FastLoginToTitle(_server);
		EngineRunner.Step(1f / 30f); // the screens' Start
		return Object.FindObjectOfType<UITitle>();
	}

	static void Send(ProtocolCommand cmd, ProtoBuf.IExtensible msg)
	{
		SocketManager.Instance.SendMessage(cmd, msg);
	}

	/// <summary>Sets the role's gold on the server (as the legacy local gold upload does) and waits for the UpProps push.</summary>
	static void Gold(int gold)
	{
		Send(ProtocolCommand.protobuf_UploadData, new C2SUploadData { gold = gold });
		Assert.True(Harness.Until(() => P.gold == gold), "gold " + gold);
	}

	/// <summary>The Title's video for gold: the first popup's OK plays it, the second popup follows; 150 gold.</summary>
	static void Video(UITitle title)
	{
		int gold = P.gold;
		title.OnADOnClick();
		Popup("X50").OkOnClick();
		Popup("X100").OkOnClick();
		Assert.True(Harness.Until(() => P.gold == gold + 150), "video gold");
	}

	static UIGetGold Popup(string text)
	{
		UIGetGold popup = null;
		Assert.True(Harness.Until(() => (popup = Box.getGoldBGCanvas.GetComponentsInChildren<UIGetGold>().FirstOrDefault(g => g.goldLabel.text == text)) != null), text);
		return popup;
	}

	static TaskInfo[] Cells(DayToDayPanel day)
	{
		return day.GetComponentsInChildren<TaskInfo>().OrderByDescending(c => c.transform.localPosition.y).ToArray();
	}

	// J24 J31: the Title shows just its main screen and no overlay; name, level, gold, red dot, rank prefetch and the ad
	// button from a fresh cooldown; the role's model under the preview plays idle state 0, its action (state 1) after
	// 5 s and idle again when the action's clip ends; a drag turns it.
	[Fact]
	public void TitleShowsProfileAndModel()
	{
		UITitle title = Login();
		Assert.True(Harness.Until(() => P.currentRankList.Count == 4), "rank positions");
		Assert.True(title.isActiveAndEnabled);
		Assert.DoesNotContain(new MonoBehaviour[] { title.uiLobby, title.uiRoom, M.storePanel, M.storePanel.uiStoreDialog, M.rankPanel, M.taskPanel,
			M.settingPanel }, p => p.isActiveAndEnabled);
		Assert.False(Box.loadingObj.activeSelf || Box.messageObj.activeSelf || Box.okDialog.activeSelf || Box.getGoldBGCanvas.activeSelf);
		Assert.Equal(new[] { P.nickName, "Lv.1", "0" }, new[] { title.nameText.text, title.lvText.text, M.goldText.text });
		Assert.True(title.btnGetGold.enabled);
		Assert.False(M.redDot.activeSelf);
		PlayerPreview model = title.modelPreview.GetComponentInChildren<PlayerPreview>();
		Assert.Same(model.transform, title.draggableRotateTarget.target);
		Assert.Equal(0, model.animator.GetInteger("state"));
		EngineRunner.RunFrames(160);
		Assert.Equal(1, model.animator.GetInteger("state"));
		EngineRunner.RunFrames(60);
		Assert.Equal(0, model.animator.GetInteger("state"));
		title.draggableRotateTarget.OnBeginDrag(new PointerEventData { position = new Vector2(100, 0) });
		title.draggableRotateTarget.OnDrag(new PointerEventData { position = new Vector2(40, 0) });
		Assert.Equal(30f, model.transform.eulerAngles.y, 2);
	}

	// J25 J32: the store opens filled (one item per shop row and the "developing" one, with no buy controls), an item opens its dialog with
	// the model; the store, rank, task and settings screens open from the title and close back to it.
	[Fact]
	public void NavigationAndStoreBrowsing()
	{
		UITitle title = Login();
		UIStore store = M.storePanel;
		title.StoreOnClick();
		Assert.True(store.isActiveAndEnabled && !title.isActiveAndEnabled);
		Assert.Equal(3, store.itemList.Count);
		Assert.True(store.itemList[0].btnYes.activeSelf && store.itemList[1].itemInfo.activeSelf);
		Assert.Equal("100", store.itemList[1].costValueText.text);
		Assert.False(store.itemList[2].btnYes.activeSelf || store.itemList[2].btnNo.activeSelf || store.itemList[2].itemInfo.activeSelf);
		store.itemList[1].itemOnClick();
		Assert.True(store.uiStoreDialog.isActiveAndEnabled && store.uiStoreDialog.btnBuy.activeSelf);
		Assert.Equal(Localization.Get("IDS_NAME_ITEM_NORMAL_WOMAN"), store.uiStoreDialog.nameText.text);
		Assert.NotNull(store.uiStoreDialog.modelPreview.GetComponentInChildren<PlayerPreview>());
		store.itemList[2].itemOnClick();
		Assert.Equal(Localization.Get("IDS_DES_DEVELOPING"), Box.messageText.text);
		store.CloseOnClick();
		Assert.True(title.isActiveAndEnabled && !store.gameObject.activeSelf);
		title.RankOnClick();
		Assert.True(M.rankPanel.isActiveAndEnabled && !title.isActiveAndEnabled);
		M.rankPanel.ClickCloseButton();
		Assert.True(title.isActiveAndEnabled && !M.rankPanel.gameObject.activeSelf);
		title.TaskOnClick();
		Assert.True(M.taskPanel.isActiveAndEnabled && !title.isActiveAndEnabled);
		M.taskPanel.ClosOnClick();
		title.HeadOnClick();
		Assert.True(M.settingPanel.isActiveAndEnabled && !title.isActiveAndEnabled && !M.taskPanel.gameObject.activeSelf);
	}

	// J26: the dropdown's new region goes to the server; its reply moves the player there (saved) and Photon disconnects
	// and reconnects. The main screen's ServerSelection popup does the same; picking the current region sends nothing.
	[Fact]
	public void RegionChangeReconnectsPhoton()
	{
		UITitle title = Login();
		Assert.True(Harness.Until(() => PhotonNetwork.connected), "photon");
		title.dropdown.value = 2;
		Assert.True(Box.loadingObj.activeSelf);
		Assert.True(Harness.Until(() => P.photonRegion == EnumPhotonRegion.Asia), "region");
		Assert.Equal(new object[] { "local", 2, false }, new object[] { P.photonAppId, PlayerPrefs.GetInt("photonRegion"), PhotonNetwork.connected });
		Assert.True(Harness.Until(() => PhotonNetwork.connected), "reconnect");

		ServerSelection sel = title.mainRoot.GetComponentInChildren<ServerSelection>();
		Assert.Equal(sel.popList.items[0], sel.curServerName.text);
		sel.popList.value = sel.popList.items[2];
		sel.GetValue();
		Assert.False(Box.loadingObj.activeSelf);
		sel.popList.value = sel.popList.items[0];
		sel.GetValue();
		Assert.True(Harness.Until(() => P.photonRegion == EnumPhotonRegion.Eu), "popup region");
		Assert.Equal(0, PlayerPrefs.GetInt("photonRegion"));
		Assert.True(Harness.Until(() => PhotonNetwork.connected), "reconnect");
		title.dropdown.value = 1;
		Assert.True(Harness.Until(() => P.photonRegion == EnumPhotonRegion.Us), "dropdown region again");
	}

	// J33 J34: buying is refused while gold is short; with a video's gold the skin is bought, equipped and paid; then
	// the owned first skin is equipped again from its store item.
	[Fact]
	public void BuySkinThenEquipOwned()
	{
		UITitle title = Login();
		title.StoreOnClick();
		UIStore store = M.storePanel;
		UIStoreDialog dialog = store.uiStoreDialog;
		store.itemList[1].itemOnClick();
		dialog.buyOnClick();
		Assert.Equal(Localization.Get("IDS_DES_NO_MONEY"), Box.messageText.text);
		Assert.False(Box.loadingObj.activeSelf);
		store.CloseOnClick();
		Video(title);
		title.StoreOnClick();
		store.itemList[1].itemOnClick();
		dialog.buyOnClick();
		Assert.True(Harness.Until(() => P.role_mine.modelID == "normal_woman" && P.gold == 50), "bought");
		Assert.Equal(new[] { 0, 1 }, new[] { P.itemDict["normal_man"].itemType, P.itemDict["normal_woman"].itemType });
		Assert.Equal(Localization.Get("IDS_DES_BUY_SUCCESSFUL"), Box.messageText.text);
		Assert.True(store.itemList[0].btnNo.activeSelf && store.itemList[1].btnYes.activeSelf && dialog.btnYes.activeSelf);

		dialog.CloseOnClick();
		store.itemList[0].NoOnClick();
		Assert.True(Harness.Until(() => P.role_mine.modelID == "normal_man"), "equipped");
		Assert.Equal(new[] { 1, 0 }, new[] { P.itemDict["normal_man"].itemType, P.itemDict["normal_woman"].itemType });
		Assert.True(store.itemList[0].btnYes.activeSelf && store.itemList[1].btnNo.activeSelf);
	}

	// J35: the result screen's rewarded video (AdmobAds, started by the launcher) is loaded and reports finished.
	[Fact]
	public void RewardedVideoIsLoadedAfterLaunch()
	{
		Assert.True(Harness.BootToLogin(_server), "boot");
		int finished = 0;
		AdmobAds.Instance.ShowRewardBasedVideo(() => finished++);
		Assert.True(finished > 0);
	}

	// J35: the Title's and the Store's videos: gold before (popup, its OK plays the video) and after it, the cooldown
	// saved so that a reopened screen keeps the button disabled.
	[Fact]
	public void TitleAndStoreVideosGiveGoldThenCoolDown()
	{
		UITitle title = Login();
		title.OnADOnClick();
		Popup("X50").OkOnClick();
		Assert.False(title.btnGetGold.enabled);
		Assert.True(PlayerPrefs.HasKey("showAdTimeStampTitle"));
		Popup("X100");
		Assert.True(Harness.Until(() => P.gold == 150), "title gold");

		title.StoreOnClick();
		UIStoreDialog dialog = M.storePanel.uiStoreDialog;
		M.storePanel.itemList[1].itemOnClick();
		Assert.True(dialog.btnAd.enabled);
		dialog.FreeGoldClick();
		Popup("X50").OkOnClick();
		Assert.True(Harness.Until(() => P.gold == 300), "store gold");
		dialog.CloseOnClick();
		M.storePanel.itemList[1].itemOnClick();
		Assert.False(dialog.btnAd.enabled);
		M.storePanel.CloseOnClick();
		Assert.False(title.btnGetGold.enabled);
	}

	// J36: the server's settings turn the after-match interstitial on, every 3 matches (the count starts at 1): three
	// matches from the Title's Play, each ended by a robot shooting the weakened player, and the result screen's close;
	// the third close marks the ad due and asks the launcher's AdmobAds for it: the ad loads and plays.
	[Fact]
	public void InterstitialEveryNMatches()
	{
		Login();
		Assert.Equal(new object[] { true, 3, 1 }, new object[] { ServerManager.s_adIsOpen, ServerManager.s_adGameNum, P.curAdGameNum });
		FieldInfo ad = typeof(AdmobAds).GetField("interstitial", BindingFlags.NonPublic | BindingFlags.Instance);
		for (int i = 0; i < 3; i++)
		{
			Assert.Null(ad.GetValue(AdmobAds.Instance));
			Object.FindObjectOfType<UITitle>().PlayGameOnClick();
			Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Map" && GameMain.Instance.localPlayerActor != null, 20), "match " + i);
			GameMain gm = GameMain.Instance;
			gm.localPlayerActor.roleData.propDict[RolePropKey.Hp] = 3;
			gm.aiActorDict.Values.First().transform.position = gm.localPlayerActor.transform.position + new Vector3(0, 0, 6);
			Assert.True(Harness.Until(() => gm.uiGameResult.gameObject.activeSelf, 15), "shot dead " + i);
			gm.uiGameResult.OnCloseOnClick();
			Assert.True(Harness.Until(() => Object.FindObjectOfType<UITitle>() != null), "Title " + i);
			EngineRunner.Step(1f / 30f); // the screens' Start
		}
		Assert.False(((InterstitialAd)ad.GetValue(AdmobAds.Instance)).IsLoaded()); // loaded, then shown
	}

	// J37: a prop push (UpProps) refreshes PlayerData and its listeners: the gold label and the change indicator by it
	// (+N or -N), whose change label fades out after a second.
	[Fact]
	public void PropPushRefreshesGoldAndIndicator()
	{
		UITitle title = Login();
		UIPlayerPropChange change = Object.FindObjectOfType<UIPlayerPropChange>();
		title.OnADOnClick();
		Popup("X50");
		Assert.True(Harness.Until(() => P.gold == 50), "gold");
		Assert.Equal(new[] { "50", "50", "+50" }, new[] { M.goldText.text, change.propNum.text, change.propChangeNum.text });
		Assert.Equal(1f, change.propChangeNum.alpha);
		EngineRunner.RunFrames(60);
		Assert.Equal(0f, change.propChangeNum.alpha, 2);
		Gold(20);
		Assert.Equal(new[] { "20", "-30", "Lv.1" }, new[] { change.propNum.text, change.propChangeNum.text, M.lvText.text });
	}

	// J38: the task screen shows gold and diamonds (kept current by the prop push), switches the daily and achievement
	// tabs, opens and hides the award overlay, and closes to the title.
	[Fact]
	public void TaskScreenTabs()
	{
		UITitle title = Login();
		Gold(70);
		title.TaskOnClick();
		TaskPanel task = M.taskPanel;
		Assert.True(task.dayToDayPanel.activeSelf && !task.achievementPanel.activeSelf && !task.taskAwardPanel.activeSelf);
		Assert.Equal(new[] { "70", "0" }, new[] { task.goldNumber.text, task.masonryNumber.text });
		// each tab asks for its list; the next tap comes after the reply, as a player's would
		Assert.True(Harness.Until(() => !Box.loadingObj.activeSelf), "daily list");
		task.OnClickAchievement();
		Assert.True(task.achievementPanel.activeSelf && !task.dayToDayPanel.activeSelf);
		Assert.True(Harness.Until(() => !Box.loadingObj.activeSelf), "achievement list");
		task.OnClickDayToDay();
		Assert.True(!task.achievementPanel.activeSelf && task.dayToDayPanel.activeSelf);
		task.ShowTaskAwardPanel();
		Assert.True(task.taskAwardPanel.activeSelf);
		task.HideTaskAwardPanel();
		Assert.False(task.taskAwardPanel.activeSelf);
		Gold(90);
		Assert.Equal("90", task.goldNumber.text);
		task.ClosOnClick();
		Assert.True(title.isActiveAndEnabled && !task.gameObject.activeSelf);
	}

	// J39: the daily list shows just the four tasks with their progress and the chest thresholds; a task type's activity
	// adds to the bar's number and opens the chests it reaches; after a won match the claimable task moves to the front
	// with its receive button.
	[Fact]
	public void DailyTaskListAndProgress()
	{
		UITitle title = Login();
		title.TaskOnClick();
		DayToDayPanel day = Object.FindObjectOfType<DayToDayPanel>();
		Assert.True(Harness.Until(() => Cells(day).Length == 4), "cells; errors: " + string.Join(" | ", Harness.Errors));
		TaskInfo[] cells = Cells(day);
		Assert.Equal(new[] { 1, 2, 3, 4 }, cells.Select(c => c.taskId));
		Assert.Equal(Localization.Get("IDS_NAME_QUEST_1"), cells[0].title.text);
		Assert.Equal("<color=#46B949>0</color>/300", cells[0].ProgressNumber.text);
		Assert.True(cells[0].goToButton.activeSelf && !cells[0].receiveButton.activeSelf);
		Assert.Equal(new[] { "30", "60", "90", "120" }, new[] { day.box1.text, day.box2.text, day.box3.text, day.box4.text });
		Assert.Equal(0f, day.progressBarSlider.value);
		day.ShowProgress(6);
		Assert.EndsWith(">40</color>", day.currentProgress.text);
		Assert.Equal(0.4f, day.progressBarSlider.value, 3);
		Assert.True(day.award1Button.activeSelf && !day.award2Button.activeSelf);

		Send(ProtocolCommand.protobuf_BattleEnd, new C2SBattleEnd { rank = 1, taskParams = "6:1" });
		Assert.True(Harness.Until(() => P.gold > 0), "match gold");
		M.taskPanel.ClosOnClick();
		title.TaskOnClick();
		Assert.True(Harness.Until(() => Cells(day)[0].taskId == 3), "claimable first");
		Assert.True(Cells(day)[0].receiveButton.activeSelf);
		Assert.DoesNotContain(Harness.Errors, e => e.Contains("TaskInfo") || e.Contains("DayToDayPanel"));
	}

	// J40 J41: claiming the finished task moves it last, adds its activity to the bar and shows its three rewards (odd
	// panel); then the first chest (30) is claimed and shows gold and exp (even panel), the second (60) is refused;
	// pressing a chest shows its rewards until released.
	[Fact]
	public void ClaimTaskRewardThenActivityChest()
	{
		UITitle title = Login();
		Send(ProtocolCommand.protobuf_BattleEnd, new C2SBattleEnd { rank = 2, taskParams = "6:1" });
		Assert.True(Harness.Until(() => P.gold > 0), "match gold");
		title.TaskOnClick();
		DayToDayPanel day = Object.FindObjectOfType<DayToDayPanel>();
		Assert.True(Harness.Until(() => Cells(day).Length == 4 && Cells(day)[0].taskId == 3), "claimable");
		EngineRunner.Step(1f / 30f); // the cells' Start, before a tap can reach them
		int gold = P.gold; // with the match's reward
		Cells(day)[0].OnClickReceive();
		OddPanel odd = null;
		Assert.True(Harness.Until(() => (odd = day.awardPanel.GetComponentInChildren<OddPanel>()) != null), "odd panel");
		Assert.Equal(0.4f, day.progressBarSlider.value, 3);
		Assert.Equal(3, Cells(day)[3].taskId);
		Assert.True(Harness.Until(() => P.gold == gold + 100), "task gold");

		day.OnClickAward2(2);
		Assert.True(day.award2Button.activeSelf && !Box.loadingObj.activeSelf);
		day.OnClickAward1(1);
		Assert.False(day.award1Button.activeSelf);
		EvenPanel even = null;
		Assert.True(Harness.Until(() => (even = day.awardPanel.GetComponentInChildren<EvenPanel>()) != null), "even panel");
		Assert.Equal(new[] { "50", "100" }, new[] { even.ad2Text.text, even.ad3Text.text });
		Assert.False(odd.gameObject.activeSelf);
		Assert.True(Harness.Until(() => P.gold == gold + 200), "chest gold");

		Active2Box chest = day.GetComponentInChildren<Active2Box>();
		chest.OnPointerDown(new PointerEventData());
		Assert.True(chest.award2Des.activeSelf);
		Assert.Equal(new[] { "200", "100" }, new[] { chest.award3Text.text, chest.award1Text.text });
		chest.OnPointerUp(new PointerEventData());
		Assert.False(chest.award2Des.activeSelf);
	}

	// J42: the rank screen opens and closes to the title; rank positions are fetched while the cache is empty (a new
	// role is unranked) and track a won match on the next fetch.
	[Fact]
	public void RankScreenAndPositions()
	{
		UITitle title = Login();
		Assert.True(Harness.Until(() => P.currentRankList.Count == 4), "rank positions");
		Assert.Equal(new[] { 0, 0, 0, 0 }, P.currentRankList);
		Send(ProtocolCommand.protobuf_BattleEnd, new C2SBattleEnd { rank = 1, killNum = 3 });
		title.RankOnClick();
		Assert.True(M.rankPanel.isActiveAndEnabled && !title.isActiveAndEnabled);
		P.currentRankList.Clear();
		M.rankPanel.ClickCloseButton();
		Assert.True(Harness.Until(() => P.currentRankList.Count == 4 && P.currentRankList[0] > 0), "tracked");
		Assert.True(P.currentRankList[1] > 0 && P.currentRankList[2] > 0);
	}

	// J80: LogEventOnce sends an event once per event name and uid.
	[Fact]
	public void LogEventOnceSendsOncePerUid()
	{
		Assert.True(Harness.BootToLogin(_server), "boot");
		Umeng.Analytics.Sent.Clear();
		foreach (int uid in new[] { 7, 7, 8 })
		{
			PlayerData.Instance.uid = uid;
			AnalyticsWrapper.Instance.LogEventOnce("Pay");
		}
		Assert.Equal(2, Umeng.Analytics.Sent.FindAll(e => e.Key == "Pay").Count);
		Assert.Equal("Pay_7", PlayerPrefs.GetString("Pay_7"));
	}
}
