/*
 * The start: does the Unity player's part. Points the data folder at the build output, loads the
 * first scene (the splash), creates each loaded scene's root objects from the table below and runs
 * frames in real time; Debug.Log lines go to the console. Stops after --seconds N when given.
 * Resources.Load of a game prefab is answered from the prefab table, and the animators raise the
 * events of the clip table (the parts for the match, the Title screens and the settings screens
 * sit beside this file: Map.cs, Title.cs, Screens.cs).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Program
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
			root(typeof(UIStore)).GetComponent<UIStore>().itemPrefab = EngineRunner.CreatePrefab("UIStoreItem", typeof(UIStoreItem));
			EvroLio.AwardPanel award = root(typeof(EvroLio.AwardPanel)).GetComponent<EvroLio.AwardPanel>();
			award.evenPrefab = EngineRunner.CreatePrefab("EvenPanel", typeof(EvenPanel));
			award.oddPrefab = EngineRunner.CreatePrefab("OddPanel", typeof(OddPanel));
			TaskInfo cell = EngineRunner.CreatePrefab("TaskInfo", typeof(TaskInfo)).GetComponent<TaskInfo>();
			UnityEngine.Object.DestroyImmediate(cell.dayToDayPanel.gameObject); // found in the parents at Start
			cell.dayToDayPanel = null;
			root(typeof(DayToDayPanel)).GetComponent<DayToDayPanel>().taskInfoPrefab = cell;
			root(typeof(SoundManager)).GetComponent<SoundTrigger>().audioName = "title_background"; // the Title's music
			TitleStart(root);
			SettingsScreens(roots);
		} },
		{ "Map", LinkMap },
	};

	/// <summary>Prefab path (as Resources.Load asks for it) -> builds the prefab as its asset holds it: the project's
	/// components and the children the code reads; paths not here load as the engine's blank placeholders.</summary>
	public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>
	{
		// the match (Map.cs)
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

		// the Title screens (Title.cs)
		{ "Prefabs/Role/PreviewMan", () => PreviewModel("PreviewMan") },
		{ "Prefabs/Role/PreviewWoman", () => PreviewModel("PreviewWoman") },

		// the settings screens (Screens.cs)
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
		// the role's clips (Map.cs), the preview model's clips (Title.cs)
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
}
