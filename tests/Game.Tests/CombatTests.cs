// In-match movement and weapons (issue 10, J45-J52): the joystick, skill buttons, firing, bullets,
// melee, grenade, bazooka, sniper and roll, driven as the engine and the HUD would drive them in the
// Map scene, with the tables from the data files. SpawnPlayer builds a minimal match for other tests.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

public class CombatTests
{
	/// <summary>A minimal Map scene in AI mode (no room, no robots, no loot slots): the game's managers, a main
	/// camera, the player model and HUD prefabs served by ResourceHook; then GameMain.Start spawns the local
	/// player as the game does. Returns that player; GameMain.Instance holds the match.</summary>
	public static PlayerActor SpawnPlayer()
	{
		Harness.Reset();
		PlayerData pd = PlayerData.Instance;
		pd.isAIModel = true;
		pd.robotNum = 0;
		pd.nickName = "me";
		pd.role_mine = new ProtoCode.RoleInfo { modelID = "normal_man" };
		pd.role_mine.props.AddRange(new[] { 1, 0, 0, 0 });
		var prefabs = new Dictionary<string, GameObject>
		{
			{ "Prefabs/Role/PlayerRole", RolePrefab("PlayerRole", typeof(PlayerActor)) },
			{ "Prefabs/UISkillButton", SkillButtonPrefab() },
			{ "Prefabs/Bullet/Fist", EngineRunner.CreatePrefab("Fist", typeof(Fist), typeof(BoxCollider)) },
			{ "Prefabs/Bullet/BaseballBullet", EngineRunner.CreatePrefab("BaseballBullet", typeof(Bullet), typeof(BoxCollider)) },
			{ "Prefabs/Bullet/ParabolaBullet", EngineRunner.CreatePrefab("ParabolaBullet", typeof(ParabolaBullet)) },
		};
		foreach (string b in new[] { "HandGunBullet", "AkBullet", "SniperBullet", "BazookaBullet" })
			prefabs["Prefabs/Bullet/" + b] = EngineRunner.CreatePrefab(b, typeof(GunBullet), typeof(BoxCollider));
		EngineRunner.ResourceHook = (path, type) => prefabs.TryGetValue(path, out GameObject go) ? go : null;

		EngineRunner.CreateObject("DataManager", typeof(DataManager), typeof(GameLogicManager), typeof(MessageCenter), typeof(PhotonManager),
			typeof(TimerManager), typeof(AnalyticsWrapper)).GetComponent<AnalyticsWrapper>().enabled = false;
		Singleton<DataManager>.Instance.LoadAll();
		Scene(new[] { typeof(Camera), typeof(CameraFollow), typeof(CameraShakeEffect), typeof(CameraStretch) },
			new[] { typeof(PoisonRingManager) }, new[] { typeof(GameMain) }, new[] { typeof(SkillManager) }, new[] { typeof(SkillCacheManager) },
			new[] { typeof(BulletCacheManager) }, new[] { typeof(UIGameResult) }, new[] { typeof(SoundManager) });
		GameMain gm = GameMain.Instance;
		Singleton<SkillManager>.Instance.effectInfrared = EngineRunner.CreatePrefab("Weapon_Gun_SniperRifle_RedThread", typeof(Infrared));
		EngineRunner.Step(1f / 30f);
		return gm.localPlayerActor;
	}

	/// <summary>Root objects as a scene holds them (see EngineRunner.CreateScene), with the placeholders of the game's own
	/// components filled one level deeper, as the scene's child objects are; the placeholder player is dropped (GameMain
	/// spawns the real one), the spawn point gets a PlayerBirthInfo and the HUD its eight skill slots.</summary>
	public static GameObject[] Scene(params Type[][] objects)
	{
		GameObject[] gos = objects.Select(ts => { var go = new GameObject(ts[0].Name); go.SetActive(false); foreach (Type t in ts) go.AddComponent(t); return go; }).ToArray();
		foreach (GameObject go in gos.Where(go => go.GetComponent<CameraFollow>() != null))
		{
			go.tag = "MainCamera";
			go.GetComponent<Camera>().fieldOfView = 8f;
			go.GetComponent<CameraStretch>().mainCamera = go.GetComponent<Camera>(); // the scene links it; engine-type fields get placeholders
		}
		List<Component> scene = gos.SelectMany(go => go.GetComponents<Behaviour>()).Cast<Component>().ToList();
		foreach (Component c in scene) EngineRunner.FillInspectorFields(c, 3, scene);
		foreach (MonoBehaviour c in gos.SelectMany(go => go.GetComponentsInChildren<MonoBehaviour>(true)).Except(scene).ToList())
			if (c.GetType().Assembly == typeof(GameMain).Assembly) EngineRunner.FillInspectorFields(c);
		GameMain gm = gos.Select(go => go.GetComponent<GameMain>()).FirstOrDefault(c => c != null);
		if (gm != null)
		{
			Object.DestroyImmediate(gm.localPlayerActor.gameObject);
			gm.localPlayerActor = null;
			var birth = new GameObject("birth").AddComponent<PlayerBirthInfo>();
			EngineRunner.FillInspectorFields(birth);
			birth.transform.SetParent(gm.playerPosRoot.transform, false);
			for (int i = 0; i < 8; i++) gm.uiSkillInfo.iconList.Add(new GameObject("icon" + i));
		}
		foreach (GameObject go in gos) go.SetActive(true);
		return gos;
	}

	/// <summary>A character prefab as the models have it: the role component, a CharacterController, a PhotonView,
	/// the animated Actor child with hands, muzzle and a skinned body, and the name/HP bar.</summary>
	public static GameObject RolePrefab(string name, Type role)
	{
		GameObject go = EngineRunner.CreatePrefab(name, role, typeof(CharacterController), typeof(PhotonView));
		Role r = go.GetComponent<Role>();
		EngineRunner.FillInspectorFields(r.actor);
		r.actor.body.AddComponent<SkinnedMeshRenderer>();
		EngineRunner.FillInspectorFields(r.roleInfo);
		r.ac = go.GetComponent<CharacterController>();
		return go;
	}

	static GameObject SkillButtonPrefab()
	{
		GameObject go = EngineRunner.CreatePrefab("UISkillButton", typeof(UISkillButton));
		Joystick j = go.GetComponent<UISkillButton>().joystick;
		EngineRunner.FillInspectorFields(j);
		j.joystickType = EnumJoystickType.Skill;
		return go;
	}

	/// <summary>Puts an item in the player's slot with its skill button, as InitNormalSkill does for the fist.</summary>
	public static UISkillButton Give(PlayerActor p, string itemId, int num, int pos)
	{
		GameMain gm = GameMain.Instance;
		GameObject prefab = Resources.Load("Prefabs/UISkillButton") as GameObject;
		UISkillButton b = NGUITools.AddChild(gm.uiSkillInfo.skillLayer, prefab).GetComponent<UISkillButton>();
		b.InitSkillInfo(itemId, gm.uiSkillInfo.iconList[pos].transform.localPosition, Singleton<DataManager>.Instance.itemDataList.itemDict[itemId].stack, pos);
		p.roleData.itemNumDict[itemId] = num;
		b.RefreshNum(num);
		p.roleData.uiButtonDict[itemId] = b;
		p.SetActorWeaponModel(itemId);
		p.roleData.weaponIconStateDict[pos] = itemId;
		return b;
	}

	/// <summary>Another player's character at pos (as the remote clone holds it: role data, no local input), in
	/// GameMain's player table.</summary>
	public static PlayerActor Remote(Vector3 pos, int id)
	{
		GameObject prefab = RolePrefab("Remote", typeof(PlayerActor));
		prefab.SetActive(false);
		PlayerActor r = Object.Instantiate(prefab).GetComponent<PlayerActor>();
		r.roleData = new RoleData();
		r.roleData.initData(RoleSex.MALE);
		r.roleData.id = id;
		r.transform.position = pos;
		r.myTransform = r.transform;
		GameMain.Instance.serverPlayerActorDict[id] = r;
		return r;
	}

	static int Hp(Role r) { return (int)r.roleData.propDict[RolePropKey.Hp]; }

	static PointerEventData Touch(Vector2 at) { return new PointerEventData { position = at }; }

	/// <summary>Presses a skill button's joystick at its centre, drags by axis (one radius = 1), runs frames, releases
	/// at release (default: a point outside the cancel zone).</summary>
	static void Shoot(UISkillButton b, Vector2 axis, Vector2? release = null, float hold = 0.1f)
	{
		Joystick j = b.joystick;
		Vector2 c = j.joystickImage.position;
		j.OnPointerDown(Touch(c));
		Vector2 to = c + axis * j.radius;
		if (axis != Vector2.zero) j.OnDrag(Touch(to));
		Frames(hold);
		j.OnPointerUp(Touch(release ?? GameMain.Instance.cancelSkillPos - new Vector2(100, 100)));
	}

	static void Frames(float seconds)
	{
		for (float t = 0; t < seconds - 0.001f; t += 1f / 30f) EngineRunner.Step(1f / 30f);
	}

	static void NoErrors()
	{
		Assert.True(Harness.Errors.Count == 0, string.Join(" | ", Harness.Errors));
	}

	// J45: dragging the move joystick runs the player at MoveSpeed toward the drag; release stops it.
	[Fact]
	public void JoystickDragMovesPlayer()
	{
		PlayerActor p = SpawnPlayer();
		Joystick j = EngineRunner.CreateObject("MoveJoystick", typeof(Joystick)).GetComponent<Joystick>();
		j.joystickOBJ.AddComponent<RectTransform>();
		j.OnPointerDown(Touch(new Vector2(0, 0)));
		j.OnBeginDrag(Touch(new Vector2(0, 0)));
		j.OnDrag(Touch(new Vector2(300, 0)));
		Assert.Equal(EnumRoleAction.RUN, p.actor.curAction);
		Frames(1f);
		Assert.Equal(new Vector2(1, 0), j.JoystickAxis);
		Assert.InRange(p.transform.position.x, 4.7f, 5.3f);
		Assert.Equal(0f, p.transform.position.z, 3);
		j.OnPointerUp(Touch(new Vector2(300, 0)));
		Frames(0.5f);
		Assert.Equal(EnumRoleAction.IDLE, p.actor.curAction);
		Assert.InRange(p.transform.position.x, 4.7f, 5.3f);
		NoErrors();
	}

	// J46 J47: the handgun aims at the nearest enemy in range; release fires at it, spends a bullet and starts the
	// cooldown that refuses the next press; the clip's fire event sends a pooled bullet to the weapon's range, where
	// it returns to the pool for the next shot. The rifle fires its burst of three from its own pool.
	[Fact]
	public void GunsAimFireAndPoolBullets()
	{
		PlayerActor p = SpawnPlayer();
		Remote(new Vector3(0, 0, -10), 2);
		Remote(new Vector3(0, 0, 6), 3);
		Remote(new Vector3(20, 0, 0), 4);
		UISkillButton gun = Give(p, "handgun", 15, 2);
		Shoot(gun, Vector2.zero);
		Assert.Equal(EnumRoleAction.ATK_HANDGUN, p.actor.curAction);
		Assert.Equal(new Vector3(0, 0, 1), p.bulletDir);
		Assert.Equal("14/60", gun.numText.text);
		Assert.Equal(1f, gun.cdImg.fillAmount);
		p.actor.EventOpenFire();
		BulletCacheManager pool = Singleton<BulletCacheManager>.Instance;
		GunBullet bullet = Assert.Single(pool.handGunBulletCache);
		Assert.True(bullet.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 0.5f, 15), bullet.endPos);
		Assert.Equal(p, bullet.sender);
		Shoot(gun, Vector2.zero);
		Assert.Equal(14, (int)p.roleData.itemNumDict["handgun"]);
		Frames(0.4f);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 0.5f, 15), bullet.transform.position);
		Assert.Equal(0f, gun.cdImg.fillAmount);
		Shoot(gun, new Vector2(1, 0));
		Assert.Equal(13, (int)p.roleData.itemNumDict["handgun"]);
		p.actor.EventOpenFire();
		Assert.Same(bullet, Assert.Single(pool.handGunBulletCache));
		Assert.Equal(new Vector3(15, 0.5f, 0), bullet.endPos);

		Frames(0.5f);
		UISkillButton rifle = Give(p, "rifle", 30, 3);
		Shoot(rifle, new Vector2(-1, 0));
		p.actor.EventOpenFire();
		Frames(0.25f);
		Assert.Equal(3, pool.akGunBulletCache.Count(b => b.gameObject.activeSelf && b.endPos == new Vector3(-18, 0.5f, 0)));
		Assert.Equal("29/120", rifle.numText.text);
		NoErrors();
	}

	// J46: releasing the skill joystick over the cancel zone cancels: no shot, no ammo spent, the aim hidden.
	[Fact]
	public void ReleaseOverCancelZoneCancelsSkill()
	{
		PlayerActor p = SpawnPlayer();
		GameMain gm = GameMain.Instance;
		UISkillButton gun = Give(p, "handgun", 15, 2);
		Shoot(gun, new Vector2(1, 0), gm.cancelSkillPos + gm.cancelSkillSize / 2);
		Assert.Equal(EnumRoleAction.IDLE, p.actor.curAction);
		Assert.Equal(15, (int)p.roleData.itemNumDict["handgun"]);
		Assert.False(gm.skillAssist.gameObject.activeSelf);
		Assert.False(gm.isPressSkill);
		NoErrors();
	}

	// J48: the fist's fire event puts a Fist hit volume in the right hand, cleared after 0.55 s; the bat's combo
	// events carry the combo step to its hit volumes, and the hit deals that step's damage.
	[Fact]
	public void MeleeFistAndBatCombo()
	{
		PlayerActor p = SpawnPlayer();
		Shoot(p.roleData.uiButtonDict["fist"], new Vector2(0, 1));
		Assert.Equal(EnumRoleAction.ATK_HAND, p.actor.curAction);
		p.actor.EventOpenFire();
		Fist fist = p.actor.r_hand.GetComponentInChildren<Fist>();
		Assert.Equal(1000, fist.skillID);
		Assert.Equal(p, fist.sender);
		Frames(0.6f);
		Assert.True(fist == null);

		PlayerActor foe = Remote(new Vector3(0, 0, 1), 2);
		Give(p, "baseball", 1, 0);
		Shoot(p.roleData.uiButtonDict["baseball"], new Vector2(0, 1));
		Assert.Equal(EnumRoleAction.ATK_BASEBALLBAT_0, p.actor.curAction);
		var hits = new List<int>();
		for (int part = 0; part < 3; part++)
		{
			if (part > 0) p.actor.EventMultAttack(1);
			p.actor.EventOpenFire();
			Bullet hit = p.actor.weaponDict["baseball"].GetComponentsInChildren<Bullet>().Last();
			foe.HurtLogic(p.roleData, hit.skillID, 0f, false, hit.comboCount);
			hits.Add(100 - Hp(foe) - hits.Sum());
		}
		Assert.Equal(new[] { 10, 15, 20 }, hits);
		NoErrors();
	}

	// J49: the grenade is aimed with the scope, thrown on the clip's events, arcs to the aimed point and hurts those
	// within its radius less with distance (down to grenade_damage_min); the last grenade's button goes.
	[Fact]
	public void GrenadeArcsAndHurtsWithFalloff()
	{
		PlayerActor p = SpawnPlayer();
		PlayerActor atPoint = Remote(new Vector3(6, 0, 0), 2), near = Remote(new Vector3(6, 0, 3), 3), far = Remote(new Vector3(6, 0, 7), 4);
		UISkillButton g = Give(p, "grenade", 1, 5);
		g.joystick.OnPointerDown(Touch(g.joystick.joystickImage.position));
		Assert.Equal(EnumRoleAction.CAST, p.actor.curAction);
		Assert.True(GameMain.Instance.skillAssist.scope.activeSelf);
		Shoot(g, new Vector2(0.5f, 0));
		Assert.Equal(new Vector3(6, 0, 0), p.roleData.scopePosition);
		Assert.False(p.roleData.uiButtonDict.ContainsKey("grenade"));
		p.actor.EventCast();
		p.actor.EventOpenFire();
		Frames(0.8f);
		Assert.Null(Object.FindObjectOfType<ParabolaBullet>());
		Assert.Equal(new[] { 50, 70, 100 }, new[] { Hp(atPoint), Hp(near), Hp(far) });
		NoErrors();
	}

	// J50: a bazooka round hitting a wall blasts there: players within 3 units are hurt, others not; the round
	// goes back to its pool.
	[Fact]
	public void BazookaBlastsAtImpact()
	{
		PlayerActor p = SpawnPlayer();
		UISkillButton b = Give(p, "bazooka", 3, 2);
		Shoot(b, new Vector2(1, 0));
		Assert.Equal(EnumRoleAction.ATK_BAZOOKA, p.actor.curAction);
		p.actor.EventOpenFire();
		PlayerActor hit = Remote(new Vector3(5, 0, 2), 2), missed = Remote(new Vector3(5, 0, 4), 3);
		GunBullet round = Assert.Single(Singleton<BulletCacheManager>.Instance.bazookaBulletCache);
		Frames(0.1f);
		round.transform.position = new Vector3(5, 0.5f, 0);
		EngineRunner.SendTrigger(EngineRunner.CreateObject("Wall", typeof(Wall)), round.GetComponent<Collider>(), true);
		Assert.Equal(60, Hp(hit));
		Assert.Equal(100, Hp(missed));
		Assert.False(round.gameObject.activeSelf);
		NoErrors();
	}

	// J51: holding the sniper shows the beam, widens the view and stretches the aim line; release fires a round as
	// far as the line reached, drops the beam and restores the view after the round's flight.
	[Fact]
	public void SniperChargesRange()
	{
		PlayerActor p = SpawnPlayer();
		Camera cam = Camera.main;
		UISkillButton awm = Give(p, "awm", 5, 2);
		awm.joystick.OnPointerDown(Touch(awm.joystick.joystickImage.position));
		Assert.Equal(EnumRoleAction.ATK_SNIPER_START, p.actor.curAction);
		Assert.NotNull(p.actor.transform.Find("Weapon_Gun_SniperRifle_RedThread(Clone)"));
		Frames(1f);
		Assert.InRange(cam.fieldOfView, 11.5f, 12.1f);
		float range = GameMain.Instance.skillAssist.SniperRanage();
		Assert.InRange(range, 13.5f, 14.5f);
		awm.joystick.OnPointerUp(Touch(GameMain.Instance.cancelSkillPos - new Vector2(100, 100)));
		Assert.Equal(range, (float)p.roleData.sniperRange);
		Assert.Equal(EnumRoleAction.ATK_SNIPER, p.actor.curAction);
		p.actor.EventOpenFire();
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
		PlayerActor p = SpawnPlayer();
		Joystick move = EngineRunner.CreateObject("MoveJoystick", typeof(Joystick)).GetComponent<Joystick>();
		move.joystickOBJ.AddComponent<RectTransform>();
		Shoot(p.roleData.uiButtonDict["roll"], Vector2.zero, null, 0f);
		Assert.Equal(EnumRoleAction.ROLL, p.actor.curAction);
		move.OnPointerDown(Touch(Vector2.zero));
		move.OnBeginDrag(Touch(Vector2.zero));
		move.OnDrag(Touch(new Vector2(300, 0)));
		Shoot(p.roleData.uiButtonDict["fist"], Vector2.zero, null, 0f);
		Assert.Equal(EnumRoleAction.ROLL, p.actor.curAction);
		Frames(0.5f);
		Assert.Equal(0f, p.transform.position.x, 3);
		Frames(0.2f);
		Assert.InRange(p.transform.position.z, 4.6f, 5.4f);
		Assert.False(p.isRoll);
		Frames(0.2f);
		Assert.Equal(EnumRoleAction.RUN, p.actor.curAction);
		Assert.True(p.transform.position.x > 0.5f);
		NoErrors();
	}

	// J46: a press fires only while the item holds its per-shot ammo (var3); items with var2 -1 (fist) spend none.
	[Theory]
	[InlineData("handgun", 0, false)]
	[InlineData("handgun", 1, true)]
	[InlineData("fist", 1, true)]
	public void ShotNeedsAmmo(string item, int ammo, bool fires)
	{
		PlayerActor p = SpawnPlayer();
		UISkillButton b = item == "fist" ? p.roleData.uiButtonDict[item] : Give(p, item, ammo, 2);
		p.roleData.itemNumDict[item] = ammo;
		Shoot(b, new Vector2(1, 0));
		Assert.Equal(fires, p.actor.curAction != EnumRoleAction.IDLE);
		Assert.Equal(item == "fist" || !fires, p.roleData.uiButtonDict.ContainsKey(item));
		NoErrors();
	}
}
