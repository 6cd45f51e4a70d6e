// Match end (issue 11, J71-J75): game over (the last robot down, the player's death), the result screens
// with the server's BattleEnd, rank and UpProps replies, back to Title or straight back into the queue,
// and the match's analytics events. A guest logged in on the server stand-in plays a minimal AI-mode
// match (one robot) in the program's own Map scene.
using System.Collections.Generic;
using System.Linq;
using ProtoCode;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[Collection("server")]
public class ResultTests
{
	readonly ServerProcess _server;
	GameMain gm;
	PlayerActor me;
	AIActor bot;
	int goldBefore;

	public ResultTests(ServerFixture fixture)
	{
		_server = fixture.Server;
	}

	/// <summary>Fast login to Title, then the program's Map scene loaded as the room loads it after BattleBegin in AI
	/// mode with one robot.</summary>
	void Match()
	{
		LoginTests.FastLoginToTitle(_server);
		// the Title's own replies (ranks, tasks) come in before the match starts
		Harness.Until(() => false, 0.5f);
		PlayerData pd = PlayerData.Instance;
		pd.isAIModel = true;
		pd.roomPlayerCount = 1;
		pd.robotNum = 1;
		pd.roomPos = 0;
		pd.startGameTime = Utils.GetTimeStamp(true);
		goldBefore = pd.gold;
		Umeng.Analytics.Sent.Clear();
		lock (Harness.Errors) Harness.Errors.Clear();
		Harness.Load("Map");
		EngineRunner.Step(0.1f);
		gm = GameMain.Instance;
		me = gm.localPlayerActor;
		bot = gm.aiActorDict.Values.Single();
	}

	static Dictionary<string, string> Event(string name)
	{
		return Umeng.Analytics.Sent.Where(e => e.Key == name).Select(e => e.Value).SingleOrDefault();
	}

	/// <summary>The player's 8th kill: the last robot (5 HP), 8 units ahead, is hit by his bazooka round.</summary>
	void Win()
	{
		gm.killInfoDict[me.roleData.id] = Enumerable.Repeat("earlier", 7).ToList();
		bot.roleData.propDict[RolePropKey.Hp] = 5;
		bot.transform.position = me.transform.position + new Vector3(0, 0, 8);
		CombatTests.Shoot(CombatTests.Give(me, "bazooka", 3, 2), Vector2.zero);
		Assert.True(Harness.Until(() => gm.uiGameResult.gameObject.activeSelf, 3), "won");
	}

	/// <summary>The robot, 6 units ahead, shoots the player (3 HP) dead once it starts acting.</summary>
	void Die()
	{
		me.roleData.propDict[RolePropKey.Hp] = 3;
		bot.transform.position = me.transform.position + new Vector3(0, 0, 6);
		Assert.True(Harness.Until(() => gm.uiGameResult.gameObject.activeSelf, 15), "shot dead");
	}

	void NoErrors()
	{
		Assert.True(Harness.Errors.Count == 0, string.Join(" | ", Harness.Errors));
	}

	// J71 J72 J75: the player shoots the last robot (his 8th kill): won, rank 1 of 2; BattleEnd reports it,
	// the gold reply and the four new rank boards fill the screen, UpProps runs the exp bar across the
	// level-up, and the match's events are sent.
	[Fact]
	public void LastRobotDownWinsAndLevelsUp()
	{
		Match();
		Win();
		UIGameResult ui = gm.uiGameResult;
		Assert.True(ui.gameObject.activeSelf);
		Assert.True(Harness.Until(() => ui.levelText.text == "Lv.2" && ui.expText.text == "0/200"), ui.levelText.text + " " + ui.expText.text);
		Assert.Equal(2, PlayerData.Instance.Level);
		Assert.Equal((PlayerData.Instance.gold - goldBefore).ToString(), ui.awardText.text);
		Assert.Equal(new[] { "8", "1", "/2" }, new[] { ui.killText.text, ui.curRankText.text, ui.playerNumText.text });
		Assert.True(ui.win.activeSelf);
		Assert.True(Harness.Until(() => ui.gameResultInfo.transform.childCount == 4));
		Assert.Equal(180f, ui.gameResultInfo.GetComponent<RectTransform>().sizeDelta.y);
		Assert.Equal("1", Event("bazooka_use")["count"]);
		Assert.Equal("1", Event("bazooka_hit")["count"]);
		Assert.Equal("bazooka", Event("win use weapon")["weapon1"]);
		Assert.Equal(PlayerData.Instance.startGameTime, Event("game_time")["s_time"]);
		NoErrors();
	}

	// J71 J72 J75: the robot shoots the player dead: lost, rank 2 of 2, killed by the robot; BattleEnd's exp
	// (20) stays within the level, so the bar only grows to 20/100; no rank board moved; the match's task
	// counters (a grenade kill, two potions) reach the server's daily tasks; dead_way is sent.
	[Fact]
	public void ShotDeadLosesWithoutLevelUp()
	{
		Match();
		PlayerData.Instance.grenadeKillNum = 1;
		PlayerData.Instance.potionUseNum = 2;
		List<int> cached = PlayerData.Instance.currentRankList;
		Die();
		UIGameResult ui = gm.uiGameResult;
		Assert.True(Harness.Until(() => ui.expText.text == "20/100"), ui.expText.text);
		Assert.Equal("Lv.1", ui.levelText.text);
		Assert.InRange(ui.expBar.fillAmount, 0.2f, 0.25f);
		Assert.Equal(new[] { "0", "2", "/2" }, new[] { ui.killText.text, ui.curRankText.text, ui.playerNumText.text });
		Assert.False(ui.win.activeSelf);
		Assert.Contains(bot.roleData.nickName, ui.loseText.text);
		Assert.Contains(Event("dead_way")["way"], bot.weaponDataDict.Values.Select(w => w.skillInfo.id.ToString()));
		Assert.Equal("True", Event("ai_model")["isAI"]);
		Assert.True(Harness.Until(() => PlayerData.Instance.currentRankList != cached), "rank reply");
		Assert.Equal(0, ui.gameResultInfo.transform.childCount);
		S2CTaskInfo tasks = null;
		Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_TaskInfo, d => tasks = SocketManager.ProtoBuf_Deserialize<S2CTaskInfo>(d));
		SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_TaskInfo, new C2STaskInfo { type = 1 });
		Assert.True(Harness.Until(() => tasks != null));
		Assert.Equal(new[] { 2, 1 }, new[] { 2, 3 }.Select(id => tasks.taskInfos.Single(t => t.id == id).curCount));
		NoErrors();
	}

	// J73: the NGUI result screen after a loss with one kill: the labels, the two rank boards that moved (the
	// kill boards) in the prefab for two, the exp label after UpProps; its close button goes back to Title. The
	// legacy result screen shows the loss with the killer's name.
	[Fact]
	public void NguiAndLegacyResultScreens()
	{
		Match();
		GameResult_NGUI ui = Resources.FindObjectsOfTypeAll<GameResult_NGUI>()[0];
		ui.gameObject.SetActive(true);
		EngineRunner.Step(0.1f);
		Assert.Equal("0/100", ui.playerExpLabel.text);
		ui.InitGameResult(false, 2, 1, 2, "bot");
		Assert.True(Harness.Until(() => ui.playerExpLabel.text == "30/100" && ui.rankInfo.transform.childCount == 1, 6), ui.playerExpLabel.text);
		Assert.Equal(new[] { "1", "2", "/2", "200" }, new[] { ui.killNumLabel.text, ui.rankNumLabel.text, ui.maxPlayerNumLabel.text, ui.rewardNumLabel.text });
		Assert.True(ui.lose.activeSelf && !ui.win.activeSelf);
		GameResultRankInfo info = ui.rankInfo.GetComponentInChildren<GameResultRankInfo>();
		List<int> now = PlayerData.Instance.currentRankList;
		Assert.Equal(new[] { now[1] + "", now[3] + "" }, info.rankInfoItemList.Select(i => i.curRankText.text).ToArray());
		GameResult legacy = Resources.FindObjectsOfTypeAll<GameResult>()[0];
		legacy.RefreshUI(2, 1, 200, "bot");
		Assert.Equal(new[] { "2", "1", "200", PlayerData.Instance.roomName }, new[] { legacy.rankNum.text, legacy.killNum.text, legacy.rewardLabel.text, legacy.name.text });
		Assert.True(legacy.lose.activeSelf && !legacy.win.activeSelf);
		NoErrors();
		ui.btnClose.SendMessage("OnClick");
		Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Title"));
	}

	// J74: Restart or Close on the result screen after a death: back to Title; Restart queues again
	// (EnterLobby, the lobby panel opens), Close does not.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BackToTitleOrRequeue(bool restart)
	{
		Match();
		Die();
		UIGameResult ui = gm.uiGameResult;
		Assert.True(Harness.Until(() => ui.awardText.text == "200")); // rank 2's gold in loot.json
		NoErrors();
		if (restart) ui.OnRestartClick(); else ui.OnCloseOnClick();
		UITitle title = null;
		Assert.True(Harness.Until(() => (title = Object.FindObjectOfType<UITitle>()) != null));
		Assert.Equal(restart, Harness.Until(() => !string.IsNullOrEmpty(title.uiLobby.needWaitTimeText.text), 2));
		Assert.False(Singleton<GameLogicManager>.Instance.isRestGame);
	}

	// J72: a board counts as moved when the new place is better than the cached one, or the first one; the
	// panel grows with the count (none moved: it keeps the scene's size) and the cache takes the new places (a win
	// ranks on all four boards).
	[Theory]
	[InlineData(new[] { 999, 999, 999, 1 }, 3, 140f)]
	[InlineData(new[] { 1, 1, 1, 1 }, 0, 100f)]
	public void RankBoardsThatMoved(int[] cached, int items, float height)
	{
		Match();
		List<int> list = PlayerData.Instance.currentRankList = cached.ToList();
		UIGameResult ui = gm.uiGameResult;
		Win();
		Assert.True(Harness.Until(() => PlayerData.Instance.currentRankList != list), "rank reply");
		Assert.True(PlayerData.Instance.currentRankList.All(r => r > 0));
		Assert.Equal(items, ui.gameResultInfo.transform.childCount);
		Assert.Equal(height, ui.gameResultInfo.GetComponent<RectTransform>().sizeDelta.y);
		NoErrors();
	}

	// J72: the claim-gold button waits out the ad cooldown from the last ad's time (PlayerPrefs): enabled at
	// once when it is over, else enabled when the per-second countdown ends.
	[Theory]
	[InlineData(0)]
	[InlineData(10)]
	public void ClaimGoldAfterAdCooldown(int left)
	{
		Match();
		PlayerPrefs.SetInt("showAdTimeStampGameReslut", int.Parse(Utils.GetTimeStamp(true)) - ServerManager.s_videoADtimeGameResult + left);
		Die();
		UIGameResult ui = gm.uiGameResult;
		Assert.Equal(left == 0, ui.btnGetGold.enabled);
		Assert.True(Harness.Until(() => ui.btnGetGold.enabled, left + 2));
		Assert.Equal(EldaTec.Localization.Get("IDS_DES_CLAIM_GOLD"), ui.goldText.text);
		NoErrors();
	}
}
