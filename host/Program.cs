/*
 * The start: does the Unity player's part. Points the data folder at the build output, loads the
 * first scene (the splash), creates each loaded scene's root objects from the table below and runs
 * frames in real time; Debug.Log lines go to the console. Stops after --seconds N when given.
 * Resources.Load of a game prefab is answered from the prefab table, and the animators raise the
 * events of the clip table; after Main come the parts of the match (the Map scene, its prefabs,
 * the role's clips), of the Title screens and of the settings screens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>Scene name -> its root objects, each a list of the project's components.</summary>
	public static readonly Dictionary<string, Type[][]> Scenes = new Dictionary<string, Type[][]>
	{
		{ "Splash", new[] { new[] { typeof(UISplash) } } },
		{ "PreBoot", new[] { new[] { typeof(PreBoot) } } },
		{ "GameLaunch", new[] {
			new[] { typeof(GameLauncher), typeof(ServerManager), typeof(DataManager), typeof(HttpManager), typeof(MessageCenter),
				typeof(GameLogicManager), typeof(TimerManager), typeof(UIMessageBox), typeof(AnalyticsWrapper), typeof(AdmobAds), typeof(PhotonManager) },
			new[] { typeof(UmengManager) },
			new[] { typeof(DebugManager) } } },
		{ "Login", new[] { new[] { typeof(UIWelcome) }, new[] { typeof(UILogin) }, new[] { typeof(UIRegistAccount) },
			new[] { typeof(UISelectRole) }, new[] { typeof(UINotice) }, new[] { typeof(UIVersionUpdate) } } },
		{ "Title", new[] { new[] { typeof(UITitle) }, new[] { typeof(UIManager) }, new[] { typeof(UILobby) }, new[] { typeof(UIRoomNew) },
			new[] { typeof(UIStore) }, new[] { typeof(UIRank) }, new[] { typeof(TaskPanel) }, new[] { typeof(PlayerSettingPanel) },
			new[] { typeof(UIStoreDialog) }, new[] { typeof(DayToDayPanel) }, new[] { typeof(EvroLio.AwardPanel) },
			new[] { typeof(PlayerAccountBind) }, new[] { typeof(ChangeBtnClick) }, new[] { typeof(UIChangeHead) }, new[] { typeof(UIChangeHeadFrame) }, new[] { typeof(PlayerHead) }, new[] { typeof(PlayerHeadFrame) }, new[] { typeof(PlayerChangeName) },
			new[] { typeof(Gradient) }, new[] { typeof(UIScalerControl) }, new[] { typeof(UITransformControl) }, new[] { typeof(SoundManager), typeof(SoundTrigger) } } },
		{ "Map", new[] { new[] { typeof(Camera), typeof(CameraFollow), typeof(CameraShakeEffect), typeof(CameraStretch), typeof(EnableCameraDepthInForward) },
			new[] { typeof(PoisonRingManager) }, new[] { typeof(GameMain) }, new[] { typeof(SkillManager) }, new[] { typeof(SkillCacheManager) },
			new[] { typeof(BulletCacheManager) }, new[] { typeof(MapItemCacheManager) }, new[] { typeof(UIGameResult) }, new[] { typeof(SoundManager) },
			new[] { typeof(Joystick) }, new[] { typeof(Grass), typeof(BoxCollider) }, new[] { typeof(Grass), typeof(BoxCollider) },
			new[] { typeof(House), typeof(BoxCollider) }, new[] { typeof(House), typeof(BoxCollider) }, new[] { typeof(Wall), typeof(BoxCollider) },
			new[] { typeof(Wall), typeof(BoxCollider) }, new[] { typeof(River), typeof(BoxCollider) },
			new[] { typeof(ParticleAmountIncreaser), typeof(ParticleSystem) },
			new[] { typeof(net.evtanex.FPSCounter.FramerateCounter), typeof(net.evtanex.AutoQualityChooser.AutoQualityChooser) },
			new[] { typeof(T4MBillBObjSC) }, new[] { typeof(Yuan) }, new[] { typeof(GameResult_NGUI) }, new[] { typeof(GameResult) }, new[] { typeof(LogInfo) } } },
	};

	/// <summary>Creates the root objects of a scene that SceneManager loads.</summary>
	public static void CreateScene(string name)
	{
		Type[][] objects;
		Debug.Log("[host] scene " + name);
		if (!Scenes.TryGetValue(name, out objects)) return;
		Action<GameObject[]> link;
		Links.TryGetValue(name, out link);
		EngineRunner.CreateScene(objects, link);
	}

	/// <summary>Scene name -> the links of its GameObject inspector fields to other root objects (panels), which
	/// CreateScene cannot tell from the field types, children and start states; made before the first Awake.</summary>
	public static readonly Dictionary<string, Action<GameObject[]>> Links = new Dictionary<string, Action<GameObject[]>>
	{
		{ "GameLaunch", roots => TitleBoxStart(roots[0].GetComponent<UIMessageBox>()) },
		{ "Login", roots =>
		{
			Func<Type, GameObject> root = t => Array.Find(roots, go => go.name == t.Name);
			UIWelcome welcome = root(typeof(UIWelcome)).GetComponent<UIWelcome>();
			welcome.uiLogin = root(typeof(UILogin));
			welcome.uiRegisterAccount = root(typeof(UIRegistAccount));
			welcome.UISelectRole = root(typeof(UISelectRole));
			welcome.UINotice = root(typeof(UINotice));
			root(typeof(UILogin)).GetComponent<UILogin>().RegistPanel = root(typeof(UIRegistAccount));
			root(typeof(UIRegistAccount)).GetComponent<UIRegistAccount>().LoginPanel = root(typeof(UILogin));
			welcome.startButton.gameObject.SetActive(false);
			welcome.FacebookBindButton.gameObject.SetActive(false);
			LocalizedLabels(root(typeof(UILogin)).GetComponent<UILogin>());
		} },
		{ "Title", roots =>
		{
			// the panels, the prefabs the scene's panels instantiate (list cells, award popups), the music
			Func<Type, GameObject> root = t => Array.Find(roots, go => go.name == t.Name);
			root(typeof(UIRank)).GetComponent<UIRank>().UIMain = root(typeof(UITitle));
			TaskPanel task = root(typeof(TaskPanel)).GetComponent<TaskPanel>();
			task.dayToDayPanel = root(typeof(DayToDayPanel));
			task.taskAwardPanel = root(typeof(EvroLio.AwardPanel));
			UIStoreItem storeItem = EngineRunner.CreatePrefab("UIStoreItem", typeof(UIStoreItem)).GetComponent<UIStoreItem>();
			foreach (GameObject go in new[] { storeItem.btnYes, storeItem.btnNo, storeItem.itemInfo }) go.SetActive(false); // SetItemState shows them
			root(typeof(UIStore)).GetComponent<UIStore>().itemPrefab = storeItem.gameObject;
			EvroLio.AwardPanel award = root(typeof(EvroLio.AwardPanel)).GetComponent<EvroLio.AwardPanel>();
			award.evenPrefab = EngineRunner.CreatePrefab("EvenPanel", typeof(EvenPanel));
			award.oddPrefab = EngineRunner.CreatePrefab("OddPanel", typeof(OddPanel));
			TaskInfo cell = EngineRunner.CreatePrefab("TaskInfo", typeof(TaskInfo)).GetComponent<TaskInfo>();
			UnityEngine.Object.DestroyImmediate(cell.dayToDayPanel.gameObject); // found in the parents at Start
			cell.dayToDayPanel = null;
			DayToDayPanel days = root(typeof(DayToDayPanel)).GetComponent<DayToDayPanel>();
			UnityEngine.Object.DestroyImmediate(days.taskInfoPrefab.gameObject); // the loader's placeholder row
			days.taskInfoPrefab = cell;
			UITransformControl place = root(typeof(UITransformControl)).GetComponent<UITransformControl>();
			place.perfectTransformWhen16w9h = new Vector3(0, 80, 0);
			place.perfectTransformWhen4w3h = new Vector3(0, 130, 0);
			root(typeof(SoundManager)).GetComponent<SoundTrigger>().audioName = "title_background"; // the Title's music
			TitleStart(root);
			SettingsScreens(root);
		} },
		{ "Map", LinkMap },
	};

	/// <summary>Prefab path (as Resources.Load asks for it) -> builds the prefab as its asset holds it: the project's
	/// components and the children the code reads; paths not here load as the engine's blank placeholders.</summary>
	public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>
	{
		// the match
		{ "Prefabs/Role/PlayerRole", () => RoleModel("PlayerRole", typeof(PlayerActor)) },
		{ "Prefabs/Role/PlayerWomenRole", () => RoleModel("PlayerWomenRole", typeof(PlayerActor)) },
		{ "Prefabs/Role/AIRole", () => RoleModel("AIRole", typeof(AIActor)) },
		{ "Prefabs/UISkillButton", () => SkillButton("UISkillButton") },
		{ "Prefabs/UISkillButtonArmor", () => SkillButton("UISkillButtonArmor") },
		{ "Prefabs/Icon/Goods", () => Trigger(EngineRunner.CreatePrefab("Goods", typeof(MapCell), typeof(BoxCollider)), Vector3.one).gameObject },
		{ "Prefabs/Bullet/HandGunBullet", () => Shot("HandGunBullet", typeof(GunBullet), 1.2f) },
		{ "Prefabs/Bullet/AkBullet", () => Shot("AkBullet", typeof(GunBullet), 1.2f) },
		{ "Prefabs/Bullet/SniperBullet", () => Shot("SniperBullet", typeof(GunBullet), 1.2f) },
		{ "Prefabs/Bullet/BazookaBullet", () => Shot("BazookaBullet", typeof(GunBullet), 1.2f) },
		{ "Prefabs/Bullet/Fist", () => Shot("Fist", typeof(Fist), 0.05f) }, // scaled 30 times in the hand
		{ "Prefabs/Bullet/BaseballBullet", () => Shot("BaseballBullet", typeof(Bullet), 1.5f) },
		{ "Prefabs/Bullet/ParabolaBullet", () => Shot("ParabolaBullet", typeof(ParabolaBullet), 0.5f) },
		{ "Prefabs/UI/Title/RoomItem", () => EngineRunner.CreatePrefab("RoomItem", typeof(UIRoomItem)) },
		{ "Prefabs/Map/GameResultRankInfo1", () => RankInfo(1) }, { "Prefabs/Map/GameResultRankInfo2", () => RankInfo(2) }, { "Prefabs/Map/GameResultRankInfo3", () => RankInfo(3) },

		// the Title screens
		{ "Prefabs/Role/PreviewMan", () => PreviewModel("PreviewMan") },
		{ "Prefabs/Role/PreviewWoman", () => PreviewModel("PreviewWoman") },

		// the settings screens
		{ "Prefabs/UI/HeadIcon/HeadIcon", HeadItemPrefab }, { "Prefabs/UI/HeadFrame/HeadFrame", HeadItemPrefab },
		{ "Prefabs/UI/HeadIcon/head_1", PortraitPrefab }, { "Prefabs/UI/HeadIcon/head_2", PortraitPrefab },
		{ "Prefabs/UI/HeadFrame/touxiangkuang_lv0", PortraitPrefab }, { "Prefabs/UI/HeadFrame/touxiangkuang_lv1", PortraitPrefab },
	};

	static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

	static UnityEngine.Object LoadPrefab(string path, Type type)
	{
		GameObject prefab;
		Func<GameObject> build;
		if (!loaded.TryGetValue(path, out prefab) && Prefabs.TryGetValue(path, out build)) loaded[path] = prefab = build();
		return prefab;
	}

	/// <summary>The animation clips' events: for an Animator whose object has the script that handles them, the events
	/// of the clip that a state change ("parameter=value", e.g. "state=5") starts.</summary>
	static AnimationEvent[] ClipEvents(Animator animator, string parameter, object value)
	{
		Dictionary<string, AnimationEvent[]> clips = null;
		if (animator.GetComponent<Actor>() != null) clips = RoleClips;
		if (animator.GetComponent<PlayerPreview>() != null) clips = PreviewClips;
		AnimationEvent[] events;
		return clips != null && clips.TryGetValue(parameter + "=" + value, out events) ? events : null;
	}

	/// <summary>Hands the engine the scene table, the prefab table and the clip table (after EngineRunner.Reset too).</summary>
	public static void Hook()
	{
		loaded.Clear();
		EngineRunner.SceneLoadHook = CreateScene;
		EngineRunner.ResourceHook = LoadPrefab;
		EngineRunner.ClipHook = ClipEvents;
	}

	static void Main(string[] args)
	{
		int at = Array.IndexOf(args, "--seconds");
		double seconds = at >= 0 ? double.Parse(args[at + 1], System.Globalization.CultureInfo.InvariantCulture) : double.MaxValue;
		EngineRunner.DataPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
		EngineRunner.PersistentDataPath = Path.Combine(EngineRunner.DataPath, "persistent");
		Hook();
		SceneManager.LoadScene("Splash");
		var clock = System.Diagnostics.Stopwatch.StartNew();
		double last = 0;
		while (clock.Elapsed.TotalSeconds < seconds && !EngineRunner.QuitRequested)
		{
			double now = clock.Elapsed.TotalSeconds;
			EngineRunner.Step((float)(now - last));
			last = now;
			Thread.Sleep(Math.Max(0, (int)((now + 1.0 / 30 - clock.Elapsed.TotalSeconds) * 1000)));
		}
		// What the screen shows at the end: the active scene's active buttons.
		Debug.Log("[host] " + SceneManager.GetActiveScene().name + " shows buttons: "
			+ string.Join(", ", Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>(), b => b.name)));
	}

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
			Spot<PlayerBirthInfo>(gm.playerPosRoot, centre + dir * 40);
			Spot<PlayerBirthInfo>(gm.aiPlayerPosRoot, centre + dir * 20);
			Spot<ItemPosInfo>(gm.itemPosRoot, centre + dir * 36).refreshID = (EnumRefreshID)1;
			Spot<ItemPosInfo>(gm.itemPosRoot, centre + dir * 44);
		}

		all(typeof(SkillManager))[0].GetComponent<SkillManager>().effectInfrared = EngineRunner.CreatePrefab("Weapon_Gun_SniperRifle_RedThread", typeof(Infrared));
		SkillCacheManager muzzles = all(typeof(SkillCacheManager))[0].GetComponent<SkillCacheManager>(); // two hidden flashes per gun
		foreach (List<MuzzleEffect> pool in new[] { muzzles.handGunMuzzleCache, muzzles.akGunMuzzleCache, muzzles.shotGunMuzzleCache, muzzles.uziMuzzleCache, muzzles.sniperMuzzleCache, muzzles.bazookaMuzzleCache })
			for (int i = 0; i < 2; i++)
			{
				MuzzleEffect flash = Child<MuzzleEffect>(muzzles.gameObject);
				flash.time = 0.1f;
				flash.gameObject.SetActive(false);
				pool.Add(flash);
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
	static T Spot<T>(GameObject parent, Vector3 pos) where T : Component
	{
		T c = Child<T>(parent);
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
		for (int i = 0; i < n; i++) go.GetComponent<GameResultRankInfo>().rankInfoItemList.Add(Child<GameResultRankInfoItem>(go));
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

	/// <summary>The launcher's message box starts with its spinner, message, OK dialog and gold popup background hidden.</summary>
	static void TitleBoxStart(UIMessageBox box)
	{
		foreach (GameObject go in new[] { box.loadingObj, box.messageObj, box.okDialog, box.getGoldBGCanvas }) go.SetActive(false);
	}

	/// <summary>The Title scene's start states and the objects no field leads to: the screens but the main one hidden (UIManager
	/// opens them), the task screen holding its daily tab (shown), achievement tab and award overlay (hidden), the daily
	/// tab's chest icons with their hidden reward tips, the region picker on the main screen, the gold change indicator
	/// by the gold label and the room's seats.</summary>
	static void TitleStart(Func<Type, GameObject> root)
	{
		foreach (Type t in new[] { typeof(UILobby), typeof(UIRoomNew), typeof(UIStore), typeof(UIStoreDialog), typeof(UIRank), typeof(TaskPanel) })
			root(t).SetActive(false);
		TaskPanel task = root(typeof(TaskPanel)).GetComponent<TaskPanel>();
		task.dayToDayPanel.transform.SetParent(task.transform, false);
		task.taskAwardPanel.transform.SetParent(task.transform, false);
		task.achievementPanel.SetActive(false);
		task.taskAwardPanel.SetActive(false);
		Child<EvroLio.ActiveBox>(task.dayToDayPanel).award1Des.SetActive(false);
		Child<EvroLio.Active2Box>(task.dayToDayPanel).award2Des.SetActive(false);
		Child<EvroLio.Active3Box>(task.dayToDayPanel).award3Des.SetActive(false);
		Child<EvroLio.Active4Box>(task.dayToDayPanel).award4Des.SetActive(false);
		Child<ServerSelection>(root(typeof(UITitle)).GetComponent<UITitle>().mainRoot);
		Child<UIPlayerPropChange>(root(typeof(UIManager))).propChangeNum.gameObject.AddComponent<TweenAlpha>();
		for (int i = 0; i < 20; i++) Child<UIRoomLoading>(root(typeof(UIRoomNew)).GetComponent<UIRoomNew>().scrollRect); // a Photon room's 20 seats
	}

	/// <summary>A child object of parent carrying T, its inspector fields filled.</summary>
	static T Child<T>(GameObject parent) where T : Component
	{
		T c = (T)EngineRunner.Placeholder(typeof(T), typeof(T).Name, parent);
		EngineRunner.FillInspectorFields(c);
		return c;
	}

	/// <summary>A preview model (Prefabs/Role/PreviewMan, PreviewWoman): PlayerPreview with the Animator on its own object,
	/// so that the clip's EventActionOver reaches it, and the left hand.</summary>
	static GameObject PreviewModel(string name)
	{
		GameObject go = EngineRunner.CreatePrefab(name, typeof(Animator));
		PlayerPreview preview = go.AddComponent<PlayerPreview>();
		preview.animator = go.GetComponent<Animator>();
		EngineRunner.FillInspectorFields(preview);
		return go;
	}

	/// <summary>The preview model's clips: the action of state 1 (2 s) ends with EventActionOver, back to idle.</summary>
	static readonly Dictionary<string, AnimationEvent[]> PreviewClips = new Dictionary<string, AnimationEvent[]>
	{
		{ "state=1", new[] { new AnimationEvent { time = 2f, functionName = "EventActionOver" } } },
	};

	/// <summary>The Title's settings screens: the bind panel and the head container that UIManager opens, the icon and
	/// frame screens in the container, the name, icon and frame screens in the setting panel, all hidden as the scene
	/// starts them, with the children their code reads and the buttons that open and leave them.</summary>
	static void SettingsScreens(Func<Type, GameObject> root)
	{
		UIManager ui = root(typeof(UIManager)).GetComponent<UIManager>();
		ui.bindPanel = root(typeof(PlayerAccountBind));
		ui.changeHeadPanel = root(typeof(ChangeBtnClick));
		ChangeBtnClick buttons = ui.changeHeadPanel.GetComponent<ChangeBtnClick>();
		buttons.ChangeHead = root(typeof(UIChangeHead));
		buttons.ChangeHeadFrame = root(typeof(UIChangeHeadFrame));
		buttons.ChangeHead.GetComponent<UIChangeHead>().headItemPrefab = Row<HeadItem, HeadInfo>(r => r.headInfoList);
		buttons.ChangeHeadFrame.GetComponent<UIChangeHeadFrame>().headItemPrefab = Row<HeadFrameItem, HeadFrameInfo>(r => r.headInfoList);
		PlayerHead head = root(typeof(PlayerHead)).GetComponent<PlayerHead>();
		head.PlayerHeadFrame = root(typeof(PlayerHeadFrame));
		HeadPreview(head.NewHeadBG, head.HeadNametext, head.Conditiontext);
		PlayerHeadFrame frame = head.PlayerHeadFrame.GetComponent<PlayerHeadFrame>();
		HeadPreview(frame.NewHeadBG, frame.HeadframeNametext, frame.Conditiontext);
		PlayerChangeName name = root(typeof(PlayerChangeName)).GetComponent<PlayerChangeName>();
		name.MainPlane = name.gameObject;
		name.PlayerName.AddComponent<Text>();
		name.Inputfield.AddComponent<InputField>().textComponent = name.NewPlayerName.AddComponent<Text>();
		name.ChangeBackButton.AddComponent<Button>().onClick.AddListener(name.BackButton);
		name.SettingBackButton.AddComponent<Button>().onClick.AddListener(() => ui.OpenUI(EnumUIType.Main));
		name.SettingBackButton.transform.SetParent(ui.settingPanel.transform, false);
		name.Confirmpanel.SetActive(false);
		GameObject settings = ui.settingPanel.gameObject;
		Control(settings, "BindButton", () => ui.OpenUI(EnumUIType.Bind));
		Control(settings, "ChangeHeadPanelButton", () => ui.OpenUI(EnumUIType.ChangeHead));
		Control(settings, "NameButton", () => { name.MainPlane.SetActive(true); name.SettingBackButton.GetComponent<Button>().interactable = false; });
		Control(settings, "HeadButton", () => head.gameObject.SetActive(true));
		Control(head.gameObject, "FrameButton", () => { head.gameObject.SetActive(false); frame.gameObject.SetActive(true); });
		Control(head.gameObject, "BackButton", () => { head.gameObject.SetActive(false); ui.settingPanel.ChangeHead(); });
		Control(frame.gameObject, "BackButton", () => { frame.gameObject.SetActive(false); ui.settingPanel.ChangeHead(); });
		Control(buttons.gameObject, "HeadTab", buttons.ChangeHeadPanel);
		Control(buttons.gameObject, "FrameTab", buttons.ChangeHeadFramePanel);
		Control(buttons.gameObject, "CloseButton", () => { buttons.OnCloseClick(); ui.OpenUI(EnumUIType.Setting); });
		foreach (GameObject go in new[] { buttons.ChangeHead, buttons.ChangeHeadFrame })
			go.transform.SetParent(buttons.transform, false);
		foreach (GameObject go in new[] { head.gameObject, frame.gameObject, name.gameObject })
			go.transform.SetParent(ui.settingPanel.transform, false);
		foreach (GameObject go in new[] { ui.bindPanel, ui.changeHeadPanel, ui.settingPanel.gameObject, buttons.ChangeHead, buttons.ChangeHeadFrame, head.gameObject, frame.gameObject, name.gameObject })
			go.SetActive(false);
	}

	/// <summary>A button of the screen whose click does what the scene's listener would.</summary>
	static void Control(GameObject screen, string name, UnityEngine.Events.UnityAction click)
	{
		((Button)EngineRunner.Placeholder(typeof(Button), name, screen)).onClick.AddListener(click);
	}

	/// <summary>A grid row prefab of the icon and frame screens: four cells, hidden until a portrait fills them.</summary>
	static GameObject Row<TRow, TCell>(Func<TRow, List<TCell>> cells) where TRow : Component where TCell : Component
	{
		GameObject row = EngineRunner.CreatePrefab(typeof(TRow).Name, typeof(TRow));
		for (int i = 0; i < 4; i++)
		{
			TCell cell = (TCell)EngineRunner.Placeholder(typeof(TCell), "cell" + i, row);
			cell.gameObject.AddComponent<Image>();
			EngineRunner.FillInspectorFields(cell);
			cell.gameObject.SetActive(false);
			cells(row.GetComponent<TRow>()).Add(cell);
		}
		return row;
	}

	/// <summary>The preview of the PlayerHead screens: an item with its gray-out part, and the name and condition texts.</summary>
	static void HeadPreview(GameObject newHeadBG, params GameObject[] texts)
	{
		EngineRunner.FillInspectorFields(newHeadBG.AddComponent<PlayerHeadGray>());
		newHeadBG.AddComponent<RectTransform>();
		foreach (GameObject text in texts) text.AddComponent<Text>();
	}

	/// <summary>A toggle item of the PlayerHead screens (Prefabs/UI/HeadIcon/HeadIcon, Prefabs/UI/HeadFrame/HeadFrame).</summary>
	static GameObject HeadItemPrefab()
	{
		return EngineRunner.CreatePrefab("HeadItem", typeof(PlayerHeadGray), typeof(Toggle));
	}

	/// <summary>The image of a portrait (Prefabs/UI/HeadIcon/&lt;id&gt;, Prefabs/UI/HeadFrame/&lt;id&gt;).</summary>
	static GameObject PortraitPrefab()
	{
		return EngineRunner.CreatePrefab("Portrait", typeof(Image));
	}

	/// <summary>The login panel's placeholder labels, localized by the scenes' two label components.</summary>
	static void LocalizedLabels(UILogin login)
	{
		login.accountPlaceHolder.gameObject.AddComponent<UGUILocalize>().key = "Please input email";
		typeof(EldaTec.UILocalize).GetField("key", BindingFlags.NonPublic | BindingFlags.Instance)
			.SetValue(login.passwordPlaceHolder.gameObject.AddComponent<EldaTec.UILocalize>(), "At lease 6 characters");
	}
}
