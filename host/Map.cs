/*
 * The start, continued: the Map scene's objects and links, the match's prefabs (roles, robots, skill buttons, loot, bullets) and the role's animation clips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The Map scene's links, children and start states: the main camera, the HUD, the seats, robot spots and
	/// loot spots around the ring's first centre (200, 200), the effects and muzzle flash pools, the result screen, the hit-log list and the terrain.</summary>
	static void LinkMap(GameObject[] roots)
	{
		Func<Type, GameObject[]> all = t => Array.FindAll(roots, go => go.GetComponent(t) != null);
		Camera camera = all(typeof(Camera))[0].GetComponent<Camera>();
		camera.gameObject.tag = "MainCamera";
		camera.fieldOfView = 8f;
		camera.GetComponent<CameraStretch>().mainCamera = camera;

		// the HUD; GameMain spawns the player itself
		GameMain gm = all(typeof(GameMain))[0].GetComponent<GameMain>();
		UnityEngine.Object.DestroyImmediate(gm.localPlayerActor.gameObject);
		gm.localPlayerActor = null;
		gm.killInfoPrefab.AddComponent<Text>();
		gm.killInfoPrefab.SetActive(false);
		gm.netReconnected.SetActive(false);
		gm.poisonEffect.SetActive(false);
		gm.cureInfo.gameObject.SetActive(false);
		gm.skillAssist.gameObject.SetActive(false);
		gm.skillAssist.transform.rotation = Quaternion.Euler(90, 0, 0); // lies on the ground: its local y is the map's z
		for (int i = 0; i < 8; i++) gm.uiSkillInfo.iconList.Add((GameObject)EngineRunner.Placeholder(typeof(GameObject), "icon" + i, gm.uiSkillInfo.skillNode));
		all(typeof(Joystick))[0].GetComponent<Joystick>().joystickOBJ.AddComponent<RectTransform>();

		// ten seats (the room's size), robot spots nearer the centre, a weapon spot and a weapon-or-supply spot by each seat
		Vector3 centre = new Vector3(200, 15, 200);
		for (int i = 0; i < 10; i++)
		{
			Vector3 dir = Quaternion.Euler(0, 36 * i, 0) * Vector3.forward;
			Spot(typeof(PlayerBirthInfo), gm.playerPosRoot, centre + dir * 40);
			Spot(typeof(PlayerBirthInfo), gm.aiPlayerPosRoot, centre + dir * 20);
			((ItemPosInfo)Spot(typeof(ItemPosInfo), gm.itemPosRoot, centre + dir * 36)).refreshID = (EnumRefreshID)1;
			Spot(typeof(ItemPosInfo), gm.itemPosRoot, centre + dir * 44);
		}

		all(typeof(SkillManager))[0].GetComponent<SkillManager>().effectInfrared = EngineRunner.CreatePrefab("Weapon_Gun_SniperRifle_RedThread", typeof(Infrared));
		SkillCacheManager muzzles = all(typeof(SkillCacheManager))[0].GetComponent<SkillCacheManager>(); // two hidden flashes per gun
		foreach (List<MuzzleEffect> pool in new[] { muzzles.handGunMuzzleCache, muzzles.akGunMuzzleCache, muzzles.shotGunMuzzleCache, muzzles.uziMuzzleCache, muzzles.sniperMuzzleCache, muzzles.bazookaMuzzleCache })
			for (int i = 0; i < 2; i++)
			{
				pool.Add((MuzzleEffect)Spot(typeof(MuzzleEffect), muzzles.gameObject, Vector3.zero));
				pool[i].time = 0.1f;
				pool[i].gameObject.SetActive(false);
			}
		GameObject box = EngineRunner.CreatePrefab("Die_box");
		EngineRunner.Placeholder(typeof(GameObject), "Die_Box_idle", box);
		((GameObject)EngineRunner.Placeholder(typeof(GameObject), "Die_Box_open", box)).SetActive(false);
		all(typeof(MapItemCacheManager))[0].GetComponent<MapItemCacheManager>().dieBoxPrefab = box;
		UIGameResult result = gm.uiGameResult;
		result.gameObject.SetActive(false);
		all(typeof(GameResult_NGUI))[0].SetActive(false); // the result screen's NGUI and legacy variants
		all(typeof(GameResult))[0].SetActive(false);
		result.gameResultInfo.AddComponent<RectTransform>();
		result.gameResultInfoItem = EngineRunner.CreatePrefab("GameResultRankInfo", typeof(GameResultRankInfoItem));
		LogInfo log = all(typeof(LogInfo))[0].GetComponent<LogInfo>(); // the debug hit-log list, hidden
		log.logItem = EngineRunner.CreatePrefab("LogItem", typeof(LogItem));
		log.gameObject.SetActive(false);

		// the terrain: two bushes, two brother houses, a wall and an air wall, a river
		GameObject[] bush = all(typeof(Grass)), house = all(typeof(House)), wall = all(typeof(Wall));
		for (int i = 0; i < 2; i++)
		{
			bush[i].GetComponent<Grass>().id = house[i].GetComponent<House>().id = i + 1;
			house[i].GetComponent<House>().brotherIDList.Add(2 - i);
			Place(bush[i], centre + new Vector3(24 * i - 12, 0, 8), new Vector3(6, 4, 6), true);
			Place(house[i], centre + new Vector3(10 * i - 5, 0, -12), new Vector3(10, 6, 10), true);
			Place(wall[i], centre + new Vector3(0, 0, 50 * i - 25), new Vector3(12, 4, 1), false);
		}
		house[1].GetComponent<House>().roof = house[0].GetComponent<House>().roof; // brother houses: one building, one roof
		wall[1].GetComponent<Wall>().isAir = true;
		Place(all(typeof(River))[0], centre + new Vector3(25, 0, 0), new Vector3(6, 4, 60), true);
	}

	/// <summary>A child of parent at pos carrying the component, its fields filled as the scene holds them.</summary>
	static Component Spot(Type type, GameObject parent, Vector3 pos)
	{
		Component c = (Component)EngineRunner.Placeholder(type, type.Name, parent);
		EngineRunner.FillInspectorFields(c);
		c.transform.position = pos;
		return c;
	}

	static void Place(GameObject go, Vector3 pos, Vector3 size, bool trigger)
	{
		go.transform.position = pos;
		Trigger(go, size).isTrigger = trigger;
	}

	static BoxCollider Trigger(GameObject go, Vector3 size)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		return box;
	}

	/// <summary>A character model: the role script, a CharacterController, a PhotonView; the Actor child with the Animator
	/// on its own object (the clips' events reach Actor), hands, muzzle and a skinned body; the name/HP bar; shadow; wave.</summary>
	static GameObject RoleModel(string name, Type role)
	{
		GameObject go = EngineRunner.CreatePrefab(name, role, typeof(CharacterController), typeof(PhotonView));
		Role r = go.GetComponent<Role>();
		UnityEngine.Object.DestroyImmediate(r.ac.gameObject);
		r.ac = go.GetComponent<CharacterController>();
		r.actor.animator = r.actor.gameObject.AddComponent<Animator>();
		EngineRunner.FillInspectorFields(r.actor);
		r.actor.body.AddComponent<SkinnedMeshRenderer>();
		r.actor.r_hand.transform.localPosition = new Vector3(0.3f, 0, 0.6f);
		EngineRunner.FillInspectorFields(r.roleInfo);
		r.wave.SetActive(false);
		AIActor ai = go.GetComponent<AIActor>();
		if (ai != null)
		{
			UnityEngine.Object.DestroyImmediate(ai.agentObj);
			ai.agentObj = ai.agent.gameObject;
		}
		return go;
	}

	/// <summary>A skill button with its skill joystick.</summary>
	static GameObject SkillButton(string name)
	{
		GameObject go = EngineRunner.CreatePrefab(name, typeof(UISkillButton));
		Joystick j = go.GetComponent<UISkillButton>().joystick;
		j.joystickType = EnumJoystickType.Skill;
		EngineRunner.FillInspectorFields(j);
		return go;
	}

	/// <summary>A projectile or hit volume: its script, a trigger box of the given size and a Rigidbody.</summary>
	static GameObject Shot(string name, Type bullet, float size)
	{
		GameObject go = EngineRunner.CreatePrefab(name, bullet, typeof(BoxCollider), typeof(Rigidbody));
		Trigger(go, Vector3.one * size);
		return go;
	}

	/// <summary>The NGUI result screen's panel of n moved rank boards (Prefabs/Map/GameResultRankInfo1..3).</summary>
	static GameObject RankInfo(int n)
	{
		GameObject go = EngineRunner.CreatePrefab("GameResultRankInfo" + n, typeof(GameResultRankInfo));
		for (int i = 0; i < n; i++) go.GetComponent<GameResultRankInfo>().rankInfoItemList.Add((GameResultRankInfoItem)Spot(typeof(GameResultRankInfoItem), go, Vector3.zero));
		return go;
	}

	static AnimationEvent Event(float time, string function, int parameter = 0)
	{
		return new AnimationEvent { time = time, functionName = function, intParameter = parameter };
	}

	static AnimationEvent[] Fire(float fire, float over) { return new[] { Event(fire, "EventOpenFire"), Event(over, "EventOpenFireOver") }; }

	/// <summary>The role clips' events by the Actor's state: the attacks fire then end (shorter than the weapon's
	/// cooldown), the bat swings its combo of three, the cure and the throw go on to their loops, the run steps.</summary>
	static readonly Dictionary<string, AnimationEvent[]> RoleClips = new Dictionary<string, AnimationEvent[]>
	{
		{ "state=" + (int)EnumRoleAction.RUN, new[] { Event(0.1f, "EventPlayAudioStart"), Event(0.4f, "EventPlayAudioEnd") } },
		{ "state=" + (int)EnumRoleAction.ATK_HANDGUN, Fire(0.1f, 0.35f) },
		{ "state=" + (int)EnumRoleAction.ATK_HAND, Fire(0.15f, 0.4f) },
		{ "state=" + (int)EnumRoleAction.ATK_AK, Fire(0.1f, 0.5f) },
		{ "state=" + (int)EnumRoleAction.CURE, new[] { Event(0.3f, "EventCure") } },
		{ "state=" + (int)EnumRoleAction.CAST, new[] { Event(0.3f, "EventCast") } },
		{ "state=" + (int)EnumRoleAction.CAST_END, Fire(0.2f, 0.5f) },
		{ "state=" + (int)EnumRoleAction.ATK_SNIPER, Fire(0.1f, 0.5f) },
		{ "state=" + (int)EnumRoleAction.ATK_BASEBALLBAT_0, new[] { Event(0.2f, "EventOpenFire"), Event(0.35f, "EventMultAttack", 1),
			Event(0.45f, "EventOpenFire"), Event(0.6f, "EventMultAttack", 1), Event(0.7f, "EventOpenFire"), Event(1f, "EventOpenFireOver") } },
		{ "state=" + (int)EnumRoleAction.ATK_BAZOOKA, Fire(0.2f, 0.6f) },
	};
}
