// In-match items, map features and robots (issue 10, J53-J69 but J63/J65/J66): damage and death, loot,
// medkit, grass, roofs, walls, river, poison ring, small map, robots, kill feed, camera and ping, each
// started as the engine would start it (triggers, frames, animation events, button handlers) in the
// minimal AI-mode match that CombatTests.SpawnPlayer builds.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests
{
	PlayerActor p;
	GameMain gm;
	RoleData rd => p.roleData;

	/// <summary>The match plus what these jobs load or find: the map-item prefab, the armour button, the robot
	/// model, the death-box model, the kill-feed label and a filled result screen.</summary>
	void Spawn()
	{
		p = CombatTests.SpawnPlayer();
		gm = GameMain.Instance;
		var extra = new Dictionary<string, GameObject>
		{
			{ "Prefabs/Icon/Goods", EngineRunner.CreatePrefab("Goods", typeof(MapCell), typeof(BoxCollider)) },
			{ "Prefabs/UISkillButtonArmor", ButtonPrefab("UISkillButtonArmor") },
			{ "Prefabs/Role/AIRole", CombatTests.RolePrefab("AIRole", typeof(AIActor)) },
		};
		AIActor bot = extra["Prefabs/Role/AIRole"].GetComponent<AIActor>();
		bot.agentObj = bot.agent.gameObject;
		var hook = EngineRunner.ResourceHook;
		EngineRunner.ResourceHook = (path, type) => extra.TryGetValue(path, out GameObject go) ? go : hook(path, type);
		GameObject box = EngineRunner.CreatePrefab("Die_box");
		new GameObject("Die_Box_idle").transform.SetParent(box.transform, false);
		new GameObject("Die_Box_open").transform.SetParent(box.transform, false);
		EngineRunner.CreateObject("MapItemCache", typeof(MapItemCacheManager)).GetComponent<MapItemCacheManager>().dieBoxPrefab = box;
		gm.killInfoPrefab = EngineRunner.CreatePrefab("KillInfo", typeof(Text));
		EngineRunner.FillInspectorFields(gm.uiGameResult);
		EngineRunner.CreateObject("MessageBox", typeof(UIMessageBox));
		PlayerData.Instance.role_mine.headIcon = "head_1";
		PlayerData.Instance.role_mine.headFrame = "touxiangkuang_lv0";
		EngineRunner.FillInspectorFields(gm.smallMap);
		EngineRunner.Step(0.1f);
	}

	static GameObject ButtonPrefab(string name)
	{
		GameObject go = EngineRunner.CreatePrefab(name, typeof(UISkillButton));
		EngineRunner.FillInspectorFields(go.GetComponent<UISkillButton>().joystick);
		return go;
	}

	/// <summary>Drops an item on the map as the master client does, waits out its collider delay.</summary>
	MapCell Drop(string item, int num, Vector3 pos = default(Vector3))
	{
		gm.DropSkillMasterClientLoc(item, pos, num);
		MapCell cell = gm.mapCellDict.Values.Last();
		Run(0.2f);
		return cell;
	}

	void Enter(Component target, Component who, bool enter = true)
	{
		EngineRunner.SendTrigger(target.gameObject, who.GetComponent<Collider>(), enter);
	}

	static void Run(float seconds, float dt = 1f / 30f)
	{
		for (float t = 0; t < seconds; t += dt) EngineRunner.Step(dt);
	}

	/// <summary>One robot spawned the way AI mode spawns them.</summary>
	AIActor Robot()
	{
		PlayerData.Instance.aiNameList.Add("bot");
		gm.InitAIActorData();
		AIActor ai = gm.aiActorDict.Values.Single();
		EngineRunner.Step(0.1f);
		return ai;
	}

	Bullet Shot(Role sender, int skillID)
	{
		Bullet b = EngineRunner.CreateObject("bullet", typeof(GunBullet), typeof(BoxCollider)).GetComponent<Bullet>();
		b.sender = sender;
		b.skillID = sender.roleData.skillID = skillID;
		return b;
	}

	int Hp(Role r) => (int)r.roleData.propDict[RolePropKey.Hp];

	/// <summary>No errors but the result screen's report to the game server, which these matches have not joined.</summary>
	void NoErrors() => Assert.Empty(Harness.Errors.Where(e => !e.StartsWith("OnConnet")));

	// J53: an armoured player hit by his own robot's handgun bullet loses half the damage to armour; a
	// lethal hit kills him: death box with the armour, result screen, avatar destroyed.
	[Fact]
	public void BulletHitWearsArmourThenKills()
	{
		Spawn();
		AIActor ai = Robot();
		Enter(Drop("armor_1", 100), p);
		Assert.Equal("armor_1", rd.weaponIconStateDict[6]);
		Bullet b = Shot(ai, 2000);
		Enter(p, b);
		Assert.Equal(94, Hp(p));
		Assert.Equal(94, (int)rd.Durability);
		Assert.False(b.gameObject.activeSelf);
		rd.propDict[RolePropKey.Hp] = 3;
		Enter(p, Shot(ai, 2000));
		EngineRunner.Step(0.1f);
		Assert.True(rd.isDead);
		Assert.True(p == null);
		Assert.Contains(gm.mapCellDict.Values, c => c.itemData.id == "die_box" && c.subItemJson.Contains("armor_1"));
		Assert.True(gm.isShowResult && gm.uiGameResult.gameObject.activeSelf);
		NoErrors();
	}

	// J53: damage from skill_info atk, the combo step, grenade falloff from the blast centre, and armour
	// that breaks when the hit is more than it can absorb (its button cleared).
	[Theory]
	[InlineData(2000, 0, 0, 0f, 88, 0)]
	[InlineData(1002, 2, 0, 0f, 80, 0)]
	[InlineData(6000, 0, 0, 3f, 70, 0)]
	[InlineData(2000, 0, 4, 0f, 90, 0)]
	[InlineData(2000, 0, 50, 0f, 94, 44)]
	public void DamageRules(int skill, int combo, int armour, float distance, int hp, int durability)
	{
		Spawn();
		AIActor ai = Robot();
		if (armour > 0) Enter(Drop("armor_1", armour), p);
		if (skill == 6000)
		{
			ai.roleData.scopePosition = p.transform.position + new Vector3(distance, 0, 0);
			ai.GrenadeHurtLogic(skill);
		}
		else
		{
			Bullet b = Shot(ai, skill);
			b.comboCount = combo;
			Enter(p, b);
		}
		Assert.Equal(hp, Hp(p));
		Assert.Equal(durability, (int)rd.Durability);
		if (armour > 0) Assert.Equal(durability == 0, rd.weaponIconStateDict[6] == "");
		NoErrors();
	}

	// J54: walking over loot fills the slots from item.json pos, stacks held ammo, and with both gun slots
	// full offers a replace that swaps the button and drops the old gun; leaving hides the offer.
	[Fact]
	public void PickUpStackAndReplaceWeapons()
	{
		Spawn();
		Enter(Drop("handgun", 15), p);
		Enter(Drop("rifle", 30), p);
		Enter(Drop("handgun", 15), p);
		Assert.Equal("handgun", rd.weaponIconStateDict[2]);
		Assert.Equal("rifle", rd.weaponIconStateDict[3]);
		Assert.Equal(30, (int)rd.itemNumDict["handgun"]);
		Assert.Empty(gm.mapCellDict);
		MapCell bazooka = Drop("bazooka", 3);
		Enter(bazooka, p);
		UISkillButton hand = rd.uiButtonDict["handgun"];
		Assert.True(hand.btnReplace.activeSelf && rd.uiButtonDict["rifle"].btnReplace.activeSelf);
		Enter(bazooka, p, false);
		Assert.False(hand.btnReplace.activeSelf);
		Enter(bazooka, p);
		hand.OnClickRepalce();
		Assert.Equal("bazooka", rd.weaponIconStateDict[2]);
		Assert.Same(hand, rd.uiButtonDict["bazooka"]);
		Assert.False(rd.itemNumDict.ContainsKey("handgun"));
		Assert.Equal(30, gm.mapCellDict.Values.Single(c => c.itemData.id == "handgun").num);
		NoErrors();
	}

	// J54: a melee weapon takes the fist's slot at once, and the fist is not dropped.
	[Fact]
	public void BaseballReplacesFist()
	{
		Spawn();
		UISkillButton fist = rd.uiButtonDict["fist"];
		Enter(Drop("baseball", 1), p);
		Assert.Equal("baseball", rd.weaponIconStateDict[0]);
		Assert.Same(fist, rd.uiButtonDict["baseball"]);
		Assert.False(rd.itemNumDict.ContainsKey("fist"));
		Assert.Empty(gm.mapCellDict);
		NoErrors();
	}

	// J55: a death box opens after the 2 s load bar and spills each item around it; leaving the box early
	// interrupts the bar and the box stays.
	[Fact]
	public void DeathBoxLoadsAndSpills()
	{
		Spawn();
		var items = new Dictionary<string, EvroLio.RuntimeDataProtection.EncryptInt> { { "fist", 1 }, { "handgun", 2 }, { "armor_1", 1 } };
		gm.DropBoxMasterClient(new Vector3(5, 0, 5), items, 40);
		MapCell box = gm.mapCellDict.Values.Single();
		Run(0.2f);
		Enter(box, p);
		Run(1f);
		Enter(box, p, false);
		Run(2f);
		Assert.False(gm.cureInfo.isRunning);
		Assert.True(box != null);
		Enter(box, p);
		Run(3f);
		Assert.True(box == null);
		Assert.Equal(new[] { "armor_1", "handgun", "handgun" }, gm.mapCellDict.Values.Select(c => c.itemData.id).OrderBy(s => s));
		Assert.Equal(40, gm.mapCellDict.Values.Single(c => c.itemData.id == "armor_1").num);
		NoErrors();
	}

	// J56: the medkit button heals var3 after var2 seconds and uses one; refused while rolling; dragging the
	// move joystick during the channel interrupts it.
	[Fact]
	public void MedkitHealsUnlessInterrupted()
	{
		Spawn();
		Enter(Drop("potion_hp_1", 2), p);
		UISkillButton btn = rd.uiButtonDict["potion_hp_1"];
		rd.propDict[RolePropKey.Hp] = 50;
		p.actor.SetAction(EnumRoleAction.ROLL);
		btn.OnClickSKill();
		Assert.False(gm.cureInfo.isRunning);
		p.actor.SetAction(EnumRoleAction.IDLE);
		btn.OnClickSKill();
		Assert.Equal(EnumRoleAction.CURE, p.actor.curAction);
		Run(3.2f);
		Assert.Equal(80, Hp(p));
		Assert.Equal(1, (int)rd.itemNumDict["potion_hp_1"]);
		btn.OnClickSKill();
		Run(1f);
		Joystick move = EngineRunner.CreateObject("move", typeof(Joystick)).GetComponent<Joystick>();
		move.joystickType = EnumJoystickType.Move;
		move.OnDrag(new UnityEngine.EventSystems.PointerEventData());
		Run(3f);
		Assert.Equal(80, Hp(p));
		Assert.Equal(1, (int)rd.itemNumDict["potion_hp_1"]);
		Assert.False(gm.cureInfo.isRunning);
		NoErrors();
	}

	// J57: in a bush the player turns translucent with the bush; a robot in another bush turns invisible,
	// one in the player's bush translucent; leaving restores them.
	[Fact]
	public void GrassHidesAndReveals()
	{
		Spawn();
		AIActor ai = Robot();
		Grass a = EngineRunner.CreateObject("grassA", typeof(Grass)).GetComponent<Grass>(), b = EngineRunner.CreateObject("grassB", typeof(Grass)).GetComponent<Grass>();
		a.id = 1;
		b.id = 2;
		Shader Body(Role r) => r.actor.body.GetComponent<SkinnedMeshRenderer>().materials[0].shader;
		Enter(a, p);
		Assert.Equal(1, p.GrassID);
		Assert.Same(gm.translucentShader, Body(p));
		Enter(b, ai);
		Assert.Same(gm.invisibleShader, Body(ai));
		Assert.False(ai.shadow.activeSelf);
		Enter(b, ai, false);
		Enter(a, ai);
		Assert.Same(gm.translucentShader, Body(ai));
		Enter(a, p, false);
		Assert.Equal(-1, p.GrassID);
		Assert.Same(gm.invisibleShader, Body(ai));
		Assert.NotSame(gm.translucentShader, Body(p));
		NoErrors();
	}

	// J58: a roof hides while the player is inside and stays hidden while he is in a brother house.
	[Fact]
	public void RoofHidesInsideHouses()
	{
		Spawn();
		House a = EngineRunner.CreateObject("houseA", typeof(House)).GetComponent<House>(), b = EngineRunner.CreateObject("houseB", typeof(House)).GetComponent<House>();
		a.id = 1; a.brotherIDList.Add(2);
		b.id = 2; b.brotherIDList.Add(1);
		Enter(a, p);
		Assert.False(a.roof.activeSelf);
		Enter(b, p);
		Enter(a, p, false);
		Assert.False(a.roof.activeSelf);
		Enter(b, p, false);
		Assert.True(b.roof.activeSelf);
		Assert.Empty(p.houseIDList);
	}

	// J59: a solid wall stops a bullet at once and an arrow after 1 s; an air wall lets bullets through.
	[Theory]
	[InlineData(false, 2000, 0f, false)]
	[InlineData(false, 3004, 0.5f, true)]
	[InlineData(false, 3004, 1.2f, false)]
	[InlineData(true, 2000, 0f, true)]
	public void WallStopsBullets(bool air, int skill, float after, bool flying)
	{
		Spawn();
		Wall w = EngineRunner.CreateObject("wall", typeof(Wall)).GetComponent<Wall>();
		w.isAir = air;
		Bullet b = Shot(p, skill);
		Enter(w, b);
		Run(after);
		Assert.Equal(flying, b.gameObject.activeSelf);
	}

	// J60: the river slows the player to moveSpeed_water and shows the wave; leaving restores full speed.
	[Fact]
	public void RiverSlowsPlayer()
	{
		Spawn();
		River r = EngineRunner.CreateObject("river", typeof(River)).GetComponent<River>();
		Enter(r, p);
		Assert.Equal(0.6f, (float)rd.MoveSpeedPercent, 2);
		Assert.True(p.wave.activeSelf);
		Enter(r, p, false);
		Assert.Equal(1f, (float)rd.MoveSpeedPercent);
		Assert.False(p.wave.activeSelf);
		NoErrors();
	}

	// J61, J62: the ring holds 60 s with a countdown, shrinks to ring 2 over 30 s (small map following), and
	// hurts a player outside by hurtValue per hurtTime until the poison kills him.
	[Fact]
	public void PoisonRingShrinksAndHurts()
	{
		Spawn();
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
		Assert.Equal(p.transform.position.x - 200, gm.smallMap.player.transform.localPosition.x);
		p.transform.position = new Vector3(600, 15, 600);
		rd.propDict[RolePropKey.Hp] = 100;
		Run(3f);
		Assert.True(gm.poisonEffect.activeSelf);
		Assert.InRange(Hp(p), 100 - 4 * 3, 100 - 4 * 2);
		rd.propDict[RolePropKey.Hp] = 4;
		Run(1.5f);
		Assert.True(p == null && gm.isShowResult);
		NoErrors();
	}

	// J64, J57: after its idle time a robot heads for the safe zone, finds the player in view range, takes its
	// gun (the longest usable weapon), aims, and fires when the clip raises the fire event; a player hidden in
	// a bush is not shot at but approached.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RobotFindsAndShootsPlayer(bool hidden)
	{
		Spawn();
		AIActor ai = Robot();
		p.transform.position = ai.transform.position + new Vector3(8, 0, 0);
		if (hidden) Enter(EngineRunner.CreateObject("grass", typeof(Grass)).GetComponent<Grass>(), p);
		string gun = ai.weaponDataDict.Keys.Single(k => k == "handgun" || k == "rifle");
		if (hidden)
		{
			Assert.True(Harness.Until(() => Vector3.Distance(ai.transform.position, p.transform.position) < 2f, 15));
			Assert.Equal(0, ai.roleData.skillID);
			return;
		}
		Assert.True(Harness.Until(() => ai.action == EnumAIAction.Attack, 15));
		Assert.Equal(ai.weaponDataDict[gun].skillInfo.id, ai.roleData.skillID);
		ai.actor.EventOpenFire();
		Assert.False(ai.weaponDataDict[gun].IsCanShoot());
		NoErrors();
	}

	// J67, J64: the player kills the robot: its loot box drops, the feed shows the kill a second later, the
	// counters read 1 alive and 1 kill, and the last robot down wins the match.
	[Fact]
	public void KillFeedCountersAndRobotLoot()
	{
		Spawn();
		AIActor ai = Robot();
		Assert.Equal("2", gm.aliveNumText.text);
		ai.roleData.propDict[RolePropKey.Hp] = 5;
		Enter(ai, Shot(p, 2000));
		Run(1.1f);
		Assert.Equal("1", gm.aliveNumText.text);
		Assert.Equal("1", gm.killNumText.text);
		Text feed = gm.killTipsRoot.GetComponentsInChildren<Text>().Single();
		Assert.Contains("bot", feed.text);
		Assert.Contains(gm.mapCellDict.Values, c => c.itemData.id == "die_box" && c.subItemJson.Contains("potion_hp_1"));
		Assert.True(gm.isShowResult);
		NoErrors();
	}

	// J68: the camera follows the player at its offset and stands still while a grenade hit shakes it.
	[Fact]
	public void CameraFollowsAndShakes()
	{
		Spawn();
		Transform cam = Camera.main.transform;
		Vector3 offset = new Vector3(0, 85, -70.55f);
		Assert.Equal(p.transform.position + offset, cam.position);
		AIActor ai = Robot();
		ai.roleData.scopePosition = p.transform.position;
		ai.GrenadeHurtLogic(6000);
		Assert.True(gm.isCameraShake, "a");
		p.transform.position += new Vector3(10, 0, 0);
		Run(0.2f);
		Assert.True(gm.isCameraShake, "b");
		Run(3f);
		Assert.False(gm.isCameraShake, "c");
		Assert.True(Vector3.Distance(p.transform.position + offset, cam.position) < 0.5f, cam.position + " " + p.transform.position);
		NoErrors();
	}

	// J69: each second the HUD shows the ping; AI mode shows 10 ms in green.
	[Fact]
	public void PingShownInAiMode()
	{
		Spawn();
		Run(1.1f);
		Assert.Equal("10ms", gm.pingLabelText.text);
		Assert.Equal(Color.green, gm.pingLabelText.color);
	}
}
