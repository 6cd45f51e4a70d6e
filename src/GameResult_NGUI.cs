/*
 * Runs the end-of-match panel. InitGameResult caches the outcome, sets the ad cooldown and sends
 * the battle-end message. The server's reply fills the labels through RefreshUI, logs analytics
 * and requests the current ranks, and that reply opens a rank panel in ShowRankInfo. Level and exp
 * are recorded in Start and animated toward PlayerData's values when its refresh callback fires.
 * The reward-ad flow goes from click to server reply, gold popup, video, finish message and a
 * second popup, while a per-second timer counts down the cooldown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;
using ProtoCode;
using EldaTec;
using EvroLio;

public class GameResult_NGUI : MonoBehaviour {

    public UILabel maxPlayerNumLabel;
    public UILabel killNumLabel;
    public UILabel rankNumLabel;

    public UILabel playerLevelLabel;
    public UIProgressBar playerExpProgressBar;
    public UILabel playerExpLabel;
    public UITexture playerIcon;
    public GameObject win;
    public GameObject lose;
    public UILabel killNameLabel;
    public UILabel rewardNumLabel;
    public UILabel playerNameLabel;
    public GameObject btnClose;
    public GameObject btnRestart;

    public UIButton btnAD;
    public UILabel adTimeLabel;
    /// <summary>
    /// Holds the seconds left before the ad button is enabled again; -1 means no countdown is
    /// running.
    /// </summary>
    private int _waitADTime = -1;

    /// <summary>
    /// These are cached by InitGameResult because the battle-end reply handler reads only gold from
    /// the server and needs them to redraw.
    /// </summary>
    private bool isWin;
    private int rank;
    private int killNum;
    private int maxPlayerNum;
    private string killName;

    public UISprite headIcon;
    public UISprite headFrame;

    public GameObject rankInfo;

    /// <summary>
    /// Recorded in Start so that ShowExpEffect can animate from these values to the ones PlayerData
    /// holds when its refresh callback fires.
    /// </summary>
    private int _oldExp;
    private int _oldLevel;
    private int _oldExpMax;

    void Awake()
    {
        UIEventListener.Get(btnRestart).onClick = OnRestartClick;
        UIEventListener.Get(btnClose).onClick = OnCloseOnClick;
        UIEventListener.Get(btnAD.gameObject).onClick = OnADOnClick;
    }

    void Start()
    {
        DisplayOldExp();
    }

    void DisplayOldExp()
    {
        _oldLevel = PlayerData.Instance.Level;
        PlayerLevelData levelData = Singleton<DataManager>.Instance.playerLevelDataList.GetData(_oldLevel);
        _oldExpMax = levelData.expMax;
        _oldExp = PlayerData.Instance.Exp;
        playerExpLabel.text = string.Format("{0}/{1}", _oldExp, _oldExpMax);
        // The float cast matters: 30 of 100 gives 0.3 rather than integer 0.
        playerExpProgressBar.value = (float)_oldExp / _oldExpMax;
        playerLevelLabel.text = string.Format("Lv.{0}",PlayerData.Instance.Level);
    }

    void OnExpChange()
    {
        // Runs on each PlayerData refresh callback subscribed in OnEnable; the animation begins
        // only after a 2 second wait.
        StartCoroutine(ShowExpEffect());
    }

    private void OnTimerBySecond()
    {
        // Returns early on -1 so the label isn't overwritten while no countdown runs.
        if (_waitADTime == -1)
            return;
        _waitADTime--;
        // At zero the countdown ends: the marker goes back to -1, the label shows the claim text
        // and the button is enabled.
        if (_waitADTime <= 0)
        {
            _waitADTime = -1;
            adTimeLabel.text = Localization.Get("IDS_DES_CLAIM_GOLD");
            btnAD.isEnabled = true;
        }
        else
        {
            adTimeLabel.text = Utils.GetTimeStr(_waitADTime);
        }
    }

    IEnumerator ShowExpEffect()
    {
        yield return new WaitForSeconds(2);
        float expChangeTime = 0.5f;
        //等级不一样呢
        if (PlayerData.Instance.Level > _oldLevel)
        {
            //先填满
            float step = 1 - playerExpProgressBar.value;
            // On level-up the bar first fills to 1 in about expChangeTime seconds. For example, a
            // bar at 0.6 gives a step of 0.4, and each frame adds 0.4 times deltaTime divided by
            // 0.5.
            while (playerExpProgressBar.value < 1)
            {
                playerExpProgressBar.value += Time.deltaTime / expChangeTime * step;
                yield return null;
            }
       
            playerLevelLabel.text = string.Format("Lv.{0}", PlayerData.Instance.Level);
            // The bar restarts from 0 for the new level; its max comes from that level's data, not
            // _oldExpMax.
            playerExpProgressBar.value = 0;

            int expMax = Singleton<DataManager>.Instance.playerLevelDataList.GetData(PlayerData.Instance.Level).expMax;

            // The step is the target fraction itself, so the climb from 0 also takes about 0.5 s.
            step = (float)PlayerData.Instance.Exp / expMax;
            while (playerExpProgressBar.value < step)
            {
                playerExpProgressBar.value += Time.deltaTime / expChangeTime * step;
                yield return null;
            }
            playerExpLabel.text = string.Format("{0}/{1}", PlayerData.Instance.Exp, expMax);
        }
        else
        {
            int expMax = _oldExpMax;
            // On the same level, exp going from 40 to 70 of 100 gives a step of 0.3 and a barMax
            // of 0.7, reached in about 0.5 s.
            float step = (float)(PlayerData.Instance.Exp - _oldExp) / expMax;
            float barMax = (float)PlayerData.Instance.Exp / expMax;
            while (playerExpProgressBar.value < barMax)
            {
                playerExpProgressBar.value += Time.deltaTime / expChangeTime * step;
                yield return null;
            }
            playerExpLabel.text = string.Format("{0}/{1}", PlayerData.Instance.Exp, expMax);
        }
        yield return null;
    }

    void OnEnable()
    {
        // Each subscription here is removed in OnDisable, so a disabled panel gets no server
        // replies, timer ticks or exp refreshes.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_BattleEnd, CallBack_Protobuf_GameResult);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityAD, CallBack_Protobuf_UnityAD);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityADFinish, CallBack_Protobuf_UnityADFinish);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetCurrentRank, CallBack_Protobuf_GetCurrentRank);
        Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;
        PlayerData.Instance.OnRefreshPlayerPropCallback += OnExpChange;
    }

    void OnDisable()
    {
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_BattleEnd, CallBack_Protobuf_GameResult);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityAD, CallBack_Protobuf_UnityAD);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityADFinish, CallBack_Protobuf_UnityADFinish);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetCurrentRank, CallBack_Protobuf_GetCurrentRank);
        Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
        PlayerData.Instance.OnRefreshPlayerPropCallback -= OnExpChange;
    }

    /// <summary>
    /// 初始化界面数据
    /// </summary>
    public void InitGameResult(bool isWin, int rank, int killNum, int maxPlayerNum, string killName)
    {
        string timeNow = Utils.GetTimeStamp(true);
        // Seconds between PlayerData.enterGameTime and now, both parsed as integers; this is sent
        // as task parameter 7.
        int second = int.Parse(timeNow) - int.Parse(PlayerData.Instance.enterGameTime);

        this.isWin = isWin;
        if (this.isWin)
        {
            Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(Const.audio_bg_win);
        }
        this.rank = rank;
        this.killNum = killNum;
        this.maxPlayerNum = maxPlayerNum;
        this.killName = killName;
        _waitADTime = -1;
        int timeStamp = int.Parse(Utils.GetTimeStamp(true));
        // With no stored show time, the default is now minus the cooldown, so the button starts
        // enabled. For example, cooldown 300 at now 1000 gives 700, and the difference 300 is at
        // least 300.
        int lastShowTimeStamp = PlayerPrefs.GetInt(PrefsKey.showAdTimeStampGameReslut, timeStamp - ServerManager.s_videoADtimeGameResult);
        if (timeStamp - lastShowTimeStamp >= ServerManager.s_videoADtimeGameResult)
        {
            adTimeLabel.text = Localization.Get("IDS_DES_CLAIM_GOLD");
            btnAD.isEnabled = true;
        }
        else
        {
            // For example, with a cooldown of 300 and the last show 120 s ago, 180 s remain,
            // counted down by OnTimerBySecond.
            _waitADTime = ServerManager.s_videoADtimeGameResult - (timeStamp - lastShowTimeStamp);
            adTimeLabel.text = Utils.GetTimeStr(_waitADTime);
            btnAD.isEnabled = false;
        }

        // Stays up until CallBack_Protobuf_GameResult stops it.
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        C2SBattleEnd data = new C2SBattleEnd();
        data.rank = rank;
        data.killNum = killNum;
        // Sent as id:value pairs joined by '|': 6 is grenade kills, 7 is elapsed seconds, 8 is
        // potion uses.
        data.taskParams = "6:"+PlayerData.Instance.grenadeKillNum+"|7:"+second+"|8:"+PlayerData.Instance.potionUseNum;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_BattleEnd, data);		// send message to server
        headIcon.spriteName = Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headIcon).icon;
        // Hidden when the frame item's icon is that exact sprite name; otherwise shown with that
        // icon.
        if (Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headFrame).icon == "touxiangkuang_lv0")
        {
            headFrame.gameObject.SetActive(false);
        }
        else
        {
            headFrame.gameObject.SetActive(true);
            headFrame.spriteName = Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headFrame).icon;
        }
    }

    private void CallBack_Protobuf_GameResult(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        // Only sc is read from the reply; the other values shown come from the fields cached in
        // InitGameResult.
        S2CBattleEnd data = SocketManager.ProtoBuf_Deserialize<S2CBattleEnd>(_msgData);
        int gold = data.sc;
        RefreshUI(isWin, rank, killNum, gold, maxPlayerNum, killName);
        AnalyticsWrapper.Instance.GetItem(true, gold, null, 0, 0,Umeng.GA.BonusSource.Source4);
        SendUMData();

        // The rank request is sent only after this reply, so ShowRankInfo always follows the
        // filled result labels.
        C2SGetCurrentRank sendData = new C2SGetCurrentRank();
        sendData.type = 5;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetCurrentRank, sendData);		// send message to server
    }

    private void CallBack_Protobuf_UnityAD(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        // Clicking this popup leads to ShowAdReward, which plays the video; the second amount is
        // shown in CallBack_Protobuf_UnityADFinish.
        Singleton<UIMessageBox>.Instance.PlayGetGold(ServerManager.s_videoADGoldGameReslutS, new UIMessageBox.OnClickCallback(Callback_PlayGetGold));
        AnalyticsWrapper.Instance.GetItem(true, ServerManager.s_videoADGoldGameReslutS, null, 0, 0, Umeng.GA.BonusSource.Source7);
    }

    private void CallBack_Protobuf_UnityADFinish(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.PlayGetGold(ServerManager.s_videoADGoldGameReslutE);
        AnalyticsWrapper.Instance.GetItem(true, ServerManager.s_videoADGoldGameReslutE, null, 0, 0, Umeng.GA.BonusSource.Source8);
    }

    private void CallBack_Protobuf_GetCurrentRank(byte[] _msgData)
    {
        S2CGetCurrentRank data = SocketManager.ProtoBuf_Deserialize<S2CGetCurrentRank>(_msgData);
        int type = data.type;
        List<int> rank = data.rank;

        // Handing off to the coroutine lets the rank panel appear after a 0.4 s delay.
        StartCoroutine(ShowRankInfo(rank));
    }

    private void Callback_PlayGetGold(ID_BUTTON button)
    {
        ShowAdReward();
    }

    void ShowAdReward(int rewardGold = 0)
    {
        int currentTime = int.Parse(Utils.GetTimeStamp(true));
        // Uses the same key InitGameResult reads, and PlayerPrefs persists it, so the cooldown
        // carries over when the panel opens again.
        PlayerPrefs.SetInt(PrefsKey.showAdTimeStampGameReslut, currentTime);

        _waitADTime = ServerManager.s_videoADtimeGameResult;
        adTimeLabel.text = Utils.GetTimeStr(_waitADTime);
        btnAD.SetState(UIButtonColor.State.Disabled, true);
        btnAD.isEnabled = false;
        // AdFinishCallback reports completion, and the server's reply arrives in
        // CallBack_Protobuf_UnityADFinish.
        AdmobAds.Instance.ShowRewardBasedVideo(AdFinishCallback);
    }

    void AdFinishCallback()
    {
        C2SSeeUnityAdFinish data = new C2SSeeUnityAdFinish();
        data.type = (int)EnumUnityADType.GameResult;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityADFinish, data);
    }

    private void SendUMData()
    {
        // Logs one event per weapon, named by its key plus a use suffix, with its count; the hit
        // dictionary below does the same with a hit suffix.
        foreach (var weaponPair in GameMain.Instance.umWeaponUseDict)
        {
            string name = weaponPair.Key;
            int count = weaponPair.Value;
            var umDict = new Dictionary<string, object>();
            umDict.Add("count", count);
            AnalyticsWrapper.Instance.LogEvent(name + Const.um_weapon_use, umDict);
        }
        foreach (var hitPair in GameMain.Instance.umHitDict)
        {
            string name = hitPair.Key;
            int count = hitPair.Value;
            var umDict = new Dictionary<string, object>();
            umDict.Add("count", count);
            AnalyticsWrapper.Instance.LogEvent(name + Const.um_weapon_hit, umDict);
        }
        if (isWin)
        {
            string weapon1 = string.Empty;
            string weapon2 = string.Empty;
            // Keys 2 and 3 fill weapon1 and weapon2; an empty entry leaves that field empty.
            if (GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[2] != string.Empty)
            {
                weapon1 += GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[2];
            }
            if (GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[3] != string.Empty)
            {
                weapon2 += GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[3];
            }

            var umDict = new Dictionary<string, object>();
            umDict.Add("weapon1", weapon1);
            umDict.Add("weapon2", weapon2);
            AnalyticsWrapper.Instance.LogEvent(Const.um_win_use_weapon, umDict);
        }
        else
        {
            var umDict = new Dictionary<string,object>();
            umDict.Add("way",GameMain.Instance.umDeadWay);
            AnalyticsWrapper.Instance.LogEvent(Const.um_dead_way, umDict);
        }
        // Set here so the time event reports the start, entry and over stamps together.
        PlayerData.Instance.gameOverTime = Utils.GetTimeStamp(true);
        var timeDict = new Dictionary<string, object>();
        timeDict.Add("s_time",PlayerData.Instance.startGameTime);
        timeDict.Add("e_time", PlayerData.Instance.enterGameTime);
        timeDict.Add("o_time", PlayerData.Instance.gameOverTime);
        AnalyticsWrapper.Instance.LogEvent(Const.um_time, timeDict);
    }
    //刷新界面
    public void RefreshUI(bool isWin, int rank, int killNum, int gold, int maxPlayerNum, string killName = "")
    {
        killNumLabel.text = killNum.ToString();
        rankNumLabel.text = rank.ToString();
        rewardNumLabel.text = gold.ToString();
        maxPlayerNumLabel.text = "/" + maxPlayerNum.ToString();
        playerNameLabel.text = PlayerData.Instance.nickName;
        if (isWin)
        {
            win.gameObject.SetActive(true);
            lose.gameObject.SetActive(false);
        }
        else {
            win.gameObject.SetActive(false);
            lose.gameObject.SetActive(true);
            // Only the loss branch writes this label; the format string takes killName as its
            // single argument.
            killNameLabel.text = string.Format(Localization.Get("IDS_DES_BE_KILLED_REMINDER"), killName);
        }
    }

    IEnumerator ShowRankInfo(List<int> rank)
    {
        yield return new WaitForSeconds(0.4f);
        int count = 0;
        // With an empty stored list, count stays 0, so no panel is created and the stored list
        // isn't replaced.
        if (PlayerData.Instance.currentRankList.Count > 0)
        {
            
            for (int i = 0; i < rank.Count; i++)
            {
                if (rank[i] != 0)
                {
                    // Same test as GameResultRankInfo.InitData, so count matches the number of
                    // rows it fills.
                    if ((PlayerData.Instance.currentRankList[i] != 0 && rank[i] < PlayerData.Instance.currentRankList[i]) || PlayerData.Instance.currentRankList[i] == 0)
                    {
                        count++;
                    }
                }
            }
        }

        if (count > 0)
        {
            // The prefab variant is chosen by row count, with count 4 loading variant 3; for
            // example, count 2 appends 2 to Const.prefab_rank_info.
            string path = Const.prefab_rank_info + ((count == 4) ? 3 : count);
            GameObject prefab = ResourceLoader.Load(path) as GameObject;
            // NGUITools.AddChild instantiates the prefab as a child of rankInfo.
            GameObject go = NGUITools.AddChild(rankInfo.gameObject,prefab);
            GameResultRankInfo item = go.GetComponent<GameResultRankInfo>();
            item.InitData(count,rank);
        }
    }

    private void OnCloseOnClick(GameObject go)
    {
        CloseGame();
    }

    private void OnADOnClick(GameObject go)
    {
        // Stays up until CallBack_Protobuf_UnityAD stops it.
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        C2SSeeUnityAd data = new C2SSeeUnityAd();
        data.type = (int)EnumUnityADType.GameResult;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityAD, data);
    }

    void OnRestartClick(GameObject go)
    {
        CloseGame(true);
    }

    public void CloseGame(bool isRestGame = false)
    {
        // When ads are on and the counter has reached s_adGameNum, the counter resets to 1 and an
        // interstitial is shown; otherwise it increments. For example, with s_adGameNum 3, the
        // third close shows the ad.
        if (ServerManager.s_adIsOpen && PlayerData.Instance.curAdGameNum>=ServerManager.s_adGameNum)
        {
            PlayerData.Instance.curAdGameNum = 1;
            Singleton<GameLogicManager>.Instance.isShowGoogleAD = true;
            if (AdmobAds.Instance != null)
            {
                AdmobAds.Instance.ShowInterstitial();
            }                 
        }
        else
        {
            PlayerData.Instance.curAdGameNum++;
        }

        // The Restart button differs from Close only through this flag, which is set before the
        // scene change.
        Singleton<GameLogicManager>.Instance.isRestGame = isRestGame;
        GameMain.Instance.ResetGame();
        GameMain.Instance.ClearData(false);
        // Online matches leave the room and load the title scene through PhotonNetwork; AI matches
        // load it with SceneManager.
        if (!PlayerData.Instance.isAIModel)
        {
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.LoadLevel(Const.SceneTitle);
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(Const.SceneTitle);
        }        
    }

    private  void Update()
    {
    }
}
