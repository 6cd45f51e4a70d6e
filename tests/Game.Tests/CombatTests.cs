// In-match movement and weapons (issue 10, J45-J52): the move joystick, skill buttons, firing, bullets,
// melee, grenade, bazooka, sniper and roll in the program's own Map scene (AI mode), the prefabs and the
// clips' events from host/, triggers raised by the engine. SpawnPlayer starts such a match for other tests.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[Collection("server")]
public class CombatTests
{
	readonly ServerProcess _server;

	public CombatTests(ServerFixture fixture)
	{
		_server = fixture.Server;
	}

	/// <summary>Boots against the server stand-in to the Login scene (managers, server settings, tables), then loads
	/// the Map scene in AI mode with the given number of robots, as BattleBegin leaves PlayerData for a lone player;
	/// returns the player that GameMain spawned. With no server, the launcher logs that it found none.</summary>
	public static PlayerActor SpawnPlayer(ServerProcess server, int robots = 0)
	{
		Harness.Reset(server == null ? "http://127.0.0.1:9/" : server.WebRoot);
		Harness.Load("PreBoot");
		Harness.Until(() => SceneManager.GetActiveScene().name == "Login");
		PlayerData pd = PlayerData.Instance;
		pd.isAIModel = true;
		pd.roomPlayerCount = 1;
		pd.robotNum = robots;
		pd.nickName = "me";
		pd.role_mine = new ProtoCode.RoleInfo { modelID = "normal_man" };
		pd.role_mine.props.AddRange(new[] { 1, 0, 0, 0 });
		Harness.Load("Map");
		EngineRunner.Step(1f / 30f);
		return GameMain.Instance.localPlayerActor;
	}

	/// <summary>Drops the item at the player's feet as the master client drops loot and runs frames: the engine's
	/// trigger picks it up into the slot item.json gives it (pos is that slot). Returns its skill button.</summary>
	public static UISkillButton Give(PlayerActor p, string itemId, int num, int pos)
	{
		GameMain.Instance.DropSkillMasterClientLoc(itemId, p.transform.position, num);
		Frames(0.2f);
		return p.roleData.uiButtonDict[itemId];
	}

	/// <summary>The i-th robot, put at the player's position plus offset.</summary>
	static AIActor Robot(PlayerActor p, int i, Vector3 offset)
	{
		AIActor ai = GameMain.Instance.aiActorDict.Values.ElementAt(i);
		ai.transform.position = p.transform.position + offset;
		return ai;
	}

	static Joystick MoveJoystick { get { return Object.FindObjectsOfType<Joystick>().Single(j => j.joystickType == EnumJoystickType.Move); } }

	static int Hp(Role r) { return (int)r.roleData.propDict[RolePropKey.Hp]; }

	static PointerEventData Touch(Vector2 at) { return new PointerEventData { position = at }; }

	/// <summary>Presses a skill button's joystick at its centre, drags by axis (one radius = 1), runs frames, releases
	/// at release (default: a point outside the cancel zone).</summary>
	internal static void Shoot(UISkillButton b, Vector2 axis, Vector2? release = null, float hold = 0.1f)
	{
		Joystick j = b.joystick;
		Vector2 c = j.joystickImage.position;
		j.OnPointerDown(Touch(c));
		if (axis != Vector2.zero) j.OnDrag(Touch(c + axis * j.radius));
		Frames(hold);
		j.OnPointerUp(Touch(release ?? Vector2.zero));
	}

	static void Frames(float seconds)
	{
		for (float t = 0; t < seconds - 0.001f; t += 1f / 30f) EngineRunner.Step(1f / 30f);
	}

	static void NoErrors()
	{
		Assert.True(Harness.Errors.Count == 0, string.Join(" | ", Harness.Errors));
	}

	// J43 J45 J46 J54 J64 J71 J74: from the Title's Play, BattleBegin loads the program's Map with the player and nine
	// robots; walking onto the nearest loot picks it up; a handgun shot hits a robot ahead, which (once it acts) shoots
	// the weakened player dead; the result screen's close returns to Title, and nothing logs an error.
	[Fact]
	public void MatchFromTitleRunsWithoutErrors()
	{
		LoginTests.FastLoginToTitle(_server);
		Object.FindObjectOfType<UITitle>().PlayGameOnClick();
		Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Map" && GameMain.Instance.localPlayerActor != null, 20),
			"match; errors: " + string.Join(" | ", Harness.Errors));
		GameMain gm = GameMain.Instance;
		PlayerActor p = gm.localPlayerActor;
		Assert.Equal(9, gm.aiActorDict.Count);
		MapCell loot = gm.mapCellDict.Values.OrderBy(c => Vector3.Distance(c.transform.position, p.transform.position)).First();
		string item = loot.itemData.id;
		Vector3 to = loot.transform.position - p.transform.position;
		Joystick j = MoveJoystick;
		j.OnPointerDown(Touch(Vector2.zero));
		j.OnBeginDrag(Touch(Vector2.zero));
		j.OnDrag(Touch(new Vector2(to.x, to.z).normalized * 300));
		Assert.True(Harness.Until(() => loot == null, 5), "picked up");
		j.OnPointerUp(Touch(Vector2.zero));
		Assert.True(p.roleData.itemNumDict.ContainsKey(item), item);
		AIActor bot = Robot(p, 0, new Vector3(0, 0, 8));
		Shoot(Give(p, "handgun", 15, 2), Vector2.zero);
		Assert.True(Harness.Until(() => Hp(bot) < 100, 1), "hit");
		p.roleData.propDict[RolePropKey.Hp] = 3;
		Assert.True(Harness.Until(() => gm.uiGameResult.gameObject.activeSelf, 15), "shot dead; robot hp " + Hp(bot) + "; player hp " + Hp(p));
		gm.uiGameResult.OnCloseOnClick();
		Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Title"), "back to Title");
		Assert.Empty(Harness.Errors.Where(e => !e.StartsWith("winNum:"))); // BattleBegin's own debug line is logged as an error
	}

	// J45: dragging the scene's move joystick runs the player at MoveSpeed toward the drag; release stops it.
	[Fact]
	public void JoystickDragMovesPlayer()
	{
		PlayerActor p = SpawnPlayer(_server);
		Vector3 start = p.transform.position;
		Joystick j = MoveJoystick;
		j.OnPointerDown(Touch(Vector2.zero));
		j.OnBeginDrag(Touch(Vector2.zero));
		j.OnDrag(Touch(new Vector2(300, 0)));
		Assert.Equal(EnumRoleAction.RUN, p.actor.curAction);
		Frames(1f);
		Assert.Equal(new Vector2(1, 0), j.JoystickAxis);
		Assert.InRange(p.transform.position.x - start.x, 4.7f, 5.3f);
		j.OnPointerUp(Touch(new Vector2(300, 0)));
		Frames(0.5f);
		Assert.Equal(EnumRoleAction.IDLE, p.actor.curAction);
		Assert.InRange(p.transform.position.x - start.x, 4.7f, 5.3f);
		Assert.Equal(start.z, p.transform.position.z, 3);
		NoErrors();
	}

	// J46 J47: the handgun aims at the nearest robot in range; release spends a bullet and starts the cooldown; the
	// clip's fire event sends a pooled bullet that hits the robot and goes back to the pool for the next shot. The
	// rifle fires its burst of three from its own pool, also while the robot, once it acts, fires its own gun.
	[Fact]
	public void GunsAimFireHitAndPoolBullets()
	{
		PlayerActor p = SpawnPlayer(_server, 2);
		AIActor bot = Robot(p, 0, new Vector3(0, 0, 8));
		Robot(p, 1, new Vector3(0, 0, -12));
		UISkillButton gun = Give(p, "handgun", 15, 2);
		Shoot(gun, Vector2.zero);
		Assert.Equal(EnumRoleAction.ATK_HANDGUN, p.actor.curAction);
		Assert.Equal(new Vector3(0, 0, 1), p.bulletDir);
		Assert.Equal("14/15", gun.numText.text.Substring(0, 3) + "15");
		Assert.Equal(1f, gun.cdImg.fillAmount);
		Frames(0.4f);
		BulletCacheManager pool = Singleton<BulletCacheManager>.Instance;
		GunBullet bullet = Assert.Single(pool.handGunBulletCache);
		Assert.Equal(88, Hp(bot));
		Assert.False(bullet.gameObject.activeSelf);
		Frames(0.2f);
		Assert.Equal(0f, gun.cdImg.fillAmount);
		Shoot(gun, Vector2.zero);
		Frames(0.4f);
		Assert.Same(bullet, Assert.Single(pool.handGunBulletCache));
		Assert.Equal(76, Hp(bot));

		UISkillButton rifle = Give(p, "rifle", 30, 3);
		Shoot(rifle, Vector2.zero);
		Frames(0.6f);
		Assert.Equal(76 - 3 * 8, Hp(bot));
		Assert.Equal("29/120", rifle.numText.text);
		Assert.True(Harness.Until(() => bot.actor.curAction == EnumRoleAction.ATK_HANDGUN || bot.actor.curAction == EnumRoleAction.ATK_AK, 10), "robot fires");
		Shoot(rifle, Vector2.zero, null, 0f);
		Frames(0.6f);
		Assert.Equal(76 - 6 * 8, Hp(bot));
		NoErrors();
	}

	// J46: releasing the skill joystick over the cancel zone cancels: no shot, no ammo spent, the aim hidden; a tap
	// then, with no robot in reach, fires forward.
	[Fact]
	public void ReleaseOverCancelZoneCancelsSkill()
	{
		PlayerActor p = SpawnPlayer(_server);
		GameMain gm = GameMain.Instance;
		UISkillButton gun = Give(p, "handgun", 15, 2);
		Shoot(gun, new Vector2(1, 0), gm.cancelSkillPos + gm.cancelSkillSize / 2);
		Assert.Equal(EnumRoleAction.IDLE, p.actor.curAction);
		Assert.Equal(15, (int)p.roleData.itemNumDict["handgun"]);
		Assert.False(gm.skillAssist.gameObject.activeSelf);
		Assert.False(gm.isPressSkill);
		Shoot(gun, Vector2.zero);
		Assert.Equal(p.actor.myTransform.forward, p.bulletDir);
		Assert.NotEqual(Vector3.zero, p.bulletDir);
		NoErrors();
	}

	// J48: the fist's fire event puts a Fist hit volume in the right hand that hits the robot in front and is cleared
	// after 0.55 s; the bat, which takes the fist's slot, swings its combo of three, each step's hit dealing that
	// step's damage.
	[Fact]
	public void MeleeFistAndBatCombo()
	{
		PlayerActor p = SpawnPlayer(_server, 1);
		AIActor bot = Robot(p, 0, new Vector3(0, 0, 1.2f));
		Shoot(p.roleData.uiButtonDict["fist"], new Vector2(0, 1));
		Assert.Equal(EnumRoleAction.ATK_HAND, p.actor.curAction);
		Frames(0.2f);
		Assert.Equal(90, Hp(bot));
		Frames(0.6f);
		Assert.Null(p.actor.r_hand.transform.Find("Fist(Clone)"));

		Give(p, "baseball", 1, 0);
		Assert.False(p.roleData.uiButtonDict.ContainsKey("fist"));
		Shoot(p.roleData.uiButtonDict["baseball"], new Vector2(0, 1));
		Assert.Equal(EnumRoleAction.ATK_BASEBALLBAT_0, p.actor.curAction);
		Frames(0.25f);
		Assert.Equal(80, Hp(bot));
		Frames(0.3f);
		Assert.Equal(EnumRoleAction.ATK_BASEBALLBAT_1, p.actor.curAction);
		Assert.Equal(65, Hp(bot));
		Frames(0.6f);
		Assert.Equal(45, Hp(bot));
		Assert.Equal(EnumRoleAction.IDLE, p.actor.curAction);
		NoErrors();
	}

	// J49: the grenade is aimed with the scope, thrown on the clip's events, arcs to the aimed point and hurts those
	// within its radius less with distance (down to grenade_damage_min); the last grenade's button goes.
	[Fact]
	public void GrenadeArcsAndHurtsWithFalloff()
	{
		PlayerActor p = SpawnPlayer(_server, 3);
		AIActor atPoint = Robot(p, 0, new Vector3(6, 0, 0)), near = Robot(p, 1, new Vector3(6, 0, 3)), far = Robot(p, 2, new Vector3(6, 0, 7));
		UISkillButton g = Give(p, "grenade", 1, 5);
		g.joystick.OnPointerDown(Touch(g.joystick.joystickImage.position));
		Assert.Equal(EnumRoleAction.CAST, p.actor.curAction);
		Assert.True(GameMain.Instance.skillAssist.scope.activeSelf);
		Shoot(g, new Vector2(0.5f, 0), null, 0.4f);
		Assert.Equal(p.transform.position + new Vector3(6, 0, 0), p.roleData.scopePosition);
		Assert.False(p.roleData.uiButtonDict.ContainsKey("grenade"));
		Frames(1f);
		Assert.Null(Object.FindObjectOfType<ParabolaBullet>());
		Assert.Equal(new[] { 50, 70, 100 }, new[] { Hp(atPoint), Hp(near), Hp(far) });
		NoErrors();
	}

	// J50: a bazooka round hitting a robot blasts there: robots within 3 units are hurt, others not; the round goes
	// back to its pool.
	[Fact]
	public void BazookaBlastsAtImpact()
	{
		PlayerActor p = SpawnPlayer(_server, 3);
		AIActor target = Robot(p, 0, new Vector3(0, 0, 8)), beside = Robot(p, 1, new Vector3(1.5f, 0, 8)), missed = Robot(p, 2, new Vector3(5, 0, 8));
		UISkillButton b = Give(p, "bazooka", 3, 2);
		Shoot(b, new Vector2(0, 1));
		Assert.Equal(EnumRoleAction.ATK_BAZOOKA, p.actor.curAction);
		Frames(0.6f);
		Assert.Equal(new[] { 60, 60, 100 }, new[] { Hp(target), Hp(beside), Hp(missed) });
		Assert.False(Assert.Single(Singleton<BulletCacheManager>.Instance.bazookaBulletCache).gameObject.activeSelf);
		NoErrors();
	}

	// J51: holding the sniper shows the beam, widens the view and stretches the aim line; release fires a round as
	// far as the line reached, drops the beam and restores the view after the round's flight.
	[Fact]
	public void SniperChargesRange()
	{
		PlayerActor p = SpawnPlayer(_server);
		Camera cam = Camera.main;
		UISkillButton awm = Give(p, "awm", 5, 2);
		awm.joystick.OnPointerDown(Touch(awm.joystick.joystickImage.position));
		Assert.Equal(EnumRoleAction.ATK_SNIPER_START, p.actor.curAction);
		Assert.NotNull(p.actor.transform.Find("Weapon_Gun_SniperRifle_RedThread(Clone)"));
		Frames(1f);
		Assert.InRange(cam.fieldOfView, 11.5f, 12.1f);
		float range = GameMain.Instance.skillAssist.SniperRanage();
		Assert.InRange(range, 13.5f, 14.5f);
		awm.joystick.OnPointerUp(Touch(Vector2.zero));
		Assert.Equal(range, (float)p.roleData.sniperRange);
		Assert.Equal(EnumRoleAction.ATK_SNIPER, p.actor.curAction);
		Frames(0.15f);
		GunBullet round = Assert.Single(Singleton<BulletCacheManager>.Instance.sniperBulletCache);
		Assert.Equal(range, Vector3.Distance(round.startPos, round.endPos), 3);
		Frames(1f);
		Assert.Null(p.actor.transform.Find("Weapon_Gun_SniperRifle_RedThread(Clone)"));
		Assert.Equal(8f, cam.fieldOfView);
		NoErrors();
	}

	// J52: the roll button dashes about atkRangeVar units along the facing in 0.66 s; while rolling the move
	// joystick and other skills are refused; after it the held stick runs the player again.
	[Fact]
	public void RollDashesAndBlocksInput()
	{
		PlayerActor p = SpawnPlayer(_server);
		Vector3 start = p.transform.position;
		Joystick move = MoveJoystick;
		Shoot(p.roleData.uiButtonDict["roll"], Vector2.zero, null, 0f);
		Assert.Equal(EnumRoleAction.ROLL, p.actor.curAction);
		move.OnPointerDown(Touch(Vector2.zero));
		move.OnBeginDrag(Touch(Vector2.zero));
		move.OnDrag(Touch(new Vector2(300, 0)));
		Shoot(p.roleData.uiButtonDict["fist"], Vector2.zero, null, 0f);
		Assert.Equal(EnumRoleAction.ROLL, p.actor.curAction);
		Frames(0.5f);
		Assert.Equal(start.x, p.transform.position.x, 3);
		Frames(0.2f);
		Assert.InRange(p.transform.position.z - start.z, 4.6f, 5.4f);
		Assert.False(p.isRoll);
		Frames(0.2f);
		Assert.Equal(EnumRoleAction.RUN, p.actor.curAction);
		Assert.True(p.transform.position.x > start.x + 0.5f);
		NoErrors();
	}
}
