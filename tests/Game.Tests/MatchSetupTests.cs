// Matchmaking, room and match setup (issue 9, J27-J30, J43, J44, J63, J65, J66, J70): the Title's lobby
// against the server stand-in, BattleBegin, the room and the Map scene's load, then GameMain's setup of the
// player, the seeded loot and ring, the robots, the Photon stream and the reconnects, in the program's own Map
// scene with its seats, robot spots and loot spots.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ProtoCode;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[Collection("server")]
public class MatchSetupTests
{
	readonly ServerProcess _server;

	public MatchSetupTests(ServerFixture fixture)
	{
		_server = fixture.Server;
	}

	/// <summary>A match as BattleBegin leaves it for a lone player (AI mode) with the given seed and robots: boot against
	/// the server stand-in to Login (managers, settings, tables), then the program's Map scene loaded.</summary>
	GameMain StartMatch(int seed, int robots)
	{
		Assert.True(Harness.BootToLogin(_server));
		PlayerData pd = PlayerData.Instance;
		pd.nickName = "me";
		pd.role_mine = new ProtoCode.RoleInfo { modelID = "normal_man" };
		pd.role_mine.props.AddRange(new[] { 1, 0, 0, 0 });
		pd.roomPlayerCount = 1;
		pd.robotNum = robots;
		pd.randomSpeed = seed;
		pd.isAIModel = true;
		Harness.Load("Map");
		EngineRunner.Step(0.1f);
		return GameMain.Instance;
	}

	static void Push(ProtocolCommand cmd, ProtoBuf.IExtensible msg)
	{
		Queue<Event_NetMessageData> q = SocketManager.Instance.netMessageDataQueue;
		lock (q) q.Enqueue(new Event_NetMessageData { _eventType = cmd, _eventData = SocketManager.ProtoBuf_Serializer(msg) });
	}

	static object[] Serialize(PlayerActor p)
	{
		var stream = new PhotonStream(true, null);
		typeof(PlayerActor).GetMethod("OnPhotonSerializeView", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p, new object[] { stream, new PhotonMessageInfo() });
		return stream.ToArray();
	}

	static void Deserialize(PlayerActor p, object[] data)
	{
		typeof(PlayerActor).GetMethod("OnPhotonSerializeView", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p, new object[] { new PhotonStream(false, data), new PhotonMessageInfo() });
	}

	// J27: Play sends EnterLobby, the lobby counts down from the server's matchWillTime; Back sends LeaveLobby and its
	// reply hides the lobby (no BattleBegin follows).
	[Fact]
	public void LobbyCountsDownAndBackLeavesQueue()
	{
		LoginTests.FastLoginToTitle(_server);
		UITitle title = Object.FindObjectOfType<UITitle>();
		UILobby lobby = title.uiLobby;
		title.PlayGameOnClick();
		Assert.True(Harness.Until(() => lobby.gameObject.activeSelf), "lobby shown");
		string first = lobby.needWaitTimeText.text;
		Assert.Contains("00:02", first);
		Assert.True(Harness.Until(() => lobby.needWaitTimeText.text != first, 3), "countdown");
		Assert.Contains("00:01", lobby.needWaitTimeText.text);
		lobby.OnBackClick();
		Assert.True(Harness.Until(() => !lobby.gameObject.activeSelf), "lobby hidden");
		Assert.False(Harness.Until(() => title.uiRoom.gameObject.activeSelf, 3), "no battle after leaving");
	}

	// J28 J29 J43: the server's BattleBegin for a lone player fills the room fields (9 robots for 10 seats), the room
	// loads the Map in AI mode and GameMain spawns the player, the loot, the ring and the robots with the HUD counters.
	[Fact]
	public void BattleBeginLoadsMapAndSetsUpMatch()
	{
		LoginTests.FastLoginToTitle(_server);
		Object.FindObjectOfType<UITitle>().PlayGameOnClick();
		Assert.True(Harness.Until(() => GameMain.Instance != null && GameMain.Instance.localPlayerActor != null && SceneManager.GetActiveScene().name == "Map", 20),
			"match; errors: " + string.Join(" | ", Harness.Errors));
		EngineRunner.Step(0.1f);
		PlayerData pd = PlayerData.Instance;
		GameMain gm = GameMain.Instance;
		Assert.Equal(new object[] { 1, 0, 9, true }, new object[] { pd.roomPlayerCount, pd.roomPos, pd.robotNum, pd.isAIModel });
		Assert.False(string.IsNullOrEmpty(pd.roomName));
		Assert.Equal(pd.nickName, gm.localPlayerActor.roleData.nickName);
		Assert.Equal(9999, gm.localPlayerActor.roleData.id);
		Assert.Equal(9, gm.aiActorDict.Count);
		Assert.NotEmpty(gm.mapCellDict);
		Assert.Equal(3, Singleton<PoisonRingManager>.Instance.bigPosList.Count);
		Assert.Equal("10", gm.aliveNumText.text);
		Assert.DoesNotContain(Harness.Errors, e => new[] { "GameMain", "Actor", "MapCell", "UIRoomNew", "PoisonRing" }.Any(e.Contains));
	}

	// J29 J30: BattleBegin for a two-player room: Photon joins or creates the room named after it with the nickname
	// "nick,seat", the seat shows the room item, the master counts the loading finishes and both start the Map.
	[Fact]
	public void TwoPlayerRoomJoinsPhotonAndStartsTogether()
	{
		LoginTests.FastLoginToTitle(_server);
		UIRoomNew room = Object.FindObjectOfType<UITitle>().uiRoom;
		Push(ProtocolCommand.protobuf_BattleBegin, new S2CBattleBegin { roomID = 77, pos = 1, roomPersonCount = 2, robotCountNum = 6, randomSeed = 5 });
		Assert.True(Harness.Until(() => PhotonNetwork.room != null), "room joined");
		Assert.Equal("77", PhotonNetwork.room.Name);
		Assert.Equal(PlayerData.Instance.nickName + ",1", PhotonNetwork.player.NickName);
		Assert.Equal(EnumPhotonState.Room, PhotonManager.instance.curPhotonState);
		Assert.True(Harness.Until(() => room.itemsSlots[1].GetComponentInChildren<UIRoomItem>() != null), "room item");
		Assert.Equal(PlayerData.Instance.nickName, room.itemsSlots[1].GetComponentInChildren<UIRoomItem>().nickNameText.text);
		Assert.True(Harness.Until(() => room.loadingText.text == "100%"), "loaded");
		Assert.Equal("Title", SceneManager.GetActiveScene().name);
		Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Map", 20), "map after the start wait");
		EngineRunner.Step(0.1f);
		Assert.Equal(4, GameMain.Instance.aiActorDict.Count);
	}

	// J30: a Photon drop while waiting in the room: reconnect, the rejoin fails (the room is gone) and the room is
	// created again; during a match the failed rejoin ends it and goes back to Title.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PhotonDropRejoinsRoomOrLeavesMatch(bool inMatch)
	{
		GameMain gm = StartMatch(3, 1);
		PlayerData.Instance.isAIModel = false;
		PhotonManager pm = PhotonManager.instance;
		pm.default_room = "r1";
		pm.curPhotonState = inMatch ? EnumPhotonState.Game : EnumPhotonState.Room;
		pm.Connect();
		EngineRunner.Step(0.1f);
		pm.JoinDefaultRoom();
		Assert.True(Harness.Until(() => PhotonNetwork.room != null), "room");
		PhotonNetwork.Disconnect();
		EngineRunner.Step(0.1f);
		if (inMatch)
		{
			Assert.True(gm.netReconnected.activeSelf);
			Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Title"), "back to Title");
			Assert.Null(PhotonNetwork.room);
		}
		else
		{
			Assert.True(Harness.Until(() => PhotonNetwork.room != null), "room again");
			Assert.Equal("r1", PhotonNetwork.room.Name);
		}
	}

	// J43 J44: the seed decides the loot and the ring: the same seed gives the same items on the same slots and the
	// same ring centres, the first ring starting at (200, 15.05, 200).
	[Theory]
	[InlineData(11, 12)]
	[InlineData(2024, 99)]
	public void SameSeedGivesSameLootAndRing(int seed, int other)
	{
		System.Func<int, string> run = s =>
		{
			GameMain gm = StartMatch(s, 2);
			PoisonRingManager ring = Singleton<PoisonRingManager>.Instance;
			Assert.Equal(new Vector3(200, 15.05f, 200), ring.bigPosList[0]);
			return string.Join(",", gm.mapCellDict.OrderBy(p => p.Key).Select(p => p.Value.itemData.id + "@" + p.Value.transform.position.x))
				+ "|" + string.Join(",", ring.smallPosList);
		};
		string a = run(seed);
		Assert.Equal(a, run(seed));
		Assert.NotEqual(a, run(other));
	}

	// J44: map-item sync: a drop gets the next free id from the master and is put on the map, a removal takes it away,
	// and the RPCs from another client put and remove items the same way.
	[Fact]
	public void DropsAndRemovalsSyncMapItems()
	{
		GameMain gm = StartMatch(4, 0);
		int n = gm.mapCellDict.Count;
		gm.DropReplaceWeapon(new Vector3(5, 0, 5), "rifle", 30);
		MapCell drop = gm.mapCellDict[n + 1];
		Assert.Equal(new object[] { "rifle", 30, 15.23f }, new object[] { drop.itemData.id, drop.num, drop.transform.position.y });
		gm.RemoveItemToMap(n + 1);
		EngineRunner.Step(0.1f);
		Assert.False(gm.mapCellDict.ContainsKey(n + 1));
		Assert.True(drop == null);
		PhotonManager.instance.Connect();
		EngineRunner.Step(0.1f);
		PhotonNetwork.CreateRoom("r", null, null);
		Assert.True(Harness.Until(() => PhotonNetwork.room != null), "room");
		gm.photonView.RPC("PutItemToMapRPC", PhotonTargets.All, 500, "grenade", Vector3.one, 2, true, "");
		Assert.Equal(new Vector3(2, 2, 2), gm.mapCellDict[500].transform.localScale);
		gm.photonView.RPC("RemoveItemToMapRPC", PhotonTargets.All, 500);
		Assert.False(gm.mapCellDict.ContainsKey(500));
	}

	// J63: robots in AI mode: one per name, ids after the room's players, each at its shuffled spawn point, with a
	// robot type from the table and the weapons of that type's equipment plus roll.
	[Theory]
	[InlineData(7, 3)]
	[InlineData(8, 9)]
	public void RobotsSpawnWithTypesAndEquipment(int seed, int robots)
	{
		GameMain gm = StartMatch(seed, robots);
		Assert.Equal(Enumerable.Range(1, robots), gm.aiActorDict.Keys.OrderBy(k => k));
		Assert.Equal(robots, gm.aiActorDict.Values.Select(a => a.roleData.nickName).Distinct().Count());
		foreach (AIActor ai in gm.aiActorDict.Values)
		{
			Assert.True(ai.isLocAI);
			Assert.Equal(9999, ai.roleData.masterID);
			string gun = ai.robotTypeData.equip == "1" ? "handgun" : "rifle";
			Assert.Equal(new[] { "fist", gun, "roll" }.OrderBy(x => x), ai.weaponDataDict.Keys.OrderBy(x => x));
			Assert.Contains(gm.playerPosRoot.GetComponentsInChildren<PlayerBirthInfo>(), b => b.transform.position == ai.transform.position);
		}
	}

	// J65 J66: the owner's stream carries its action, HP, position and its robots; a remote copy of that player reads
	// it: HP and the target position, hidden at the zero position, and the robots' HP and positions.
	[Fact]
	public void PlayerStreamCarriesStateAndRobots()
	{
		GameMain gm = StartMatch(5, 2);
		PlayerActor me = gm.localPlayerActor;
		PlayerData.Instance.isAIModel = false;
		me.aiIdList.AddRange(gm.aiActorDict.Keys);
		me.transform.position = new Vector3(30, 15, 40);
		me.roleData.propDict[RolePropKey.Hp] = (EvroLio.RuntimeDataProtection.EncryptInt)77;
		AIActor bot = gm.aiActorDict[1];
		bot.actor.myTransform.position = new Vector3(1, 2, 3);
		bot.roleData.propDict[RolePropKey.Hp] = (EvroLio.RuntimeDataProtection.EncryptInt)55;
		object[] data = Serialize(me);
		Assert.Equal(new object[] { 2, 1, 1 }, new[] { data[5], data[6], data[7] });

		bot.roleData.propDict[RolePropKey.Hp] = (EvroLio.RuntimeDataProtection.EncryptInt)100;
		GameObject prefab = Resources.Load<GameObject>("Prefabs/Role/PlayerRole");
		prefab.SetActive(false);
		PlayerActor remote = Object.Instantiate(prefab).GetComponent<PlayerActor>();
		PhotonView view = remote.GetComponent<PhotonView>();
		view.viewID = 2001;
		typeof(PhotonView).GetProperty("owner").SetValue(view, new PhotonPlayer(false, 2, "other,1"));
		remote.gameObject.SetActive(true);
		Assert.Same(remote, gm.serverPlayerActorDict[2001]);
		Assert.Equal("other", remote.roleData.nickName);
		Deserialize(remote, data);
		Assert.Equal(77, (int)remote.roleData.propDict[RolePropKey.Hp]);
		Assert.Equal(new Vector3(30, 15, 40), remote.curPos);
		Assert.Equal(55, (int)bot.roleData.propDict[RolePropKey.Hp]);
		Assert.Equal(new Vector3(1, 2, 3), bot.curPos);
		data[2] = Vector3.zero;
		Deserialize(remote, data);
		Assert.False(remote.gameObject.activeSelf);
	}

	// J70: during a match the socket drops: the next send reconnects and GameLogicManager restarts the socket; Photon
	// rejoins and the player is spawned again through PhotonNetwork.Instantiate with the same role data and a new id.
	[Fact]
	public void ReconnectKeepsSocketAndRespawnsPlayer()
	{
		LoginTests.FastLoginToTitle(_server);
		PlayerData.Instance.robotNum = 1;
		Harness.Load("Map");
		EngineRunner.Step(0.1f);
		GameMain gm = GameMain.Instance;
		Harness.StopSocket();
		Assert.False(SocketManager.Instance.IsConnceted);
		SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetCurrentRank, new C2SGetCurrentRank { type = 5 });
		Assert.True(Harness.Until(() => SocketManager.Instance.IsConnceted), "socket reconnected");

		PhotonNetwork.CreateRoom("r", null, null);
		Assert.True(Harness.Until(() => PhotonNetwork.room != null), "room");
		PlayerActor old = gm.localPlayerActor;
		RoleData role = old.roleData;
		old.transform.position = old.curPos = new Vector3(12, 15, 34);
		gm.DroppedReConnect();
		Assert.NotSame(old, gm.localPlayerActor);
		Assert.Same(role, gm.localPlayerActor.roleData);
		Assert.True(role.id > 1000);
		Assert.Equal(new Vector3(12, 15, 34), gm.localPlayerActor.transform.position);
	}
}
