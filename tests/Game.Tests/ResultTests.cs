// Match end (issue 11, J71-J75): game over (the last robot down, the player's death), the result screens
// with the server's BattleEnd, rank and UpProps replies, back to Title or straight back into the queue,
// and the match's analytics events. A guest logged in on the server stand-in plays a minimal AI-mode
// match (the Map scene built from CombatTests' helpers, one robot).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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

	/// <summary>Fast login to Title, then the Map scene loaded as the game loads it after BattleBegin in AI mode
	/// with one robot; its objects (camera, managers, GameMain, the result screen with its rank-item prefab)
	/// come from CombatTests.Scene, the models and buttons from ResourceHook.</summary>
	void Match()
	{
		LoginTests.FastLoginToTitle(_server);
		Assert.True(Harness.Until(() => PlayerData.Instance.currentRankList.Count == 4), "title ranks");
		var prefabs = new Dictionary<string, GameObject>
		{
			{ "Prefabs/Role/PlayerRole", CombatTests.RolePrefab("PlayerRole", typeof(PlayerActor)) },
			{ "Prefabs/Role/AIRole", CombatTests.RolePrefab("AIRole", typeof(AIActor)) },
			{ "Prefabs/UISkillButton", EngineRunner.CreatePrefab("UISkillButton", typeof(UISkillButton)) },
		};
		EngineRunner.FillInspectorFields(prefabs["Prefabs/UISkillButton"].GetComponent<UISkillButton>().joystick);
		AIActor ai = prefabs["Prefabs/Role/AIRole"].GetComponent<AIActor>();
		ai.agentObj = ai.agent.gameObject;
		EngineRunner.ResourceHook = (path, type) => prefabs.TryGetValue(path, out GameObject go) ? go : null;
		EngineRunner.SceneLoadHook = name => { if (name == "Map") MapScene(); else Program.CreateScene(name); };
		PlayerData pd = PlayerData.Instance;
		pd.isAIModel = true;
		pd.robotNum = 1;
		pd.roomPos = 0;
		pd.startGameTime = Utils.GetTimeStamp(true);
		goldBefore = pd.gold;
		Umeng.Analytics.Sent.Clear();
		Harness.Load("Map");
		EngineRunner.Step(0.1f);
		gm = GameMain.Instance;
		me = gm.localPlayerActor;
		bot = gm.aiActorDict.Values.Single();
	}

	static void MapScene()
	{
		GameObject[] gos = CombatTests.Scene(new[] { typeof(Camera), typeof(CameraFollow), typeof(CameraShakeEffect), typeof(CameraStretch) },
			new[] { typeof(PoisonRingManager) }, new[] { typeof(GameMain) }, new[] { typeof(SkillManager) }, new[] { typeof(SkillCacheManager) },
			new[] { typeof(BulletCacheManager) }, new[] { typeof(MapItemCacheManager) }, new[] { typeof(UIGameResult) }, new[] { typeof(SoundManager) });
		Singleton<SkillManager>.Instance.effectInfrared = EngineRunner.CreatePrefab("Infrared", typeof(Infrared));
		GameObject box = EngineRunner.CreatePrefab("Die_box");
		new GameObject("Die_Box_idle").transform.SetParent(box.transform, false);
		new GameObject("Die_Box_open").transform.SetParent(box.transform, false);
		Object.FindObjectOfType<MapItemCacheManager>().dieBoxPrefab = box;
		GameMain gm = GameMain.Instance;
		gm.killInfoPrefab = EngineRunner.CreatePrefab("KillInfo", typeof(Text));
		UIGameResult ui = gm.uiGameResult;
		ui.gameResultInfo = new GameObject("RankInfo", typeof(RectTransform));
		ui.gameResultInfoItem = EngineRunner.CreatePrefab("RankInfoItem", typeof(GameResultRankInfoItem));
		EngineRunner.FillInspectorFields(ui.gameResultInfoItem.GetComponent<GameResultRankInfoItem>());
		ui.gameObject.SetActive(false);
	}

	/// <summary>A handgun bullet from shooter entering target's trigger.</summary>
	static void Shoot(Role shooter, Role target)
	{
		Bullet b = EngineRunner.CreateObject("bullet", typeof(GunBullet), typeof(BoxCollider)).GetComponent<Bullet>();
		b.sender = shooter;
		b.skillID = shooter.roleData.skillID = 2000;
		EngineRunner.SendTrigger(target.gameObject, b.GetComponent<Collider>(), true);
	}

	static Dictionary<string, string> Event(string name)
	{
		return Umeng.Analytics.Sent.Where(e => e.Key == name).Select(e => e.Value).SingleOrDefault();
	}

	void NoErrors()
	{
		Assert.Empty(Harness.Errors);
	}

	// J71 J72 J75: the player shoots the last robot (his 8th kill): won, rank 1 of 2; BattleEnd reports it,
	// the gold reply and the four new rank boards fill the screen, UpProps runs the exp bar across the
	// level-up, and the match's events are sent.
	[Fact]
	public void LastRobotDownWinsAndLevelsUp()
	{
		Match();
		gm.killInfoDict[me.roleData.id] = Enumerable.Repeat("earlier", 7).ToList();
		gm.UMSetCurUseWeaponData("handgun");
		bot.roleData.propDict[RolePropKey.Hp] = 5;
		Shoot(me, bot);
		UIGameResult ui = gm.uiGameResult;
		Assert.True(ui.gameObject.activeSelf);
		Assert.True(Harness.Until(() => ui.levelText.text == "Lv.2" && ui.expText.text == "0/200"), ui.levelText.text + " " + ui.expText.text);
		Assert.Equal(2, PlayerData.Instance.Level);
		Assert.Equal((PlayerData.Instance.gold - goldBefore).ToString(), ui.awardText.text);
		Assert.Equal(new[] { "8", "1", "/2" }, new[] { ui.killText.text, ui.curRankText.text, ui.playerNumText.text });
		Assert.True(ui.win.activeSelf);
		Assert.True(Harness.Until(() => ui.gameResultInfo.transform.childCount == 4));
		Assert.Equal(180f, ui.gameResultInfo.GetComponent<RectTransform>().sizeDelta.y);
		Assert.Equal("1", Event("handgun_use")["count"]);
		Assert.Equal("1", Event("handgun_hit")["count"]);
		Assert.Equal("", Event("win use weapon")["weapon1"]);
		Assert.Equal(PlayerData.Instance.startGameTime, Event("game_time")["s_time"]);
		NoErrors();
	}
}
