/*
 * Runs the title screen. It shows the player's name, level, head icon, frame and a rotatable
 * model, offers a region dropdown, and sends matchmaking, rank and rewarded-video requests through
 * SocketManager. Each reply arrives through a MessageCenter observer registered in OnEnable. The
 * handlers update PlayerData and switch between the main root, the lobby panel and the room view.
 * A per-second timer counts down the video cooldown, and the cooldown's start time is kept in
 * PlayerPrefs so it survives restarts.
 */
using EvroLio;
using Photon;
using ProtoBuf;
using ProtoCode;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EldaTec;
using Object = UnityEngine.Object;
using MonoBehaviour = UnityEngine.MonoBehaviour;

public class UITitle : MonoBehaviour
{

    public Image headIcon;
    public Image headFrame;
    public Text nameText;
    public Text lvText;
    public Dropdown dropdown;
    public Text photonText;
    public Button btnGetGold;
    public Text adText;
    public GameObject mainRoot;
    public UIRoomNew uiRoom;
    public UILobby uiLobby;
    public GameObject modelPreview;
    public UIDraggableRotate draggableRotateTarget;
    /// <summary>
    /// Seconds left before the gold-for-video button is enabled again; -1 means no countdown is
    /// running.
    /// </summary>
    private int _waitADTime;
    /// <summary>
    /// The region picked in the dropdown, held until the server's change reply applies it.
    /// </summary>
    private EnumPhotonRegion _curRegion;

    void Awake()
    {


    }

    void Start()
    {
        Singleton<UIManager>.Instance.OnRefreshPlayerProp();
        InitDropdownData((int)PlayerData.Instance.photonRegion);
        // The listener is added after InitDropdownData, so setting the initial dropdown value
        // cannot send a change request.
        dropdown.onValueChanged.AddListener((value) => { DropdownValueChanage(dropdown); });
    }
    void InitDropdownData(int id)
    {
        dropdown.options.Clear();
        string[] serverList = { "IDS_NAME_SEVER_EU", "IDS_NAME_SEVER_AMERICA", "IDS_NAME_SEVER_ASIA" };
        for (int i = 0; i < serverList.Length; i++)
        {
            Dropdown.OptionData data = new Dropdown.OptionData();
            data.text = EldaTec.Localization.Get(serverList[i]);
            dropdown.options.Add(data);
        }
        // The dropdown index is cast straight to EnumPhotonRegion, so the options must stay in
        // enum order.
        dropdown.captionText.text = EldaTec.Localization.Get(serverList[id]);
        dropdown.value = id;
    }
    void DropdownValueChanage(Dropdown dd)
    {
        Debug.Log("value:" + dd.value);
        _curRegion = (EnumPhotonRegion)dd.value;
        // Picking the current region again returns here, with no loading box and no request.
        if (_curRegion == PlayerData.Instance.photonRegion)
        {
            return;
        }
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        C2SChangeServerID msgData = new C2SChangeServerID();
        msgData.serverID = dd.value;
        msgData.photonStr = PlayerData.Instance.photonAppId;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_ChangePhotonServer, msgData);
    }
    void OnEnable()
    {
        nameText.text = PlayerData.Instance.nickName;
        lvText.text = string.Format("Lv.{0}", PlayerData.Instance.Level);

        // Observers are added on every enable and removed in OnDisable, so replies reach this
        // screen only while it is active.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_EnterLobby, CallBack_Protobuf_EnterLobby);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_LeaveLobby, CallBack_Protobuf_LeaveLobby);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_BattleBegin, CallBack_Protobuf_BattleBegin);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangePhotonServer, CallBack_ChangePhotonServer);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetCurrentRank, CallBack_Protobuf_GetCurrentRank);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityAD, CallBack_Protobuf_UnityAD);

        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityADFinish, CallBack_Protobuf_UnityADFinish);
        Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;
        //广告统计
        AnalyticsWrapper.Instance.OpenPage("UIMain");

        InitData();
    }
    void InitData()
    {
        ClearAllPreviewModel();

        // Looks up the role's model item and loads its prefab, then parents the instance under
        // modelPreview. ClearAllPreviewModel ran first, so only this one preview remains. The
        // instance then becomes the drag-rotate target.
        GameObject modelPrefab = ResourceLoader.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.modelID).modelItem) as GameObject;
        GameObject model = UITools.AddChild(modelPreview, modelPrefab);
        headIcon.sprite = Resources.Load("UI/ugui/HeadIcon/" + Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headIcon).icon, typeof(Sprite)) as Sprite;
        headFrame.sprite = Resources.Load("UI/ugui/HeadFrame/" + Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headFrame).icon, typeof(Sprite)) as Sprite;
        draggableRotateTarget.target = model.transform;
        uiLobby.CloseLobbyCallback -= CloseLobbyCallback;
        uiLobby.CloseLobbyCallback += CloseLobbyCallback;


        GetCurrentRankInfo();
        //回退进游戏
        if (Singleton<GameLogicManager>.Instance.isRestGame)
        {
            Singleton<GameLogicManager>.Instance.isRestGame = false;
            JoinLobby();
        }
        // The red dot is shown only while GameLogicManager.redDots has entries.
        Singleton<UIManager>.Instance.redDot.SetActive(Singleton<GameLogicManager>.Instance.redDots.Count != 0);

        //视频广告计时
        _waitADTime = -1;
        int curTimeStamp = Int32.Parse(Utils.GetTimeStamp(true));
        // With no saved stamp, the default makes the difference exactly equal to the cooldown, so
        // the button starts enabled. For example, with a 300-second cooldown and an ad last shown
        // 120 seconds ago, _waitADTime becomes 180, the label shows that time, and the button is
        // disabled.
        int lastTimeStamp = PlayerPrefs.GetInt(PrefsKey.showAdTimeStampTitle, curTimeStamp - ServerManager.s_videoADTitleTime);
        if (curTimeStamp - lastTimeStamp >= ServerManager.s_videoADTitleTime)
        {
            adText.text = EldaTec.Localization.Get("IDS_DES_CLAIM_GOLD");
            btnGetGold.enabled = true;
        }
        else
        {
            _waitADTime = ServerManager.s_videoADTitleTime - (curTimeStamp - lastTimeStamp);
            adText.text = Utils.GetTimeStr(_waitADTime);
            btnGetGold.enabled = false;
        }
    }
    void GetCurrentRankInfo()
    {
        // Rank data is requested only while the cached list is empty. The reply overwrites
        // PlayerData.currentRankList.
        if (PlayerData.Instance.currentRankList.Count == 0)
        {
            C2SGetCurrentRank msgData = new C2SGetCurrentRank();
            msgData.type = 5;
            SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetCurrentRank, msgData);
        }
    }
    void OnDisable()
    {
        // TimerManager is unsubscribed even when MessageCenter is already gone.
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_EnterLobby, CallBack_Protobuf_EnterLobby);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_LeaveLobby, CallBack_Protobuf_LeaveLobby);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_BattleBegin, CallBack_Protobuf_BattleBegin);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangePhotonServer, CallBack_ChangePhotonServer);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetCurrentRank, CallBack_Protobuf_GetCurrentRank);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityAD, CallBack_Protobuf_UnityAD);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityADFinish, CallBack_Protobuf_UnityADFinish);
            AnalyticsWrapper.Instance.ClosePage("UIMain");
        }
        Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
    }
    void OnTimerBySecond()
    {
        // TimerManager calls this once a second. With _waitADTime at 2, the next tick leaves 1 and
        // shows its time, and the tick after that reaches 0, resets to -1, restores the claim text
        // and enables the button.
        if (_waitADTime == -1)
        {
            return;
        }
        _waitADTime--;
        if (_waitADTime <= 0)
        {
            _waitADTime = -1;
            adText.text = EldaTec.Localization.Get("IDS_DES_CLAIM_GOLD");
            btnGetGold.enabled = true;
        }
        else
        {
            adText.text = Utils.GetTimeStr(_waitADTime);
        }
    }
    void Callback_PlayGetGold(ID_BUTTON button)
    {
        ShowAdReward();
    }

    /// <summary>
    /// The timestamp is saved and the countdown started before the ad is shown, so the cooldown
    /// begins whether or not AdFinishCallback later runs. AdFinishCallback sends the finish
    /// message, and its reply shows the second reward popup.
    /// </summary>
    void ShowAdReward()
    {
        //存储播放广告的时间
        int curTimeStamp = Int32.Parse(Utils.GetTimeStamp(true));

        PlayerPrefs.SetInt(PrefsKey.showAdTimeStampTitle, curTimeStamp);

        //广告按钮
        _waitADTime = ServerManager.s_videoADTitleTime;
        adText.text =  Utils.GetTimeStr(_waitADTime);
        btnGetGold.enabled = false;

        UnityAdsHelper.ShowAd(null, AdFinishCallback);
    }

    void AdFinishCallback()
    {
        C2SSeeUnityAdFinish msgData = new C2SSeeUnityAdFinish();
        msgData.type = (int)EnumUnityADType.Title;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityADFinish, msgData);
    }
    /// <summary>
    /// This is the reply to OnADOnClick. It closes the loading box and shows a gold popup for
    /// s_videoADTitleS. The popup's callback, Callback_PlayGetGold, is what actually plays the
    /// video. The amount is also recorded in analytics.
    /// </summary>
    void CallBack_Protobuf_UnityAD(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        Singleton<UIMessageBox>.Instance.PlayGetGold(ServerManager.s_videoADTitleS, Callback_PlayGetGold);
        AnalyticsWrapper.Instance.GetItem(true, ServerManager.s_videoADTitleS, null, 0, 0, Umeng.GA.BonusSource.Source10);
    }
    /// <summary>
    /// After the video has finished, shows a second popup for s_videoADTitleE with no follow-up
    /// action.
    /// </summary>
    void CallBack_Protobuf_UnityADFinish(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.PlayGetGold(ServerManager.s_videoADTitleE, null);
        AnalyticsWrapper.Instance.GetItem(true, ServerManager.s_videoADTitleE, null, 0, 0, Umeng.GA.BonusSource.Source11);
    }
    void CallBack_Protobuf_GetCurrentRank(byte[] _msgData)
    {
        S2CGetCurrentRank msgData = SocketManager.ProtoBuf_Deserialize<S2CGetCurrentRank>(_msgData);
        PlayerData.Instance.currentRankList = msgData.rank;
    }
    void ClearAllPreviewModel()
    {
        // Only children that carry PlayerPreview are removed. Destroy takes effect at the end of
        // the frame, so childCount and the indices stay stable during the loop.
        for (int i = 0; i < modelPreview.transform.childCount; i++)
        {
            if (modelPreview.transform.GetChild(i).GetComponent<PlayerPreview>() != null)
            {
                Object.Destroy(modelPreview.transform.GetChild(i).gameObject);
            }
        }
    }
    public void StoreOnClick()
    {
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.Store);
    }
    public void RankOnClick()
    {
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.Rank);
    }
    public void TaskOnClick()
    {
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.Task);
    }
    public void HeadOnClick()
    {
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.Setting);
    }
    //点击开始游戏
    public void PlayGameOnClick()
    {
        JoinLobby();
    }

    public void OnADOnClick()
    {
        //广告按钮
        Debug.LogError("OnADOnClick()!");

        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        C2SSeeUnityAd msgData = new C2SSeeUnityAd();
        msgData.type = (int)EnumUnityADType.Title;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityAD, msgData);
    }
    /// <summary>
    /// Resets the per-match PlayerData flags and records the start timestamp, then asks to enter
    /// the lobby for the current region and app id. The reply is handled by
    /// CallBack_Protobuf_EnterLobby.
    /// </summary>
    void JoinLobby()
    {
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        PlayerData.Instance.isViewSpot = false;
        PlayerData.Instance.isViewSkillSpot = false;
        PlayerData.Instance.isAttkerCheckLogic = true;
        PlayerData.Instance.isShadow = false;
        //单次突破数据
        PlayerData.Instance.startGameTime = Utils.GetTimeStamp(true);
        C2SEnterLobby msgData = new C2SEnterLobby();
        msgData.serverID = (int)PlayerData.Instance.photonRegion;
        msgData.photonStr = PlayerData.Instance.photonAppId;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_EnterLobby, msgData);
    }
    /// <summary>
    /// Raised through uiLobby's CloseLobbyCallback event. The lobby panel is hidden only when the
    /// LeaveLobby reply arrives.
    /// </summary>
    void CloseLobbyCallback()
    {
        C2SLeaveLobby msgData = new C2SLeaveLobby();
        msgData.serverID = (int)PlayerData.Instance.photonRegion;
        msgData.photonStr = PlayerData.Instance.photonAppId;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_LeaveLobby, msgData);
    }
    void CallBack_Protobuf_EnterLobby(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        S2CEnterLobby msgData = SocketManager.ProtoBuf_Deserialize<S2CEnterLobby>(_msgData);

        // The lobby panel gets the server's matchWillTime before it becomes visible.
        uiLobby.InitInfoData(msgData.matchWillTime);
        uiLobby.gameObject.SetActive(true);
    }
    //关闭匹配界面
    void CallBack_Protobuf_LeaveLobby(byte[] _msgData)
    {
        uiLobby.gameObject.SetActive(false);
    }
    void CallBack_Protobuf_BattleBegin(byte[] _msgData)
    {
        S2CBattleBegin msgData = SocketManager.ProtoBuf_Deserialize<S2CBattleBegin>(_msgData);
        PlayerData.Instance.roomName = msgData.roomID.ToString();
        PlayerData.Instance.roomPos = msgData.pos;
        PlayerData.Instance.roomPlayerCount = msgData.roomPersonCount;
        PlayerData.Instance.roomSumNum = msgData.robotCountNum;
        PlayerData.Instance.winNum = msgData.winNum;
        PlayerData.Instance.gameSumNum = msgData.gameSumNum;
        Debug.LogError("winNum:" + PlayerData.Instance.winNum + ",gameSumNum:" + PlayerData.Instance.gameSumNum);
        // The robot count is roomSumNum, filled from robotCountNum, minus the human players; for
        // example 10 − 4 gives 6.
        PlayerData.Instance.robotNum = PlayerData.Instance.roomSumNum - PlayerData.Instance.roomPlayerCount;
        PlayerData.Instance.randomSpeed = msgData.randomSeed;

        // Called after all room fields are stored, so they are in place when SetCurrentRoom calls
        // uiRoom.JoinRoom.
        SetCurrentRoom(true);
        uiLobby.gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the new app id and applies _curRegion, saves the region under "photonRegion" in
    /// PlayerPrefs, then disconnects Photon.
    /// </summary>
    void CallBack_ChangePhotonServer(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();

        S2CChangeServerID msgData = SocketManager.ProtoBuf_Deserialize<S2CChangeServerID>(_msgData);
        PlayerData.Instance.photonAppId = msgData.photonStr;
        PlayerData.Instance.photonRegion = _curRegion;
        PlayerPrefs.SetInt(PrefsKey.photonRegion, (int)PlayerData.Instance.photonRegion);
        PhotonNetwork.Disconnect();
    }
    /// <summary>
    /// Shows either the main root or the room view. Passing true also joins the room, while false
    /// only hides the room.
    /// </summary>
    public void SetCurrentRoom(bool isShowRoom)
    {
        mainRoot.SetActive(!isShowRoom);
        uiRoom.gameObject.SetActive(isShowRoom);
        if (isShowRoom)
        {
            uiRoom.JoinRoom();
        }
    }
}
