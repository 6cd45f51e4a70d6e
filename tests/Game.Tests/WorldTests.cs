// In-match items, map features and robots (issue 10, J53-J69 but J63/J65/J66): damage and death, loot,
// medkit, grass, roofs, walls, river, poison ring, small map, robots, kill feed, camera and ping, in the
// program's own Map scene (AI mode) that CombatTests.SpawnPlayer loads: its terrain, the robots the game
// spawns, the items the game drops, triggers and clip events raised by the engine.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[Collection("server")]
public class WorldTests
{
	readonly ServerProcess _server;
	PlayerActor p;
	GameMain gm;
	RoleData rd => p.roleData;

	/// <summary>The ring's first centre: the middle of the scene's terrain, clear of it and of the loot.</summary>
	static readonly Vector3 Centre = new Vector3(200, 15, 200);

	public WorldTests(ServerFixture fixture)
	{
		_server = fixture.Server;
	}

	/// <summary>The match with the given number of robots, the player moved to the centre.</summary>
	void Match(int robots = 0)
	{
		p = CombatTests.SpawnPlayer(_server, robots);
		gm = GameMain.Instance;
		p.transform.position = Centre;
		Run(0.1f);
	}

	/// <summary>The match as the Title's Play starts it for a logged-in player (the result screen reports to the game
	/// server): the player moved to the centre, the robots but the first far off, out of each other's view.</summary>
	void MatchFromTitle()
	{
		LoginTests.FastLoginToTitle(_server);
		Object.FindObjectOfType<UITitle>().PlayGameOnClick();
		Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Map" && GameMain.Instance.localPlayerActor != null, 20), "match");
		gm = GameMain.Instance;
		p = gm.localPlayerActor;
		p.transform.position = Centre;
		for (int i = 1; i < gm.aiActorDict.Count; i++) Bot(i, Centre + new Vector3(30 * i - 150, 0, -150));
		Run(0.1f);
	}

	/// <summary>The i-th robot the game spawned, put at pos.</summary>
	AIActor Bot(int i, Vector3 pos)
	{
		AIActor ai = gm.aiActorDict.Values.ElementAt(i);
		ai.transform.position = pos;
		return ai;
	}

	/// <summary>Taps a skill button's joystick (the weapon aims itself) and runs frames.</summary>
	static void Fire(UISkillButton b, float seconds)
	{
		CombatTests.Shoot(b, Vector2.zero);
		Run(seconds);
	}

	static void Run(float seconds)
	{
		for (float t = 0; t < seconds - 0.001f; t += 1f / 30f) EngineRunner.Step(1f / 30f);
	}

	static int Hp(Role r) => (int)r.roleData.propDict[RolePropKey.Hp];

	static Shader Body(Role r) => r.actor.body.GetComponent<SkinnedMeshRenderer>().materials[0].shader;

	/// <summary>No error logged but BattleBegin's own debug line (logged as an error).</summary>
	static void NoErrors() => Assert.Empty(Harness.Errors.Where(e => !e.StartsWith("winNum:")));

	// J53: the robot's bullets hit the armoured player: the armour takes half of each hit; a lethal hit kills
	// him: death box with the armour, result screen, avatar destroyed.
	[Fact]
	public void BulletHitWearsArmourThenKills()
	{
		MatchFromTitle();
		Bot(0, Centre + new Vector3(0, 0, 8));
		CombatTests.Give(p, "armor_1", 100, 6);
		Assert.True(Harness.Until(() => Hp(p) < 100, 15), "hit");
		Assert.Equal(100 - Hp(p), 100 - (int)rd.Durability);
		rd.propDict[RolePropKey.Hp] = 3;
		Assert.True(Harness.Until(() => p == null, 15), "killed");
		Assert.True(rd.isDead);
		Assert.Contains(gm.mapCellDict.Values, c => c.itemData.id == "die_box" && c.subItemJson.Contains("armor_1"));
		Assert.True(gm.isShowResult && gm.uiGameResult.gameObject.activeSelf);
		NoErrors();
	}

	// J54: walking over loot fills the slots from item.json pos and stacks held ammo; with both gun slots full
	// a bazooka offers a replace, hidden on leaving, that swaps the button and drops the old gun.
	[Fact]
	public void PickUpStackAndReplaceWeapons()
	{
		Match();
		int loot = gm.mapCellDict.Count;
		UISkillButton hand = CombatTests.Give(p, "handgun", 15, 2);
		UISkillButton rifle = CombatTests.Give(p, "rifle", 30, 3);
		CombatTests.Give(p, "handgun", 15, 2);
		Assert.Equal("handgun", rd.weaponIconStateDict[2]);
		Assert.Equal("rifle", rd.weaponIconStateDict[3]);
		Assert.Equal(30, (int)rd.itemNumDict["handgun"]);
		Assert.Equal(loot, gm.mapCellDict.Count);
		gm.DropSkillMasterClientLoc("bazooka", p.transform.position, 3);
		Run(0.2f);
		Assert.True(hand.btnReplace.activeSelf && rifle.btnReplace.activeSelf);
		p.transform.position = Centre + new Vector3(3, 0, 0);
		Run(0.1f);
		Assert.False(hand.btnReplace.activeSelf);
		p.transform.position = Centre;
		Run(0.1f);
		hand.OnClickRepalce();
		Assert.Equal("bazooka", rd.weaponIconStateDict[2]);
		Assert.Same(hand, rd.uiButtonDict["bazooka"]);
		Assert.False(rd.itemNumDict.ContainsKey("handgun"));
		Assert.Contains(gm.mapCellDict.Values, c => c.itemData.id == "handgun" && c.num == 30 && Vector3.Distance(c.transform.position, p.transform.position) < 1);
		NoErrors();
	}

	// J55: a death box opens after the 2 s load bar and spills each item around it (the one at its centre lands at
	// the player's feet); leaving the box early interrupts the bar and the box stays.
	[Fact]
	public void DeathBoxLoadsAndSpills()
	{
		Match();
		Vector3 at = Centre + new Vector3(4, 0, 0);
		gm.DropBoxMasterClient(at, new Dictionary<string, EvroLio.RuntimeDataProtection.EncryptInt> { { "fist", 1 }, { "handgun", 2 }, { "armor_1", 1 } }, 40);
		Run(0.2f);
		MapCell box = gm.mapCellDict.Values.Single(c => c.itemData.id == "die_box");
		p.transform.position = at;
		Run(1f);
		Assert.True(gm.cureInfo.isRunning);
		p.transform.position = Centre;
		Run(2f);
		Assert.False(gm.cureInfo.isRunning);
		Assert.True(box != null);
		p.transform.position = at;
		Run(3f);
		Assert.True(box == null);
		Assert.Equal(1, (int)rd.itemNumDict["handgun"]);
		var spilled = gm.mapCellDict.Values.Where(c => Vector3.Distance(c.transform.position, at) < 3).ToList();
		Assert.Equal(new[] { "armor_1", "handgun" }, spilled.Select(c => c.itemData.id).OrderBy(s => s));
		Assert.Equal(40, spilled.Single(c => c.itemData.id == "armor_1").num);
		NoErrors();
	}

	// J56: the medkit button heals var3 after var2 seconds and uses one; refused while rolling; dragging the
	// move joystick during the channel interrupts it.
	[Fact]
	public void MedkitHealsUnlessInterrupted()
	{
		Match();
		UISkillButton btn = CombatTests.Give(p, "potion_hp_1", 2, 7);
		rd.propDict[RolePropKey.Hp] = 50;
		Fire(rd.uiButtonDict["roll"], 0f);
		btn.OnClickSKill();
		Assert.False(gm.cureInfo.isRunning);
		Run(0.7f);
		btn.OnClickSKill();
		Assert.Equal(EnumRoleAction.CURE, p.actor.curAction);
		Run(3.2f);
		Assert.Equal(80, Hp(p));
		Assert.Equal(1, (int)rd.itemNumDict["potion_hp_1"]);
		btn.OnClickSKill();
		Run(1f);
		Joystick move = Object.FindObjectsOfType<Joystick>().Single(j => j.joystickType == EnumJoystickType.Move);
		move.OnPointerDown(new PointerEventData());
		move.OnBeginDrag(new PointerEventData());
		move.OnDrag(new PointerEventData { position = new Vector2(0, 300) });
		move.OnPointerUp(new PointerEventData());
		Run(3f);
		Assert.Equal(80, Hp(p));
		Assert.Equal(1, (int)rd.itemNumDict["potion_hp_1"]);
		Assert.False(gm.cureInfo.isRunning);
		NoErrors();
	}

	// J57, J64: in the scene's bush the player turns translucent; a robot in the other bush turns invisible, one in
	// the player's bush translucent, also when the player comes in after it; leaving restores them. A robot does not
	// shoot the hidden player but closes in.
	[Fact]
	public void GrassHidesAndReveals()
	{
		Match(1);
		Grass[] bush = Object.FindObjectsOfType<Grass>().OrderBy(g => g.id).ToArray();
		AIActor ai = Bot(0, bush[1].transform.position);
		p.transform.position = bush[0].transform.position;
		Run(0.1f);
		Assert.Equal(1, p.GrassID);
		Assert.Same(gm.translucentShader, Body(p));
		Assert.Same(gm.invisibleShader, Body(ai));
		Assert.False(ai.shadow.activeSelf);
		ai.transform.position = bush[0].transform.position + new Vector3(1, 0, 0);
		Run(0.1f);
		Assert.Same(gm.translucentShader, Body(ai));
		p.transform.position = Centre;
		Run(0.1f);
		Assert.Equal(-1, p.GrassID);
		Assert.Same(gm.invisibleShader, Body(ai));
		Assert.NotSame(gm.translucentShader, Body(p));

		p.transform.position = bush[0].transform.position;
		Run(0.1f);
		Assert.Same(gm.translucentShader, Body(ai));
		ai.transform.position = bush[0].transform.position + new Vector3(8, 0, 0);
		Assert.True(Harness.Until(() => Vector3.Distance(ai.transform.position, p.transform.position) < 4f, 15), "closes in");
		Assert.Equal(100, Hp(p));
		NoErrors();
	}

	// J58: a roof hides while the player is inside and stays hidden while he is in the brother house.
	[Fact]
	public void RoofHidesInsideHouses()
	{
		Match();
		House[] house = Object.FindObjectsOfType<House>().OrderBy(h => h.id).ToArray();
		p.transform.position = house[0].transform.position;
		Run(0.1f);
		Assert.False(house[0].roof.activeSelf);
		p.transform.position = (house[0].transform.position + house[1].transform.position) / 2;
		Run(0.1f);
		p.transform.position = house[1].transform.position;
		Run(0.1f);
		Assert.Equal(new[] { 2 }, p.houseIDList);
		Assert.False(house[0].roof.activeSelf || house[1].roof.activeSelf);
		p.transform.position = Centre;
		Run(0.1f);
		Assert.True(house[0].roof.activeSelf && house[1].roof.activeSelf);
		Assert.Empty(p.houseIDList);
		NoErrors();
	}

	// J59: the scene's wall stops a handgun bullet aimed at a robot behind it; its air wall lets it through.
	[Fact]
	public void WallStopsBullets()
	{
		Match(1);
		Wall[] wall = Object.FindObjectsOfType<Wall>().OrderBy(w => w.isAir).ToArray();
		UISkillButton gun = CombatTests.Give(p, "handgun", 15, 2);
		AIActor ai = Bot(0, wall[0].transform.position + new Vector3(0, 0, -5));
		p.transform.position = wall[0].transform.position + new Vector3(0, 0, 5);
		Fire(gun, 0.6f);
		Assert.Equal(14, (int)rd.itemNumDict["handgun"]);
		Assert.Equal(100, Hp(ai));
		ai.transform.position = wall[1].transform.position + new Vector3(0, 0, 5);
		p.transform.position = wall[1].transform.position + new Vector3(0, 0, -5);
		Run(0.1f);
		Fire(gun, 0.6f);
		Assert.Equal(88, Hp(ai));
		NoErrors();
	}

	// J60: the scene's river slows the player to moveSpeed_water and shows the wave; leaving restores full speed.
	[Fact]
	public void RiverSlowsPlayer()
	{
		Match();
		p.transform.position = Object.FindObjectOfType<River>().transform.position;
		Run(0.1f);
		Assert.Equal(0.6f, (float)rd.MoveSpeedPercent, 2);
		Assert.True(p.wave.activeSelf);
		p.transform.position = Centre;
		Run(0.1f);
		Assert.Equal(1f, (float)rd.MoveSpeedPercent);
		Assert.False(p.wave.activeSelf);
		NoErrors();
	}

	// J61, J62: the ring holds 60 s with a countdown, shrinks to ring 2 over 30 s (small map following), and
	// hurts a player outside by hurtValue per hurtTime, and a robot outside as well.
	[Fact]
	public void PoisonRingShrinksAndHurts()
	{
		Match(1);
		AIActor ai = Bot(0, Centre + new Vector3(0, 0, -100));
		PoisonRingManager ring = Singleton<PoisonRingManager>.Instance;
		Assert.Equal(300f, ring.CurScale);
		Run(10f);
		Assert.Contains("49", ring.shrinkText.text);
		Run(65f);
		Assert.InRange(ring.CurScale, 150f, 299f);
		Assert.InRange(gm.smallMap.bigRing.transform.localScale.x - ring.CurScale, 0f, 2f);
		Run(20f);
		Assert.Equal(150f, ring.CurScale);
		Assert.Equal(2, ring.bigRingInfoData.id);
		Assert.Equal(0f, gm.smallMap.player.transform.localPosition.x);
		p.transform.position = new Vector3(600, 15, 600);
		ai.transform.position = new Vector3(600, 15, -200);
		Run(3f);
		Assert.True(gm.poisonEffect.activeSelf);
		Assert.InRange(Hp(p), 100 - 4 * 3, 100 - 4 * 2);
		Assert.InRange(Hp(ai), 100 - 4 * 3, 100 - 4 * 2);
		NoErrors();
	}

	// J64: after their idle time two robots find each other in view range, take their guns and fire on the clips'
	// fire events: one of them is hit.
	[Fact]
	public void RobotsFight()
	{
		Match(2);
		AIActor a = Bot(0, Centre + new Vector3(40, 0, -40)), b = Bot(1, Centre + new Vector3(40, 0, -32));
		Assert.True(Harness.Until(() => a == null || b == null || Hp(a) < 100 || Hp(b) < 100, 15), "hit");
		Assert.Equal(100, Hp(p));
		NoErrors();
	}

	// J67, J64: the player shoots a robot dead: its loot box drops, the feed shows the kill a second later, the
	// counters read one fewer alive and 1 kill.
	[Fact]
	public void KillFeedCountersAndRobotLoot()
	{
		MatchFromTitle();
		AIActor ai = Bot(0, Centre + new Vector3(0, 0, 8));
		string name = ai.roleData.nickName;
		Assert.Equal("10", gm.aliveNumText.text);
		UISkillButton gun = CombatTests.Give(p, "handgun", 15, 2);
		ai.roleData.propDict[RolePropKey.Hp] = 5;
		Fire(gun, 1.2f);
		Assert.True(ai == null);
		Assert.Equal("9", gm.aliveNumText.text);
		Assert.Equal("1", gm.killNumText.text);
		Text feed = gm.killTipsRoot.GetComponentsInChildren<Text>().Single();
		Assert.Contains(name, feed.text);
		Assert.Contains(gm.mapCellDict.Values, c => c.itemData.id == "die_box");
		NoErrors();
	}

	// J68: the camera starts at the player's offset and eases after him when he moves.
	[Fact]
	public void CameraFollowsPlayer()
	{
		Match();
		Transform cam = Camera.main.transform;
		Vector3 offset = new Vector3(0, 85, -70.55f);
		Run(3f);
		Assert.True(Vector3.Distance(p.transform.position + offset, cam.position) < 0.1f);
		p.transform.position += new Vector3(10, 0, 0);
		Run(0.2f);
		Assert.InRange(cam.position.x, Centre.x + 1, Centre.x + 9);
		Run(3f);
		Assert.True(Vector3.Distance(p.transform.position + offset, cam.position) < 0.1f, cam.position + " " + p.transform.position);
		NoErrors();
	}

	// J69: each second the HUD shows the ping; AI mode shows 10 ms in green.
	[Fact]
	public void PingShownInAiMode()
	{
		Match();
		Run(1.1f);
		Assert.Equal("10ms", gm.pingLabelText.text);
		Assert.Equal(Color.green, gm.pingLabelText.color);
		NoErrors();
	}
}
