/*
 * Game-flow state that outlives scenes, and the socket jobs no screen owns. It carries the result
 * screens' flags to the title screen (isRestGame: join the lobby again; isShowGoogleAD: an
 * interstitial is due) and the red-dot set (redDots). It shows the server's ErrorCode pushes, applies
 * its UpProps pushes to PlayerData and raises PlayerData's refresh callbacks, finishes a socket
 * reconnect on the main thread (SocketManager.DoReconnectEvent) and sends the C2SPING heartbeat
 * every Const.HeartPingTime seconds while the socket is connected.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoCode;

public class GameLogicManager : Singleton<GameLogicManager>
{
	public bool isRestGame;

	public bool isShowGoogleAD;

	public Dictionary<int, int> redDots = new Dictionary<int, int>();

	// Seconds since the last heartbeat.
	float _pingTime;

	void Awake()
	{
		// A second pass through the launcher scene keeps the first manager.
		if (Instance != null && Instance != this)
		{
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		if (Instance != this)
		{
			return;
		}
		Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ErrorCode, CallBack_Protobuf_ErrorCode);
		Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UpProps, CallBack_Protobuf_UpProps);
	}

	void Update()
	{
		SocketManager socketManager = SocketManager.Instance;
		// The socket thread reconnects, the threads are restarted here.
		if (socketManager.isReConnectSucessful)
		{
			socketManager.isReConnectSucessful = false;
			socketManager.DoReconnectEvent();
		}

		if (!socketManager.IsConnceted)
		{
			_pingTime = 0;
			return;
		}
		_pingTime += Time.deltaTime;
		if (_pingTime >= Const.HeartPingTime)
		{
			_pingTime = 0;
			socketManager.SendMessage(ProtocolCommand.protobuf_Ping, new C2SPING());
		}
	}

	/// <summary>
	/// Called by SocketManager.DoReconnectEvent before the socket threads restart: the heartbeat
	/// starts over on the new connection.
	/// </summary>
	public void ReconnectionGame()
	{
		Debug.Log("[GameLogicManager] Socket reconnected.");
		_pingTime = 0;
	}

	// The server answers a refused request with this push instead of the reply.
	void CallBack_Protobuf_ErrorCode(byte[] _msgData)
	{
		S2CErrorCode msg = SocketManager.ProtoBuf_Deserialize<S2CErrorCode>(_msgData);
		Debug.LogError("[GameLogicManager] Server error code: " + msg.errorCode);
		Singleton<UIMessageBox>.Instance.StopLoadingMessage();
		Singleton<UIMessageBox>.Instance.ShowErrorMessage(msg.errorCode);
	}

	// Props in the order level, exp, gold, slot 3; the gold change goes to the info callback.
	void CallBack_Protobuf_UpProps(byte[] _msgData)
	{
		S2CUpProps msg = SocketManager.ProtoBuf_Deserialize<S2CUpProps>(_msgData);
		PlayerData playerData = PlayerData.Instance;
		int oldGold = playerData.gold;
		playerData.SetPropData(msg.prop);

		if (playerData.OnRefreshPlayerPropCallback != null)
		{
			playerData.OnRefreshPlayerPropCallback();
		}
		if (playerData.OnRefreshPlayerInfoCallback != null)
		{
			playerData.OnRefreshPlayerInfoCallback(playerData.gold, playerData.gold - oldGold);
		}
		if (playerData.OnRefreshPlayerGoldCallback != null)
		{
			playerData.OnRefreshPlayerGoldCallback(playerData.gold);
		}
	}
}
