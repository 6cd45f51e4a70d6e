/*
 * Drives the room screen before a match. JoinRoom calls InitData, which picks single-player AI
 * mode and fills aiNameList when roomPlayerCount is 1. Otherwise it sets up Photon and publishes
 * the player's NickName as "name,roomPos" before connecting or joining. Update then puts each room
 * player in the slot given by that NickName, loads Const.SceneMap asynchronously with activation
 * held back, and advances the progress bar one percent per frame. In AI mode the scene activates
 * at 100%; online, the master client counts load reports, tells everyone to start, and a
 * ten-second wait activates the scene anyway.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class UIRoomNew : Photon.MonoBehaviour 
{
    /// <summary>
    /// Filled lazily by itemsSlots; a slot's index is the room position used by ShowRoomItem.
    /// </summary>
    private UIRoomLoading[] _itemsSlots;

    public Image loadingBG;
    public Image loadingBar;
    public Image loadingFlag;
    public Text loadingText;
    public GameObject scrollRect;
    public GameObject loadingInfo;

    AsyncOperation async;
    bool _isLoadingMap = false;
    bool _isLoadingFinish = false;
    /// <summary>
    /// Counts seconds after this client finishes loading online. Reaching 10 activates the scene,
    /// and StartGameLoc jumps it straight to 10.
    /// </summary>
    float _finishWaitTime = 0;
    int _loadingFinishNum = 0;
    float _costTime = 0;
    bool _isInit = false;
    /// <summary>
    /// The displayed percent, which rises by at most one step per frame toward the real progress.
    /// </summary>
    int _nowprocess;

	public UIRoomLoading[] itemsSlots
    {
        get
        {
            if (_itemsSlots == null)
            {
                List<UIRoomLoading> idsList = new List<UIRoomLoading>();
                // Passing true includes inactive slots, so hidden slots still get an index; the
                // array is built once and then reused.
                var idsListTmp = gameObject.GetComponentsInChildren<UIRoomLoading>(true);
                foreach (var v in idsListTmp)
                {
                    idsList.Add(v);
                }
                _itemsSlots = idsList.ToArray();
            }
            return _itemsSlots;
        }
    }

    IEnumerator LoadScene()
    {
        _isLoadingMap = true;
        loadingInfo.SetActive(true);
        loadingBar.fillAmount = 0;
        loadingText.text = "0%";
        async = SceneManager.LoadSceneAsync(Const.SceneMap);
        // With allowSceneActivation false, the load stops at progress 0.9 and the scene stays
        // inactive until Update sets the flag to true.
        async.allowSceneActivation = false;

        yield return async;
    }

    void InitData()
    {
        _isLoadingMap = false;
        _isLoadingFinish = false;
        _finishWaitTime = 0;
        _loadingFinishNum = 0;
        _costTime = 0;
        loadingInfo.gameObject.SetActive(false);

        PlayerData.Instance.isAIModel = false;
        if (PlayerData.Instance.roomPlayerCount == 1)
        {
            PlayerData.Instance.isAIModel = true;
            scrollRect.SetActive(false);
            InitAIPlayerInRoom();

            loadingBG.gameObject.SetActive(true);
        }
        else
        {
            loadingBG.gameObject.SetActive(false);
            PhotonManager.instance.curPhotonState = EnumPhotonState.Room;
            scrollRect.SetActive(true);
            PhotonManager.instance.default_room = PlayerData.Instance.roomName;
            // Update splits this "name,pos" format to place each player in a slot.
            PhotonNetwork.player.NickName = PlayerData.Instance.nickName + "," + PlayerData.Instance.roomPos;
        }

        _isInit = true;
    }

    public void JoinRoom()
    {
        InitData();
        if (!PlayerData.Instance.isAIModel)
        {
            if (!PhotonNetwork.connected)
            {
                PhotonManager.instance.Connect();
            }
            else
            {
                PhotonManager.instance.JoinDefaultRoom();
            }
        }
    }

    [PunRPC]
    public void LoadingFinishPRC()
    {
        // Runs on the master client, which also receives its own report from Update. When the
        // reports equal the room's player count, the master starts locally and relays StartGameRPC
        // to everyone else.
        _loadingFinishNum++;
        if (_loadingFinishNum == PhotonNetwork.room.PlayerCount)
        {
            StartGameLoc();

            //通知其他玩家开始游戏
            photonView.RPC("StartGameRPC", PhotonTargets.Others);
        }
    }

    [PunRPC]
    public void StartGameRPC()
    {
        StartGameLoc();
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
    }

    public void StartGameLoc()
    {
        // Ignored until this client has finished loading itself. A client still loading when
        // StartGameRPC arrives falls back to the ten-second wait once it finishes.
        if (_isLoadingFinish)
        {
            _finishWaitTime = 10;
        }
    }


    #region 网络监听事件

    //切换主机
    public void OnMasterClientSwitched(PhotonPlayer player)
    {
    }

    //当有玩家连接到服务器
    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
    }

    //当有玩家断开连接到服务器
    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
    }

    //进入房间后的调用
    public void OnJoinedRoom()
    {
        ShowRoomItem(PlayerData.Instance.roomPos, PlayerData.Instance.nickName);

        if (PhotonNetwork.isMasterClient && PlayerData.Instance.roomPlayerCount == 1)
        {
            InitAIPlayerInRoom();
        }
    }

    #endregion

    public void ShowRoomItem(int id, string name)
    {
        if (id < 0 || id >= itemsSlots.Length)
            return;

        itemsSlots[id].HideLoadingSpr();

        // Update calls this every second for every player, so a slot that already holds a RoomItem
        // clone is left alone; the check relies on the "(Clone)" suffix Instantiate adds.
        if (itemsSlots[id].transform.Find("RoomItem(Clone)") != null)
            return;

        GameObject item = Instantiate(Resources.Load(Const.prefab_room_item)) as GameObject;

        if (item != null)
        {
            var roomUIItem = item.GetComponent<UIRoomItem>();
            roomUIItem.gameObject.SetActive(true);
            roomUIItem.RefreshItem(name);
            // Setting parent keeps the world position, so local position and scale are reset
            // afterwards to seat the item in the slot.
            roomUIItem.transform.parent = itemsSlots[id].transform;
            roomUIItem.transform.localPosition = Vector3.zero;
            roomUIItem.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    int curAIIndex;
    void InitAIPlayerInRoom()
    {
        PlayerData.Instance.isAIModel = true;

        PlayerData.Instance.aiNameList.Clear();

        // Fills robotNum + 1 names, with the local nickname at index roomPos and distinct random
        // robot names everywhere else. For example, robotNum 3 and roomPos 1 give [robot,
        // nickname, robot, robot]. A repeated robot name is redrawn, so the loop depends on enough
        // distinct names being available.
        while (PlayerData.Instance.aiNameList.Count <= PlayerData.Instance.robotNum)
        {
            if (curAIIndex == PlayerData.Instance.roomPos)
            {
                PlayerData.Instance.aiNameList.Add(PlayerData.Instance.nickName);
                curAIIndex++;
            }
            else
            {
                string robotNickName = Singleton<DataManager>.Instance.GetRandomRobotNickName();
                if (!PlayerData.Instance.aiNameList.Contains(robotNickName))
                {
                    PlayerData.Instance.aiNameList.Add(robotNickName);
                    curAIIndex++;
                }
            }
        }
    }

    private void Update()
    {
        if (!_isInit)
            return;
        if(!_isLoadingMap)
        {
            if (!PlayerData.Instance.isAIModel)
            {
                _costTime += Time.deltaTime;
                // Online, the slot refresh and the load start happen on one-second ticks, so
                // loading begins on the first tick. LoadScene sets _isLoadingMap before its first
                // yield, so the load is started only once.
                if (_costTime >= 1)
                {
                    _costTime -= 1;
                    foreach (var player in PhotonNetwork.playerList)
                    {
                        if (string.IsNullOrEmpty(player.NickName))
                            continue;
                        string[] nameParts = player.NickName.Split(',');
                        int pos;
                        // Nicknames without a numeric second part are skipped.
                        if (nameParts.Length < 2 || !int.TryParse(nameParts[1], out pos))
                            continue;
                        ShowRoomItem(pos, nameParts[0]);
                    }

                    if (!_isLoadingMap)
                    {
                        _nowprocess = 0;
                        StartCoroutine(LoadScene());
                    }
                }
            }
            else
            {
                if(!_isLoadingMap)
                {
                    _nowprocess = 0;
                    StartCoroutine(LoadScene());
                }
            }
        }
        else
        {
            if(!_isLoadingFinish)
            {
                if(async != null)
                {
                    int curprocess;
                    // Progress below 0.9 maps to 0-89 percent; at 0.9 the held load is complete,
                    // so it counts as 100. Because _nowprocess rises by one per frame, the bar
                    // needs at least 100 frames to fill.
                    if (async.progress < 0.9f)
                        curprocess = (int)(async.progress * 100);
                    else
                        curprocess = 100;
                    if (_nowprocess < curprocess)
                        _nowprocess++;
                    loadingBar.fillAmount = (float)_nowprocess / 100;
                    loadingText.text = _nowprocess + "%";
                    // The flag moves from x -389.5 at 0% to 370.5 at 100%; for example, 50% puts
                    // it at -9.5.
                    loadingFlag.transform.localPosition = new Vector3(-389.5f + (_nowprocess / 100.0f) * 760, loadingFlag.transform.localPosition.y, loadingFlag.transform.localPosition.z);
                    if (_nowprocess == 100)
                    {
                        if(PlayerData.Instance.isAIModel)
                        {
                            async.allowSceneActivation = true;
                        }
                        else
                        {
                            // Setting _isLoadingFinish leaves this branch for good, so each client
                            // sends one LoadingFinishPRC.
                            _isLoadingFinish = true;
                            //发送RPC通知主机本地已经加载完成
                            photonView.RPC("LoadingFinishPRC", PhotonTargets.MasterClient);
                            loadingText.text = _nowprocess + "%";
                        }
                    }
                }                
            }
            else
            {
                _finishWaitTime += Time.deltaTime;
                if(_finishWaitTime >= 10 && async != null)
                {
                    async.allowSceneActivation = true;
                    // Clearing async makes the activation happen only once.
                    async = null;
                }
            }
        }
    }
}
