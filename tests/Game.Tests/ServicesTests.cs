// Services, utilities and visual components (issue 12): debug log, asset bundles, data protection,
// audio, Utils, and the engine-driven visual components, each through the project's classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvroLio.AssetBundleSystem;
using EvroLio.RuntimeDataProtection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("server")]
public class ServicesTests
{
	readonly ServerProcess _server;

	public ServicesTests(ServerFixture fixture)
	{
		_server = fixture.Server;
		Harness.Reset();
	}

	// J81: DebugManager uploads the captured errors to ServerManager.s_logServerUrl; the server keeps them.
	[Fact]
	public void ErrorsAreUploadedToTheLogServer()
	{
		Assert.True(Harness.BootToLogin(_server));
		Assert.EndsWith("/log", ServerManager.s_logServerUrl);
		int before;
		lock (_server.Output) before = _server.Output.Count;
		for (int i = 0; i < 5; i++) Debug.LogError("test error " + i);
		Func<string> upload = () => { lock (_server.Output) return _server.Output.Skip(before).FirstOrDefault(l => l.StartsWith("[log]")); };
		Assert.True(Harness.Until(() => upload() != null));
		Assert.Matches(@"_\d+_\d{3}\.log \([1-9]\d* chars\)", upload());
	}

	// J81: the Map's hidden hit-log list shows one item per line.
	[Fact]
	public void HitLogListShowsOneItemPerLine()
	{
		LoadMap();
		LogInfo info = Resources.FindObjectsOfTypeAll<LogInfo>()[0];
		info.InitLogInfo(new List<string> { "a hit b", "b hit a" });
		LogItem[] items = info.grid.GetComponentsInChildren<LogItem>();
		Assert.Equal(new[] { "a hit b", "b hit a" }, items.Select(i => i.logLabel.text));
		info.InitLogInfo(new List<string> { "c" });
		EngineRunner.Step(0.1f);
		Assert.Single(info.grid.GetComponentsInChildren<LogItem>());
	}

	// J82: bundles made here (one asset name a line) in this test's package folder, the index that names
	// them, and the shaders bundle kept resident (Harness.Reset gives AssetBundles new maps for each test).
	static void InitBundles()
	{
		string dir = Path.Combine(EngineRunner.DataPath, "assets", "AssetBundles");
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "ui_9f.assetbundle"), "ui/a.png\nui/b.prefab\n");
		File.WriteAllText(Path.Combine(dir, "shaders_ab12.assetbundle"), "fx/water.shader\n");
		Index index = new Index();
		foreach (string[] b in new[] { new[] { "ui", "9f", "ui/a.png", "ui/b.prefab" }, new[] { "shaders", "ab12", "fx/water.shader" } })
		{
			Index.BundleEntry e = new Index.BundleEntry { m_filename = b[0], m_contentHash = b[1] };
			e.m_assets.AddRange(b.Skip(2).Select(f => new Index.AssetEntry { m_filename = f }));
			index.m_assetBundles.Add(e);
		}
		AssetBundles.InitBundle(index);
	}

	// J82: load by file name; the ordinary group unloads apart from the resident one.
	[Fact]
	public void BundlesLoadByFileNameAndUnloadByGroup()
	{
		InitBundles();
		UnityEngine.Object a = AssetBundles.LoadFile("a.png"), shader = AssetBundles.LoadFile("water.shader");
		Assert.IsType<Texture2D>(a);
		Assert.IsType<Shader>(shader);
		Assert.Same(a, AssetBundles.LoadFile("a.png"));
		AssetBundles.UnLoadAllNoMemoryResident();
		Assert.NotSame(a, AssetBundles.LoadFile("a.png"));
		Assert.Same(shader, AssetBundles.LoadFile("water.shader"));
		AssetBundles.UnLoadAllBundle();
		Assert.NotSame(shader, AssetBundles.LoadFile("water.shader"));
		Assert.Null(AssetBundles.LoadFile("ui/a.png"));
	}

	// J82 rule: a file name resolves to "<bundle>_<hash>.assetbundle", an unknown one to "".
	[Theory]
	[InlineData("a.png", "ui_9f.assetbundle")]
	[InlineData("water.shader", "shaders_ab12.assetbundle")]
	[InlineData("c.png", "")]
	public void BundleNameResolvesFromTheIndex(string file, string bundle)
	{
		InitBundles();
		Assert.Equal(bundle, AssetBundles.GetComplateBundleNameByFileName(file));
	}

	// J84: the protected values work in arithmetic, comparisons and conversions as the game uses them.
	[Fact]
	public void ProtectedValuesKeepTheirValueThroughArithmetic()
	{
		EncryptInt hp = 100;
		hp = hp - 30;
		Assert.True(hp == new EncryptInt(70));
		Assert.Equal(35f, hp / 2f);
		EncryptFloat speed = 1.5f;
		speed = speed * 2;
		Assert.Equal(3f, (float)speed);
		EncryptLong gold = 5000000000L;
		gold = gold + 1;
		Assert.Equal("5000000001", gold.ToString());
		EncryptDouble d = 0.25;
		Assert.Equal(0.75, d + 0.5);
	}

	// J84 rule: every holder reads back exactly what was written, at the edges too.
	[Theory]
	[InlineData(0, 0L, 0f, 0.0)]
	[InlineData(int.MinValue, long.MaxValue, float.MaxValue, double.Epsilon)]
	[InlineData(-1, long.MinValue, -0.1f, -1e300)]
	public void ProtectedValuesRoundTrip(int i, long l, float f, double d)
	{
		Assert.Equal(i, new EncryptInt(i).Get());
		Assert.Equal(l, new EncryptLong(l).Get());
		Assert.Equal(f, new EncryptFloat(f).Get());
		Assert.Equal(d, new EncryptDouble(d).Get());
	}

	// J87: the Title's SoundTrigger starts its music; in a match the RUN clip's steps play footsteps, on land and (after the river
	// starts its own music) in the river; mute stops them and persists in PlayerPrefs into the next scene's SoundManager.
	[Fact]
	public void SoundPlaysFootstepsAndKeepsMute()
	{
		Harness.Load("Title");
		EngineRunner.Step(0.1f);
		Assert.Equal("title_background", SoundManager.Instance.bgAudioSource.clip.name);
		Assert.True(SoundManager.Instance.bgAudioSource.isPlaying);

		PlayerActor p = CombatTests.SpawnPlayer(_server);
		SoundManager sound = SoundManager.Instance;
		Joystick j = UnityEngine.Object.FindObjectsOfType<Joystick>().Single(x => x.joystickType == EnumJoystickType.Move);
		Vector3 to = UnityEngine.Object.FindObjectOfType<River>().transform.position - p.transform.position;
		Action run = () =>
		{
			j.OnPointerUp(new PointerEventData());
			j.OnPointerDown(new PointerEventData { position = Vector2.zero });
			j.OnBeginDrag(new PointerEventData { position = Vector2.zero });
			j.OnDrag(new PointerEventData { position = new Vector2(to.x, to.z).normalized * 300 });
		};
		Func<AudioSource, string> clip = a => a.isPlaying ? a.clip.name : null;
		run();
		Assert.True(Harness.Until(() => clip(sound.sfxAudioPlayerRunSource) == "run1", 1), "land steps");
		Assert.True(Harness.Until(() => clip(sound.bgAudioSource) == "river", 20), "river music");
		run();
		Assert.True(Harness.Until(() => clip(sound.sfxAudioPlayerRunSource) == "run_river1", 1), "river steps");

		sound.OffAllSFX();
		Assert.False(sound.sfxAudioPlayerRunSource.isPlaying);
		Assert.Empty(Harness.Errors);
		Harness.Load("Title");
		EngineRunner.Step(0.1f);
		Assert.False(SoundManager.Instance.bgAudioSource.isPlaying);
	}

	// J88: the helpers callers use (the shuffle on the Map scene's seats).
	[Fact]
	public void UtilsHelpers()
	{
		long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		Assert.InRange(long.Parse(Utils.GetTimeStamp()), now - 2, now + 2);
		Assert.InRange(long.Parse(Utils.GetTimeStamp(false)), now * 1000 - 2000, now * 1000 + 2000);
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utils.Md5Encryt("abc"));

		Assert.Equal(new Vector2(49, 52), Utils.CurrentLocation(new Vector3(130, 0, -10)));
		Assert.Equal(9, Utils.NieLatticeData(new Vector3(5, 0, 5)).Count);
		Assert.Equal(4, Utils.NieLatticeData(new Vector2(0, 0)).Count);
		Assert.Equal(9, Utils.NieLatticeData(new Vector2(50, 50)).Count);
		Assert.Equal(6, Utils.NieLatticeData(new Vector2(99, 50)).Count);
		Vector3 p = Utils.RandomMapPos();
		Assert.True(Mathf.Abs(p.x) < 1200 && Mathf.Abs(p.z) < 1200 && p.y == 0);
		Assert.Equal(64f, Vector3.Distance(p, Utils.RandomTargetPos(p)));

		Assert.False(Assertion.Check(false, "bad {0}", 7));
		Assert.True(Assertion.Check(true, "never"));
		Assert.Equal(new[] { "bad 7" }, Harness.Errors);

		LoadMap();
		List<PlayerBirthInfo> births = GameMain.Instance.posSlots;
		List<PlayerBirthInfo> shuffled = Utils.ShuffleList(new System.Random(3), new List<PlayerBirthInfo>(births));
		Assert.Equal(births.OrderBy(b => b.GetInstanceID()), shuffled.OrderBy(b => b.GetInstanceID()));
		Assert.NotEqual(births, shuffled);
	}

	// J88 rule: minutes and seconds, two digits each, and from an hour on the hours before them.
	[Theory]
	[InlineData(0, "00:00")]
	[InlineData(59, "00:59")]
	[InlineData(125, "02:05")]
	[InlineData(600, "10:00")]
	[InlineData(3599, "59:59")]
	[InlineData(3600, "01:00:00")]
	[InlineData(3700, "01:01:40")]
	public void TimeStringIsMinutesAndSeconds(int seconds, string text)
	{
		Assert.Equal(text, Utils.GetTimeStr(seconds));
	}

	// J88 rule: the e-mail check.
	[Theory]
	[InlineData("a.b@mail.com", true)]
	[InlineData(" user_1@x-y.co.uk ", true)]
	[InlineData("user@host", false)]
	[InlineData("us er@mail.com", false)]
	[InlineData("@mail.com", false)]
	[InlineData("", false)]
	public void MailCheck(string mail, bool ok)
	{
		Assert.Equal(ok, Utils.IsMail(mail));
	}

	// Nickname rule: no leading digit or space, no trailing space, no symbols, weighted length 2..12
	// (CJK and Hangul weigh 2), no bad word; a refusal shows a message.
	[Theory]
	[InlineData("Ab", true)]
	[InlineData("中文名ab", true)]
	[InlineData("1abc", false)]
	[InlineData("abc ", false)]
	[InlineData("ab!c", false)]
	[InlineData("a", false)]
	[InlineData("abcdefghijklm", false)]
	[InlineData("中文名字测试七", false)]
	[InlineData("SuperAdmin", false)]
	public void NicknameCheck(string name, bool ok)
	{
		Assert.True(Harness.BootToLogin(_server));
		Assert.Equal(ok, Utils.ValidateNewplayerName(name));
		Assert.Equal(!ok, UIMessageBox.Instance.messageObj.activeSelf);
	}

	/// <summary>The Map scene in AI mode with no robots.</summary>
	static void LoadMap()
	{
		PlayerData.Instance.isAIModel = true;
		PlayerData.Instance.robotNum = 0;
		Harness.Load("Map");
	}

	// J89: the Title's text gradient colours the vertices from bottom to top.
	[Fact]
	public void GradientColoursVerticesBottomToTop()
	{
		Harness.Load("Title");
		Gradient g = UnityEngine.Object.FindObjectOfType<Gradient>();
		VertexHelper vh = new VertexHelper();
		foreach (float y in new[] { 0f, 10f, 5f }) vh.AddVert(new UIVertex { position = new Vector3(0, y, 0) });
		g.ModifyMesh(vh);
		UIVertex v = new UIVertex();
		vh.PopulateUIVertex(ref v, 0);
		Assert.Equal(new Color32(0, 0, 0, 255), v.color);
		vh.PopulateUIVertex(ref v, 1);
		Assert.Equal(new Color32(255, 255, 255, 255), v.color);
		vh.PopulateUIVertex(ref v, 2);
		Assert.Equal(new Color32(127, 127, 127, 255), v.color);
	}

	// J90: the Title's scaled object and placed object follow the screen's aspect ratio (16:10 is 60% of the way
	// from 4:3 to 16:9): the placed object sits between its two presets, at y 100.
	[Fact]
	public void ScaleAndPlacementFollowAspectRatio()
	{
		Screen.SetResolution(1600, 1000, true);
		try
		{
			Harness.Load("Title");
			UIScalerControl scaler = UnityEngine.Object.FindObjectOfType<UIScalerControl>();
			Assert.Equal(0.9f, scaler.CurrentScale, 4);
			Assert.Equal(0.9f, scaler.transform.localScale.x, 4);
			UITransformControl place = UnityEngine.Object.FindObjectOfType<UITransformControl>();
			EngineRunner.Step(0.1f);
			Assert.Equal(100f, place.transform.localPosition.y, 3);
			Assert.Equal(0f, place.transform.localPosition.x);
			Assert.Equal(0f, place.transform.localPosition.z);
		}
		finally { Screen.SetResolution(1280, 720, true); }
	}

	// J91: the Map's camera gets a depth texture on Start.
	[Fact]
	public void CameraDepthTextureEnabled()
	{
		LoadMap();
		EngineRunner.Step(0.1f);
		Assert.Equal(DepthTextureMode.Depth, UnityEngine.Object.FindObjectOfType<EnableCameraDepthInForward>().GetComponent<Camera>().depthTextureMode);
	}

	// J92: the Map's particle emission starts at zero and rises while the frame rate holds.
	[Fact]
	public void ParticleEmissionRisesWithGoodFramerate()
	{
		LoadMap();
		ParticleSystem ps = UnityEngine.Object.FindObjectOfType<ParticleAmountIncreaser>().GetComponent<ParticleSystem>();
		EngineRunner.Step(1f / 30);
		Assert.Equal(0f, ps.emissionRate);
		EngineRunner.RunFrames(60, 1f / 30);
		Assert.InRange(ps.emissionRate, 14f, 16f);
	}

	// J93: the Map's T4M billboard holder runs its lifecycle.
	[Fact]
	public void BillboardHolderRuns()
	{
		LoadMap();
		EngineRunner.RunFrames(2, 0.1f);
		Assert.True(UnityEngine.Object.FindObjectOfType<T4MBillBObjSC>().isActiveAndEnabled);
		Assert.DoesNotContain(Harness.Errors, e => e.Contains("T4MBillBObjSC"));
	}

	// J94: the Map's gizmo circle floors its step and restores the gizmo state.
	[Fact]
	public void GizmoCircleDraws()
	{
		LoadMap();
		Yuan y = UnityEngine.Object.FindObjectOfType<Yuan>();
		y.m_Theta = 0f;
		Gizmos.color = Color.red;
		y.SendMessage("OnDrawGizmos");
		Assert.Equal(0.0001f, y.m_Theta);
		Assert.Equal(Color.red, Gizmos.color);
		Assert.Equal(Matrix4x4.identity, Gizmos.matrix);
	}

	// J95: in the program's Map a handgun shot shows a muzzle flash from its pool (the next one is a free one), which
	// hides itself after its time; the round hitting a robot puts a hit effect there for a moment; a bazooka round's
	// blast stays its 3 s.
	[Fact]
	public void MuzzleFlashAndHitEffectsExpire()
	{
		PlayerActor p = CombatTests.SpawnPlayer(null, 1);
		SkillCacheManager cache = SkillCacheManager.Instance;
		GameMain.Instance.aiActorDict.Values.Single().transform.position = p.transform.position + new Vector3(0, 0, 8);
		Transform skills = SkillManager.Instance.transform, blasts = GameMain.Instance.bulletRoot.transform;
		CombatTests.Shoot(CombatTests.Give(p, "handgun", 15, 2), Vector2.zero);
		MuzzleEffect m = null;
		Assert.True(Harness.Until(() => (m = cache.handGunMuzzleCache.FirstOrDefault(x => x.gameObject.activeSelf)) != null, 1), "muzzle flash");
		Assert.NotSame(m, cache.GetHandGunMuzzleEffect());
		Assert.True(Harness.Until(() => !m.gameObject.activeSelf, 1), "flash gone");
		Assert.True(Harness.Until(() => skills.Find("effectHit(Clone)") != null, 1), "hit effect");
		Assert.True(Harness.Until(() => skills.Find("effectHit(Clone)") == null, 1), "hit effect gone");
		CombatTests.Shoot(CombatTests.Give(p, "bazooka", 3, 3), Vector2.zero);
		Assert.True(Harness.Until(() => blasts.Find("effectBazookaBlast(Clone)") != null, 1), "blast");
		EngineRunner.RunFrames(25, 0.1f);
		Assert.NotNull(blasts.Find("effectBazookaBlast(Clone)"));
		EngineRunner.RunFrames(6, 0.1f);
		Assert.Null(blasts.Find("effectBazookaBlast(Clone)"));
	}

	// J96: the role prefab's over-head HP bar fills by hp / global hp; a seat of the Title's room panel hides its spinner
	// when it takes a room item with the player's name, and shows it again when cleared.
	[Fact]
	public void HpBarAndRoomSlot()
	{
		PlayerActor p = CombatTests.SpawnPlayer(null);
		p.roleInfo.RefeshHp(25);
		Assert.Equal(0.25f, p.roleInfo.hpSpr.fillAmount);

		Harness.Load("Title");
		PhotonManager.instance.Connect();
		EngineRunner.Step(0.1f);
		PhotonNetwork.CreateRoom("r", null, null);
		Assert.True(Harness.Until(() => PhotonNetwork.room != null), "room");
		UIRoomNew room = UnityEngine.Object.FindObjectOfType<UITitle>().uiRoom;
		room.ShowRoomItem(1, "Bob");
		UIRoomLoading seat = room.itemsSlots[1];
		Assert.False(seat.loadingImg.gameObject.activeSelf || seat.loadingBG.gameObject.activeSelf);
		Assert.Equal("Bob", seat.GetComponentInChildren<UIRoomItem>(true).nickNameText.text);
		seat.ClearRoomItem();
		seat.ShowLoadingSpr();
		EngineRunner.Step(0.1f);
		Assert.True(seat.loadingImg.gameObject.activeSelf && seat.loadingBG.gameObject.activeSelf);
		Assert.Null(seat.GetComponentInChildren<UIRoomItem>(true));
	}
}
