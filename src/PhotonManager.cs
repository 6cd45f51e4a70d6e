/*
 * Keeps a Photon PUN client connected and inside one fixed room, and rejoins that room after a
 * drop. Awake configures PUN and publishes the component as the static instance. Connect picks a
 * cloud region from PlayerData and connects, and JoinDefaultRoom enters or creates the room. When
 * the link drops, OnDisconnectedFromPhoton marks the drop and reconnects, Update sends a single
 * JoinRoom once the client is back at the master server, and OnJoinedRoom finishes the recovery
 * through GameMain. Most entry points return at once while PlayerData reports AI mode, so no
 * recovery happens then.
 */
using UnityEngine;
using Photon;

/// <summary>
/// 完成对Photon服务器的相关操作
/// 1. 创建和加入默认房间
/// </summary>
public class PhotonManager : Photon.PunBehaviour {

    /// <summary>
    /// Steers the recovery paths: None means a drop is not treated as an interruption, and Game
    /// changes both the join-failure handling and the outcome after a rejoin.
    /// </summary>
    public EnumPhotonState curPhotonState;
    public string game_version = "0.1";
    public string default_room = "room_pwt";

    //静态实例
    private static PhotonManager _instance;
    /// <summary>
    /// Assigned in Awake and not cleared in this class; it stays null until Awake has run.
    /// </summary>
    public static PhotonManager instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// Set when a drop happens while curPhotonState is not None; cleared only in OnJoinedRoom, once
    /// a rejoin in the Game state reaches GameMain.
    /// </summary>
    private bool _isDisconnected;
    /// <summary>
    /// Lets Update send JoinRoom only once per reconnection; it is cleared when the client reaches
    /// the Joined state, so a later drop can trigger a new join.
    /// </summary>
    private bool _isReSendJoinRoom;
    void Awake()
    {
        // PunBehaviour CONFIG SETTINGS
        // 我们并不需要加入默认类型的大厅来得到房间列表，我们只是简单的加入或者创建一个房间。
        PhotonNetwork.autoJoinLobby = false;
        // 我们使用PhotonNetwork.LoadLevel()，所以所有的客户端都会和主客户端自动的同步。
        PhotonNetwork.automaticallySyncScene = true;

        // The static instance points at whichever PhotonManager woke last.
        _instance = this;
    }

    // Use this for initialization
    void Start () {
	}
    private void ReConncet()
    {
        if (!PhotonNetwork.connected)
        {
            Connect();
        }
    }

    private void Update()
    {
        if (PlayerData.Instance.isAIModel)
        {
            return;
        }

        // Update runs every frame, so the flag check keeps the rejoin from being sent again while
        // that request is still pending at the master server.
        if (_isDisconnected && PhotonNetwork.connectionStateDetailed == ClientState.ConnectedToMasterserver && !_isReSendJoinRoom)
        {
            PhotonNetwork.JoinRoom(default_room);
            _isReSendJoinRoom = true;
        }


        if (PhotonNetwork.connectionStateDetailed == ClientState.Joined && _isReSendJoinRoom)
        {
            _isReSendJoinRoom = false;
        }
    }

    public override void OnConnectedToPhoton()
    {
        Debug.Log(string.Format("Connected to Photon."));
    }
    public override void OnDisconnectedFromPhoton()
    {
        if (PlayerData.Instance.isAIModel)
        {
            return;
        }

        // ReConncet below still runs when the state is None; only the reconnect notice and the
        // rejoin marker are skipped.
        if (curPhotonState != EnumPhotonState.None)
        {
            _isDisconnected = true;
            if (GameMain.Instance != null)
            {
                GameMain.Instance.ShowNetReconnected();
            }
        }
        ReConncet();
    }
    public override void OnConnectedToMaster()
    {
        Debug.Log("Connected to Master. Joinging default room...");
    }
    public override void OnJoinedLobby()
    {
        Debug.Log("Lobby joined.");
    }

    // 连接photon
    public void Connect()
    {
        if (!PhotonNetwork.connected)
        {
            Debug.Log("Connecting to Photon server...");

            string appId = PlayerData.Instance.photonAppId;

            PhotonNetwork.isChinaRegion = false;
            // EU is the fallback for any region value not listed in the switch; isChinaRegion is
            // reset to false first, so a previous China connection does not carry over.
            CloudRegionCode regionCode = CloudRegionCode.eu;
            switch (PlayerData.Instance.photonRegion)
            {
                case EnumPhotonRegion.Us:
                    regionCode = CloudRegionCode.us;
                    break;
                case EnumPhotonRegion.Asia:
                    regionCode = CloudRegionCode.asia;
                    break;
                case EnumPhotonRegion.China:
                    PhotonNetwork.isChinaRegion = true;
                    regionCode = CloudRegionCode.cn;
                    break;
            }

            // The AppID is written into the server settings before ConnectToRegion is called.
            PhotonNetwork.PhotonServerSettings.AppID = appId;
            PhotonNetwork.ConnectToRegion(regionCode, game_version);
        }
    }
    // 加入默认房间，如果默认房间不存在，将会自动创建一个默认房间
    public void JoinDefaultRoom()
    {
        if (PlayerData.Instance.isAIModel)
        {
            return;
        }

        // Asks for a capacity of 20 players, the same capacity the fallback CreateRoom uses.
        PhotonNetwork.JoinOrCreateRoom(default_room, new RoomOptions() { MaxPlayers = 20 }, null);
    }
    // 加入房间失败时，调用
    public override void OnPhotonJoinRoomFailed(object[] cause)
    {
        if (PlayerData.Instance.isAIModel)
        {
            return;
        }

        // Outside a game, a failed join falls back to creating the room. During a game the session
        // is abandoned: game data is cleared, the game is reset and the title scene is loaded.
        if (curPhotonState != EnumPhotonState.Game)
        {
            PhotonNetwork.CreateRoom(default_room, new RoomOptions() { MaxPlayers = 20 }, null);
        }
        else
        {
            GameMain.Instance.ClearData(true);
            GameMain.Instance.ResetGame();
            PhotonNetwork.LoadLevel(Const.SceneTitle);
        }
    }
    // 加入随机房间匹配房间条件失败时，调用
    public void OnPhotonRandomJoinFailed()
    {
        Debug.LogError(string.Format("Error: Can't join random room (none found)."));
    }
    // 创建房间时，调用
    public override void OnCreatedRoom()
    {
        Debug.Log("OnCreatedRoom");
    }
    // 加入到房间，当本地客户端完整的建立了一个房间，这时会调用此方法。
    public override void OnJoinedRoom()
    {
        if (PlayerData.Instance.isAIModel)
        {
            return;
        }

        if (_isDisconnected && curPhotonState == EnumPhotonState.Game)
        {
            if (GameMain.Instance != null)
            {
                GameMain.Instance.HideNetReconnected();
                _isDisconnected = false;
                // Example: with three players still in the room the game resumes through
                // DroppedReConnect; with two or fewer it ends as a loss with an empty message.
                if (PhotonNetwork.room.PlayerCount > 2)
                {
                    GameMain.Instance.DroppedReConnect();
                }
                else
                {
                    GameMain.Instance.GameResult(false, string.Empty);
                }
            }
        }
    }

    void OnGUI()
    {
    }
}
