/*
 * Plug-in stand-in: Photon PUN classic (1.x) PhotonNetwork, in-process with one local player, like
 * PUN's offline mode. Connecting changes the state at once; room operations, leaving and
 * disconnecting answer in the next frame: PhotonHandler (a hidden DontDestroyOnLoad object) runs the
 * queued answers in its Update and raises PUN's callbacks by name on every active
 * MonoBehaviour. The local player (ID 1) is the master client of every room it joins; nobody
 * else joins, so rooms named in JoinRoom do not exist and JoinOrCreateRoom always creates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public static class PhotonNetwork
{
	public static bool autoJoinLobby = true;
	public static bool automaticallySyncScene;
	public static bool isChinaRegion;
	public static ServerSettings PhotonServerSettings = new ServerSettings();

	private const float SerializeInterval = 0.1f;	// PUN's default sendRateOnSerialize (10/s)
	private const int LocalActorID = 1;

	private static readonly PhotonPlayer _player = new PhotonPlayer(true, LocalActorID, string.Empty);
	private static readonly Queue<PendingOp> _pending = new Queue<PendingOp>();
	private static readonly List<GameObject> _instantiated = new List<GameObject>();
	private static readonly Stopwatch _clock = Stopwatch.StartNew();
	private static ClientState _state = ClientState.PeerCreated;
	private static Room _room;
	private static PhotonHandler _handler;
	private static int _lastSubID;
	private static int _lastSceneViewID;
	private static int _ping;
	private static float _serializeTimer;

	static PhotonNetwork()
	{
		EngineRunner.Resetting += () =>
		{
			// An engine reset starts a new process for the plug-in too: disconnected, nothing pending, defaults.
			autoJoinLobby = true;
			automaticallySyncScene = isChinaRegion = false;
			PhotonServerSettings = new ServerSettings();
			_player.NickName = string.Empty;
			_pending.Clear();
			_instantiated.Clear();
			_state = ClientState.PeerCreated;
			_room = null;
			_handler = null;
			_lastSubID = _lastSceneViewID = _ping = 0;
			_serializeTimer = 0;
		};
	}

	public static bool connected
	{
		get { return _state != ClientState.PeerCreated && _state != ClientState.Disconnected; }
	}

	public static ClientState connectionStateDetailed
	{
		get { return _state; }
	}

	public static Room room
	{
		get { return _room; }
	}

	public static PhotonPlayer player
	{
		get { return _player; }
	}

	public static PhotonPlayer[] playerList
	{
		get { return _room == null ? new PhotonPlayer[0] : new PhotonPlayer[] { _player }; }
	}

	public static bool isMasterClient
	{
		get { return _room != null; }
	}

	/// <summary>Round trip of the last answered operation through the in-process queue, in ms.</summary>
	public static int GetPing()
	{
		return _ping;
	}

	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
	{
		if (connected)
		{
			Debug.LogWarning("ConnectToRegion() failed: already connected.");
			return false;
		}
		_state = ClientState.ConnectedToMasterserver;
		Enqueue(() =>
		{
			SendMonoMessage("OnConnectedToPhoton");
			OnMasterReached();
		});
		return true;
	}

	public static void Disconnect()
	{
		if (!connected)
			return;
		_state = ClientState.Disconnected;
		Enqueue(() =>
		{
			LeftRoom();
			SendMonoMessage("OnDisconnectedFromPhoton");
		});
	}

	public static bool JoinRoom(string roomName)
	{
		if (!CanEnterRoom("JoinRoom"))
			return false;
		_state = ClientState.Joining;
		Enqueue(() =>
		{
			if (_state != ClientState.Joining)
				return;
			_state = ClientState.ConnectedToMasterserver;
			SendMonoMessage("OnPhotonJoinRoomFailed", new object[] { new object[] { (short)32758, "Game does not exist" } });
		});
		return true;
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return CreateRoom(roomName, roomOptions, typedLobby);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanEnterRoom("CreateRoom"))
			return false;
		_state = ClientState.Joining;
		Enqueue(() =>
		{
			if (_state != ClientState.Joining)
				return;
			_room = new Room(roomName, roomOptions);
			_state = ClientState.Joined;
			SendMonoMessage("OnCreatedRoom");
			SendMonoMessage("OnJoinedRoom");
		});
		return true;
	}

	public static bool LeaveRoom(bool becomeInactive = true)
	{
		if (_state != ClientState.Joined)
		{
			Debug.LogWarning("PhotonNetwork.LeaveRoom() failed: not in a room.");
			return false;
		}
		_state = ClientState.Leaving;
		Enqueue(() =>
		{
			LeftRoom();
			if (_state != ClientState.Leaving)
				return;
			_state = ClientState.ConnectedToMasterserver;
			OnMasterReached();
		});
		return true;
	}

	public static void LoadLevel(string levelName)
	{
		SceneManager.LoadScene(levelName);
	}

	/// <summary>
	/// Clones the prefab from Resources inactive, gives its PhotonViews (one is added if it has
	/// none) the local owner and view ids actor * 1000 + n (1001, 1002, ...), then activates it, so
	/// Awake already sees them. Outside a room it fails and returns null, as PUN does.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		if (_room == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
			return null;
		}
		GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		bool active = prefab.activeSelf;
		prefab.SetActive(false);
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		prefab.SetActive(active);
		go.transform.position = position;
		go.transform.rotation = rotation;
		PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
		if (views.Length == 0)
			views = new PhotonView[] { go.AddComponent<PhotonView>() };
		foreach (PhotonView view in views)
		{
			view.owner = _player;
			view.viewID = _player.ID * 1000 + (++_lastSubID);
		}
		_instantiated.Add(go);
		EnsureHandler();
		go.SetActive(active);
		return go;
	}

	internal static int AllocateSceneViewID()
	{
		return ++_lastSceneViewID;
	}

	/// <summary>Runs an RPC locally: every component of the view's GameObject with a matching [PunRPC] method.</summary>
	internal static void ExecuteRpc(PhotonView view, string methodName, object[] parameters)
	{
		if (_room == null)
		{
			Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" is dropped.");
			return;
		}
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo method = FindMethod(mb.GetType(), methodName, parameters, true);
			if (method == null)
				continue;
			found = true;
			try
			{
				method.Invoke(mb, FillOptional(method, parameters));
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
		if (!found)
			Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute for these parameters.");
	}

	/// <summary>PhotonHandler.Update: answers the queued operations, then serializes the views.</summary>
	internal static void Tick()
	{
		while (_pending.Count > 0 && _pending.Peek().frame < Time.frameCount)
		{
			PendingOp op = _pending.Dequeue();
			_ping = (int)(_clock.ElapsedMilliseconds - op.sentMs);
			op.answer();
		}
		_serializeTimer += Time.deltaTime;
		if (_room == null || _serializeTimer < SerializeInterval)
			return;
		_serializeTimer = 0;
		foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType<PhotonView>())
		{
			if (view == null || !view.isMine)
				continue;
			PhotonStream stream = new PhotonStream(true, null);
			object[] args = { stream, new PhotonMessageInfo() };
			foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
			{
				MethodInfo method = FindMethod(mb.GetType(), "OnPhotonSerializeView", args, false);
				if (method != null)
					Call(mb, method, args);
			}
		}
	}

	private static bool CanEnterRoom(string operation)
	{
		if (_state == ClientState.ConnectedToMasterserver)
			return true;
		Debug.LogError(operation + " failed: client is not connected to the master server or is in a room (" + _state + ").");
		return false;
	}

	private static void OnMasterReached()
	{
		SendMonoMessage("OnConnectedToMaster");
		if (autoJoinLobby)
			SendMonoMessage("OnJoinedLobby");
	}

	private static void LeftRoom()
	{
		if (_room == null)
			return;
		foreach (GameObject go in _instantiated)
		{
			if (go != null)
				UnityEngine.Object.Destroy(go);
		}
		_instantiated.Clear();
		_room = null;
		SendMonoMessage("OnLeftRoom");
	}

	private static void Enqueue(Action op)
	{
		EnsureHandler();
		_pending.Enqueue(new PendingOp { frame = Time.frameCount, sentMs = _clock.ElapsedMilliseconds, answer = op });
	}

	/// <summary>An operation's answer, run in the first frame after the one that sent it.</summary>
	private class PendingOp
	{
		public int frame;
		public long sentMs;
		public Action answer;
	}

	private static void EnsureHandler()
	{
		if (_handler != null)
			return;
		GameObject go = new GameObject("PhotonMono");
		UnityEngine.Object.DontDestroyOnLoad(go);
		_handler = go.AddComponent<PhotonHandler>();
	}

	/// <summary>PUN's SendMonoMessage: calls the method on every active MonoBehaviour that has it.</summary>
	private static void SendMonoMessage(string methodName, params object[] args)
	{
		foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
		{
			if (mb == null)
				continue;
			MethodInfo method = FindMethod(mb.GetType(), methodName, args, false);
			if (method != null)
				Call(mb, method, args);
		}
	}

	/// <summary>Like Unity's messages: an exception is logged and the other receivers still run.</summary>
	private static void Call(UnityEngine.MonoBehaviour target, MethodInfo method, object[] args)
	{
		try
		{
			method.Invoke(target, args);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogError(e.InnerException);
		}
	}

	private static MethodInfo FindMethod(Type type, string methodName, object[] args, bool rpc)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (; type != null && type != typeof(UnityEngine.MonoBehaviour); type = type.BaseType)
		{
			foreach (MethodInfo method in type.GetMethods(flags))
			{
				if (method.Name == methodName && (!rpc || method.IsDefined(typeof(PunRPC), true)) && Matches(method.GetParameters(), args))
					return method;
			}
		}
		return null;
	}

	private static bool Matches(ParameterInfo[] ps, object[] args)
	{
		if (args.Length > ps.Length)
			return false;
		for (int i = 0; i < ps.Length; i++)
		{
			if (i >= args.Length ? !ps[i].IsOptional : args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i]))
				return false;
		}
		return true;
	}

	private static object[] FillOptional(MethodInfo method, object[] args)
	{
		ParameterInfo[] ps = method.GetParameters();
		object[] all = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
			all[i] = i < args.Length ? args[i] : ps[i].DefaultValue;
		return all;
	}
}

/// <summary>The hidden object that drives PhotonNetwork each frame (PUN has one by this name).</summary>
public class PhotonHandler : UnityEngine.MonoBehaviour
{
	private void Update()
	{
		PhotonNetwork.Tick();
	}
}
