/*
 * Drives the end-of-match result screen. InitGameResult is called from outside: it stores the
 * match figures, starts the ad-gold button cooldown and sends C2SBattleEnd. The server's BattleEnd
 * reply fills the labels through RefreshUI with the awarded gold, logs analytics and requests rank
 * data, and the rank reply builds the rank-change rows. A separate ad chain runs from OnADOnClick
 * through the UnityAD reply, the reward box callback, the rewarded video and the UnityADFinish
 * reply. Experience captured on Awake is animated forward whenever PlayerData raises its refresh
 * event, and CloseGame resets the match and returns to the title scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using LitJson;
using System.Collections.Generic;
using Umeng;
using ProtoCode;


public class UIGameResult : MonoBehaviour
{

    public Text goldText;
    public Text killText;
    public Text awardText;
    public Text curRankText;
    public Text playerNumText;
    public Text playerNameText;
    public Image plyaerIcon;
    public Image headFrame;
    public Image expBar;
    public Text levelText;
    public Text expText;
    public GameObject gameResultInfo;
    public GameObject gameResultInfoItem;
    public GameObject win;
    public Button btnGetGold;
    public Text winText;
    public Text loseText;

    /// <summary>
    /// A value of -1 means no countdown is running. A positive value is the seconds left before the
    /// ad-gold button can be claimed again, and OnTimerBySecond lowers it once per tick.
    /// </summary>
    int _waitADTime; //该字段存在意义， 当玩家看完广告时间后：1，显示领取金币 2，当没有看完广告退回游戏时显示时间

    //调用函数的参数
    bool _isWin;
    /// <summary>
    /// Match figures kept from InitGameResult, so that the BattleEnd reply, which supplies only the
    /// gold, can redraw the whole panel.
    /// </summary>
    int _rank;
    int _killNum;
    int _maxPlayerNum;
    string _killName;


    //经验条
    int _oldExp;
    /// <summary>
    /// Experience snapshot. ShowExpEffect compares against it to choose between a level-up
    /// animation and a plain fill, and then moves it forward.
    /// </summary>
    int _oldLevel;
    int _oldexpMax;

    /// <summary>
    /// Captures the level and experience shown when the panel wakes, which later animations start
    /// from.
    /// </summary>
    void Awake() {
        DisplayOldExp();
    }

    /// <summary>
    /// Subscriptions exist only while the panel is enabled, and each one is paired with a removal
    /// in OnDisable.
    /// </summary>
    void OnEnable() {
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_BattleEnd, new Callback_NetMessage_Handle(CallBack_Protobuf_GameResult));
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityAD, new Callback_NetMessage_Handle(CallBack_Protobuf_UnityAD));
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityADFinish, new Callback_NetMessage_Handle(CallBack_Protobuf_UnityADFinish));
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetCurrentRank, new Callback_NetMessage_Handle(CallBack_Protobuf_GetCurrentRank));
        Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;
        PlayerData.Instance.OnRefreshPlayerPropCallback += OnExpChange;

    }

    void OnDisable() {
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_BattleEnd, new Callback_NetMessage_Handle(CallBack_Protobuf_GameResult));
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityAD, new Callback_NetMessage_Handle(CallBack_Protobuf_UnityAD));
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityADFinish, new Callback_NetMessage_Handle(CallBack_Protobuf_UnityADFinish));
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetCurrentRank, new Callback_NetMessage_Handle(CallBack_Protobuf_GetCurrentRank));
        Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
        PlayerData.Instance.OnRefreshPlayerPropCallback -= OnExpChange;
    }

    /// <summary>
    /// Called once per second by TimerManager. Example: with 3 seconds left, the label shows 2,
    /// then 1; on reaching 0 the counter is parked at -1, the claim text returns and the button is
    /// re-enabled.
    /// </summary>
    void OnTimerBySecond() {
        if (_waitADTime == -1) {
            //还不是可领取状态
            return;
        }
        _waitADTime--;
        if (_waitADTime <= 0) {
            _waitADTime = -1;
            goldText.text = EldaTec.Localization.Get("IDS_DES_CLAIM_GOLD");
            btnGetGold.enabled = true;

        } else {
            goldText.text = Utils.GetTimeStr(_waitADTime);
        }


    }


    void DisplayOldExp() {
        _oldExp = PlayerData.Instance.Exp;
        _oldLevel = PlayerData.Instance.Level;
        _oldexpMax = Singleton<DataManager>.Instance.playerLevelDataList.GetData(_oldLevel).expMax;
        levelText.text = "Lv." + _oldLevel.ToString();
        // Fill is exp divided by the level's expMax from the level table, so 40 of 100 gives 0.4.
        expBar.fillAmount = _oldExp * 1f / _oldexpMax;
        expText.text = PlayerData.Instance.Exp + "/" + _oldexpMax;

    }

    void OnExpChange() {
        // Each PlayerData refresh starts its own coroutine through StartCoroutine.
        StartCoroutine(ShowExpEffect());
    }

    IEnumerator ShowExpEffect() {
        yield return new WaitForSeconds(0.2f);

        // Every loop below adds Time.deltaTime / 0.5 times a fixed step each frame, so the bar
        // covers that step in about half a second, whatever the frame rate.
        float expChangeTime = 0.5f;//增长的时间
        //可能升级了
        if (PlayerData.Instance.Level > _oldLevel) {
            //当前等级已经满了
            float step = 1 - expBar.fillAmount;
            // Level-up case: the rest of the old bar fills first (for example from 0.7 to 1 with a
            // step of 0.3), then the bar resets to 0 and grows toward Exp/expMax of the new level.
            while (expBar.fillAmount < 1) {
                expBar.fillAmount += Time.deltaTime / expChangeTime * step;
                yield return null;
            }
            levelText.text = string.Format("Lv.{0}", PlayerData.Instance.Level);
            expBar.fillAmount = 0;
            // When the new level has no table row, the bar stays at 0 and the text, expMax and
            // level snapshot are left as they were.
            if (Singleton<DataManager>.Instance.playerLevelDataList.GetData(PlayerData.Instance.Level) != null) {
                int expMax = Singleton<DataManager>.Instance.playerLevelDataList.GetData(PlayerData.Instance.Level).expMax;
                step = PlayerData.Instance.Exp * 1f / expMax;
                while (expBar.fillAmount < step) {
                    expBar.fillAmount += Time.deltaTime / expChangeTime * step;
                    yield return null;
                }
                expText.text = PlayerData.Instance.Exp + "/" + expMax;
                _oldexpMax = expMax;
                _oldLevel = PlayerData.Instance.Level;
            }

        }
        else {
            //变化值
            int oldExpMax = _oldexpMax;
            // Same-level case: the bar grows from its current fill to Exp/oldExpMax. Example: old
            // 40, new 70 and max 100 give a target of 0.7, reached in steps of 0.3 per half
            // second.
            float newExpStep = (PlayerData.Instance.Exp - _oldExp) * 1f / oldExpMax;

            //更新值
            float newExp = (PlayerData.Instance.Exp * 1f) / oldExpMax;
            while (expBar.fillAmount < newExp) {
                expBar.fillAmount += Time.deltaTime / expChangeTime * newExpStep;
                yield return null;
            }
            expText.text = PlayerData.Instance.Exp + "/" + oldExpMax;

        }
        // Moving the snapshot forward makes the next change animate from the new value.
        _oldExp = PlayerData.Instance.Exp;
        yield return null;
    }

    /// <summary>
    /// Reply to C2SBattleEnd. Its sc field is shown as the award and logged as earned currency, and
    /// the rest of the panel comes from the figures cached by InitGameResult.
    /// </summary>
    void CallBack_Protobuf_GameResult(byte[] _msgData) {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        S2CBattleEnd msg = SocketManager.ProtoBuf_Deserialize<S2CBattleEnd>(_msgData);
        int sc = msg.sc;
        RefreshUI(_isWin, _rank, _killNum, sc, _maxPlayerNum, _killName);
        AnalyticsWrapper.Instance.GetItem(true, sc, null, 0, 0, Umeng.GA.BonusSource.Source4);

        //添加友盟打点数据
        SendUMData();

        //排名
        C2SGetCurrentRank sendData = new C2SGetCurrentRank();
        // Rank data is requested only after the battle-end reply, so the rank rows appear after
        // the result labels.
        sendData.type = 5;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetCurrentRank, sendData);
    }

    /// <summary>
    /// The server has accepted the ad request. A reward box for s_videoADGoldGameReslutS is shown,
    /// and confirming it starts the rewarded video through Callback_PlayGetGold.
    /// </summary>
    void CallBack_Protobuf_UnityAD(byte[] _msgData) {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        Singleton<UIMessageBox>.Instance.PlayGetGold(ServerManager.s_videoADGoldGameReslutS, Callback_PlayGetGold);

        //添加友盟打点数据
        AnalyticsWrapper.Instance.GetItem(true, ServerManager.s_videoADGoldGameReslutS, null, 0, 0, Umeng.GA.BonusSource.Source7);
    }

    /// <summary>
    /// The server has confirmed the finished video. The box for s_videoADGoldGameReslutE is shown
    /// without a callback, so the chain ends here.
    /// </summary>
    void CallBack_Protobuf_UnityADFinish(byte[] _msgData) {
        Singleton<UIMessageBox>.Instance.PlayGetGold(ServerManager.s_videoADGoldGameReslutE);

        //添加友盟打点数据
        AnalyticsWrapper.Instance.GetItem(true, ServerManager.s_videoADGoldGameReslutE, null, 0, 0, Umeng.GA.BonusSource.Source8);

    }

    void CallBack_Protobuf_GetCurrentRank(byte[] _msgData) {
        S2CGetCurrentRank msg = SocketManager.ProtoBuf_Deserialize<S2CGetCurrentRank>(_msgData);
        int type = msg.type;
        List<int> rank = msg.rank;

        ShowRankInfo(rank);
    }

    /// <summary>
    /// Compares each incoming rank slot with PlayerData.currentRankList. A row is added for every
    /// board where the player is ranked for the first time or moved to a smaller, better number. A
    /// 0 in the incoming list means no rank on that board, and that board is skipped.
    /// </summary>
    void ShowRankInfo(List<int> rank) {
        // Panel heights for 1 to 4 changed boards, indexed by changeCount - 1: two changes give
        // 100, and three give 140.
        int[] infoItemHeight = new int[] { 100, 100, 140, 180 };
        // An empty stored list is padded with four zeros, so every board counts as ranked for the
        // first time.
        if (PlayerData.Instance.currentRankList.Count == 0) {
            for (int i = 0; i < 4; i++) {
                PlayerData.Instance.currentRankList.Add(0);
            }
        }

        // The first pass only counts changes, so the panel can be sized before any row is added.
        int changeCount = 0;//排名变化的个数
        for (int i = 0; i < rank.Count; i++) {
            if (rank[i] == 0) {
                continue;
            }
            //当前榜单无排名，0的话表示异常数据
            if (PlayerData.Instance.currentRankList[i] != 0) {
                //和之前的排名有变化，进入后端数据是从大到小的
                if (rank[i] < PlayerData.Instance.currentRankList[i]) {
                    changeCount++;
                }
            }
            else { //当前是第一次排名 PlayerData.Instance.currentRankList[i] == 0
                changeCount++;

            }
        }

        //更改排名信息面板的高度
        if (changeCount > 0) {
            RectTransform rt = gameResultInfo.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(300, infoItemHeight[changeCount - 1]);
        }

        // 今日鸡王，今日击杀王，本周鸡王，本周击杀王
        string[] rankName = new string[]{ "IDS_NAME_RANK_TODAY_CHICKEN", "IDS_NAME_RANK_TODAY_KILL",
                                          "IDS_NAME_RANK_WEEK_CHICKEN", "IDS_NAME_RANK_WEEK_KILL"};
        // Rows follow the order of the four localization keys, so rank[i] must use the same board
        // order.
        for (int i = 0; i < rank.Count; i++) {
            if (rank[i] == 0) {
                continue;
            }
            if (PlayerData.Instance.currentRankList[i] != 0) {
                //和之前的排名有变化，进入后端数据是从大到小的
                if (rank[i] < PlayerData.Instance.currentRankList[i]) {
                    GameObject infoItem = EldaTec.UITools.AddChild(gameResultInfo.gameObject, gameResultInfoItem);
                    //赋值
                    GameResultRankInfoItem comp = infoItem.GetComponent<GameResultRankInfoItem>();
                    comp.gameObject.SetActive(true);
                    // Each row gets the board name, the stored previous rank (0 on a first
                    // ranking) and the new rank.
                    comp.InitRankInfoItem(EldaTec.Localization.Get(rankName[i]), PlayerData.Instance.currentRankList[i], rank[i]);


                }
            }
            else { //当前是第一次排名 PlayerData.Instance.currentRankList[i] == 0
                GameObject infoItem = EldaTec.UITools.AddChild(gameResultInfo.gameObject, gameResultInfoItem);
                //赋值
                GameResultRankInfoItem comp = infoItem.GetComponent<GameResultRankInfoItem>();
                comp.gameObject.SetActive(true);
                comp.InitRankInfoItem(EldaTec.Localization.Get(rankName[i]), PlayerData.Instance.currentRankList[i], rank[i]);


            }
        }

        //update
        PlayerData.Instance.currentRankList = rank;

    }


    //游戏结算            isWin=是否获胜     rank=当前排名     killNum= 击杀数量     maxPlayerNum=玩家总数
    public void InitGameResult(bool isWin, int rank, int killNum, int maxPlayerNum, string killName) {
        // The fields set here are read back when the BattleEnd reply requested below arrives.
        _isWin = isWin;
        //活跃用户进入游戏时长
        int gameTime = int.Parse(Utils.GetTimeStamp(true)) - int.Parse(PlayerData.Instance.enterGameTime);

        if (_isWin) {
            Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(Const.audio_bg_win);
        }
        //参数
        _rank = rank;
        _killNum = killNum;
        _maxPlayerNum = maxPlayerNum;
        _killName = killName;
        //领取金币按钮
        _waitADTime = -1;
        // Cooldown check. The PlayerPrefs default is now minus the interval, so with no saved time
        // the difference equals the interval and the button is claimable. Example: an interval of
        // 300 with the last ad 100 seconds ago leaves 200 to count down.
        int curTimeStamp = int.Parse(Utils.GetTimeStamp(true));
        int lastShowAdTimeStamp = PlayerPrefs.GetInt(PrefsKey.showAdTimeStampGameReslut, curTimeStamp - ServerManager.s_videoADtimeGameResult);
        if (curTimeStamp - lastShowAdTimeStamp >= ServerManager.s_videoADtimeGameResult) {
            //允许显示
            goldText.text = EldaTec.Localization.Get("IDS_DES_CLAIM_GOLD");
            btnGetGold.enabled = true;
        }
        else {
            //时间没有到
            _waitADTime = ServerManager.s_videoADtimeGameResult - (curTimeStamp - lastShowAdTimeStamp);
            goldText.text = Utils.GetTimeStr(_waitADTime);
            btnGetGold.enabled = false;

        }

        //向服务器发送消息
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        // The loading box opened just above is closed by the BattleEnd reply.
        C2SBattleEnd sendData = new C2SBattleEnd();
        sendData.rank = rank;
        sendData.killNum = killNum;
        // Task progress is sent as id:value pairs joined by |. For example, 2 grenade kills, 300
        // seconds since entering and 1 potion give 6:2|7:300|8:1.
        sendData.taskParams = "6:" + PlayerData.Instance.grenadeKillNum + "|7:" + gameTime + "|8:" + PlayerData.Instance.potionUseNum;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_BattleEnd, sendData);

        //设置头像
        plyaerIcon.sprite = Resources.Load("UI/ugui/HeadIcon/" + Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headIcon).icon, typeof(Sprite)) as Sprite;
        // A frame whose icon name equals this value hides the frame image; any other name is
        // loaded from the HeadFrame folder.
        if (Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headFrame).icon == "touxiangkuang_lv0") {
            headFrame.gameObject.SetActive(false);
        }
        else {
            headFrame.gameObject.SetActive(true);
            headFrame.sprite = Resources.Load("UI/ugui/HeadFrame/" + Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headFrame).icon, typeof(Sprite)) as Sprite;
        }

    }


    //游戏结算更新    参数同上InitGameResult
    public void RefreshUI(bool isWin, int rank, int killNum, int gold, int maxPlayerNum, string killName = "") {
        // Only writes labels; the gold shown is the server's figure.
        killText.text = killNum.ToString();

        awardText.text = gold.ToString();

        curRankText.text = rank.ToString();
        playerNumText.text = "/" + maxPlayerNum.ToString();
        playerNameText.text = PlayerData.Instance.nickName;
        // Only the losing branch writes loseText, formatting killName (empty by default) into the
        // localized message.
        if (isWin) {
            win.SetActive(true);
        }

        else {
            win.SetActive(false);
            loseText.text = string.Format(EldaTec.Localization.Get("IDS_DES_BE_KILLED_REMINDER"), killName);
        }
    }

    /// <summary>
    /// Sends per-match analytics. There is one event per weapon id for uses and one for hits, then
    /// either the winning weapons in slots 2 and 3 or the death cause, then the start, enter and
    /// game-over timestamps.
    /// </summary>
    void SendUMData() {
        //武器使用次数
        foreach (KeyValuePair<string, int> kvp in GameMain.Instance.umWeaponUseDict) {
            string id = kvp.Key;
            int count = kvp.Value;
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("count", count);
            AnalyticsWrapper.Instance.LogEvent(id + Const.um_weapon_use, param);
        }

        //武器攻击命中次数
        foreach (KeyValuePair<string, int> kvp in GameMain.Instance.umHitDict) {
            string id = kvp.Key;
            int count = kvp.Value;
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("count", count);
            AnalyticsWrapper.Instance.LogEvent(id + Const.um_weapon_hit, param);
        }

        //获胜武器搭配
        if (_isWin) {
            string weapon1 = string.Empty;
            string weapon2 = string.Empty;
            // An empty slot leaves its parameter as an empty string.
            if (GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[2] != string.Empty) {
                weapon1 += GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[2];
            }

            if (GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[3] != string.Empty) {
                weapon2 += GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[3];
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("weapon1", weapon1);
            param.Add("weapon2", weapon2);
            AnalyticsWrapper.Instance.LogEvent(Const.um_win_use_weapon, param);

        }
        //淘汰例外
        else {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("way", GameMain.Instance.umDeadWay);
            AnalyticsWrapper.Instance.LogEvent(Const.um_dead_way, param);


        }

        //游戏持续时间分布
        PlayerData.Instance.gameOverTime = Utils.GetTimeStamp(true);
        // gameOverTime is stamped just before the timing event, so all three times go out
        // together.
        Dictionary<string, object> btime = new Dictionary<string, object>();
        btime.Add("s_time", PlayerData.Instance.startGameTime);
        btime.Add("e_time", PlayerData.Instance.enterGameTime);
        btime.Add("o_time", PlayerData.Instance.gameOverTime);
        AnalyticsWrapper.Instance.LogEvent(Const.um_time, btime);
    }

    /// <summary>
    /// Runs when the reward box is confirmed; the button id is ignored.
    /// </summary>
    void Callback_PlayGetGold(ID_BUTTON button) { //观看广告结束后给奖励
        ShowAdReward();
    }


    //播放广告
    void ShowAdReward() {
        //广告播放时间
        int curTimeStamp = int.Parse(Utils.GetTimeStamp(true));
        // The time is saved before the video plays, so the cooldown applies whether or not the
        // video completes.
        PlayerPrefs.SetInt(PrefsKey.showAdTimeStampGameReslut, curTimeStamp);

        _waitADTime = ServerManager.s_videoADtimeGameResult;

        goldText.text = Utils.GetTimeStr(_waitADTime);
        btnGetGold.enabled = false;

        // Completion is reported to the server only from AdFinishCallback, and the server answers
        // with UnityADFinish.
        AdmobAds.Instance.ShowRewardBasedVideo(AdFinishCallback);
    }

    void AdFinishCallback() {
        //只有发送时间到服务器才会发奖励
        C2SSeeUnityAdFinish _msgSend = new C2SSeeUnityAdFinish();
        _msgSend.type = (int)EnumUnityADType.GameResult;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityADFinish, _msgSend);
    }


    //Restart按钮
    public void OnRestartClick() {
        CloseGame(true);
    }

    //领取奖券
    public void OnADOnClick() {
        // The loading box opened here is closed in CallBack_Protobuf_UnityAD.
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        C2SSeeUnityAd _msgSend = new C2SSeeUnityAd();
        _msgSend.type = (int)EnumUnityADType.GameResult;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityAD, _msgSend);
    }

    //关闭按钮
    public void OnCloseOnClick() {
        CloseGame(false);
    }

    /// <summary>
    /// Interstitial frequency. With s_adGameNum at 3 and the counter at 1, two closes raise it to
    /// 3, and the third close shows the ad and resets the counter to 1.
    /// </summary>
    void CloseGame(bool isRestGame = false) {

        //show ad//
        //广告显示策略，每局结算的时候显示一次广告。
        //广告显示频率参数化ServerManager.s_adGameNum             
        if (ServerManager.s_adIsOpen == true && PlayerData.Instance.curAdGameNum >= ServerManager.s_adGameNum) {
            PlayerData.Instance.curAdGameNum = 1;
            Singleton<GameLogicManager>.Instance.isShowGoogleAD = true;
            if (AdmobAds.Instance != null) {
                AdmobAds.Instance.ShowInterstitial();
            }

        }
        else {
            PlayerData.Instance.curAdGameNum++;
        }


        // The restart flag is stored on the GameLogicManager singleton before the scene changes.
        Singleton<GameLogicManager>.Instance.isRestGame = isRestGame;


        // Match state is reset and cleared before leaving. Online matches also leave the Photon
        // room and load the title through PhotonNetwork, while AI matches load it directly.
        GameMain.Instance.ResetGame();
        GameMain.Instance.ClearData();
        if (!PlayerData.Instance.isAIModel) {
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.LoadLevel(Const.SceneTitle);
        }
        else {
            UnityEngine.SceneManagement.SceneManager.LoadScene(Const.SceneTitle);
        }
    }

    // Update is called once per frame
    void Update() {
    }
}
