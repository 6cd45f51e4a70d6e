/*
 * Reports game events to Umeng Analytics: app open, custom events with parameters, page visits,
 * player level, level start, finish and fail, payments, purchases, item use and bonuses. Calls
 * that report forward their arguments to Umeng.GA or Umeng.Analytics, in some cases dropping some
 * arguments. Awake publishes the component as Instance and OnDestroy clears it, so callers get
 * null outside that lifetime. Start reads the Umeng key and channel from U8SDKInterface, starts
 * Umeng with them and logs OpenAPP. LogEventOnce uses PlayerPrefs to send an event at most once
 * per event name and player uid.
 */
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;
using U8SDK;
using Umeng;

/// <summary>
/// 分析功能服务器改版,
/// </summary>
public class AnalyticsWrapper : MonoBehaviour
{
    /// <summary>
    /// Flurry广点通签名Key,测试签名Key,需改为后台配置
    /// </summary>
    private const string k_flurry_key_default_ios = "YOUR_FLURRY_IOS_KEY";
    private const string k_flurry_key_default_android = "YOUR_FLURRY_ANDROID_KEY";

    /// <summary>
    /// DataEye签名Key
    /// </summary>
    private const string k_DataEye_key_default = "YOUR_DATAEYE_KEY";

    /// <summary>
    /// Awake sets this to the most recent instance, so a later AnalyticsWrapper replaces an earlier
    /// one.
    /// </summary>
    private static AnalyticsWrapper _instance;

    /// <summary>
    ///只放一次教程开启等一次性数据
    /// </summary>
    public bool isRecordLevel;

    /// <summary>
    /// 不能重复统计任务
    /// </summary>
    public List<string> taskIdList = new List<string>();

    public AnalyticsWrapper() { }

    public static AnalyticsWrapper Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Init()
    {
        InitUmengGameAnalytics();
    }

    private void InitUmengGameAnalytics()
    {
        // The key comes from channel configuration under "UmengKey" through an as-cast, so a
        // missing or non-string value gives null.
        string umengKey = U8SDKInterface.Instance.GetChannelValueByKey("UmengKey") as string;
        string channel = U8SDKInterface.Instance.channelName;
        Umeng.Analytics.StartWithAppKeyAndChannelId(umengKey, channel);
        Umeng.Analytics.Event("OpenAPP");
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    ///游戏内购打点
    /// </summary>
    /// <param name="eventName"></param>
    public void LogEventOnce(string eventName)
    {
        //先判断一次否则每次都打点
        if (PlayerPrefs.GetString(eventName + "_" + PlayerData.Instance.uid) == string.Empty)
        {
            // Stores the key's own text as its value so it is non-empty, and later calls for the
            // same event and uid skip sending. For example, event "Pay" for uid 42 uses the key
            // "Pay_42". The mark is written before sending, and sending goes through the static
            // Instance.
            PlayerPrefs.SetString(eventName + "_" + PlayerData.Instance.uid, eventName + "_" + PlayerData.Instance.uid);
            Instance.LogEvent(eventName);
        }
    }

    public void SetCoinNum(long coinNum, string coinType)
    {
    }

    public void GainCoinNum(string reason, string coinType, long gain, long left)
    {
    }

    /// <summary>
    /// Reports a real-money payment from the given source together with the coins it bought. The
    /// string-based overload above sends nothing.
    /// </summary>
    public void GainCoinNum(double cash, Umeng.GA.PaySource source, double coin)
    {
        Umeng.GA.Pay(cash, source, coin);
    }

    public void LoseGainCoinNum(string reason, string coinType, long lost, long left)
    {
    }

    /// <summary>
    /// 设备购买物品（购买金币礼包需7个参数）
    /// </summary>
    /// <param name="itemId">商品ID</param>
    /// <param name="itemType">商品类型(扩散式商品/漏斗型上仙等)</param>
    /// <param name="itemCnt">商品数量</param>
    /// <param name="price">商品货币兑换金额</param>
    /// <param name="vituralCurrency">交易货币</param>
    /// <param name="currencyType">购买消费点</param>
    /// <param name="consumePoint">用来购买的虚拟货币类型(例如”金币”)</param>
    public void BuyItem(string itemId, string itemType, int itemCnt, double price, int vituralCurrency, 
        string currencyType, string consumePoint)
    {
        // Only the item id, count and price reach Umeng; the type, currency and consume-point
        // arguments are not sent.
        Umeng.GA.Buy(itemId, itemCnt ,price);
    }

    /// <summary>
    /// Reports a cash payment from a source together with the item bought, its amount and price, in
    /// a single Umeng.GA.Pay call.
    /// </summary>
    public void BuyItem(double cash, Umeng.GA.PaySource source, string item, int amount, double price)
    {
        Umeng.GA.Pay(cash, source, item, amount, price);
    }
    /// <summary>
    /// 设备获得物品
    /// </summary>
    /// <param name="itemId">商品Id</param>
    /// <param name="itemType">商品类型</param>
    /// <param name="itemCnt">获得商品数量</param>
    /// <param name="reason">获得商品方式（例如购买、掉落等）</param>
    public void GetItem(string itemId, string itemType, int itemCnt, string reason)
    {
    }

    public void UseItem(string item, int amount, double price)
    {
        Umeng.GA.Use(item, amount, price);
    }

    /// <summary>
    /// When isCoin is true, the coin form of Bonus is used and item, amount and price are ignored.
    /// Otherwise the item form is used and coin is ignored.
    /// </summary>
    public void GetItem(bool isCoin, double coin, string item, int amount, double price, Umeng.GA.BonusSource source)
    {
        if (isCoin)
        {
            Umeng.GA.Bonus(coin, source);
        }
        else
        {
            Umeng.GA.Bonus(item, amount, price, source);
        }
    }

    /// <summary>
    /// 设置玩家账户信息，可在登陆成功获取角色列表后进行上报
    /// </summary>
    /// <param name="serverID">maxid</param>
    /// <param name="accountID">流水帐号</param>
    /// <param name="serverName">区服名称:serverID_roleName_rolelevel</param>
    public void SetPlayerAccountInfo(short serverID, int accountID, string serverName)
    {
    }

    /// <summary>
    /// 设置玩家等级
    /// </summary>
    /// <param name="level">玩家</param>
    public void SetPlayerLevel(int level)
    {
        Umeng.GA.SetUserLevel(level);
    }
    /// <summary>
    /// 开始关卡
    /// </summary>
    /// <param name="levelData">关卡数据(例如"玩家uid_mapID_time"组成的字符串)</param>
    public void BeginLevel(string levelData)
    {
        // BeginLevel, FinishLevel and FailLevel each pass levelData unchanged, so one attempt
        // should use the same string for its start and its end.
        Umeng.GA.StartLevel(levelData);
    }

    /// <summary>
    /// 结束关卡
    /// </summary>
    /// <param name="levelData">关卡数据</param>
    public void FinishLevel(string levelData)
    {
        Umeng.GA.FinishLevel(levelData);
    }

    public void FailLevel(string levelData)
    {
        Umeng.GA.FailLevel(levelData);
    }

    public void BeginTaskData(string taskID, string type)
    {
    }

    public void FinshTaskData(string taskID)
    {
    }

    public void SetTaskFail()
    {
    }

    /// <summary>
    /// 发送服务器定义的自定义事件
    /// </summary>
    /// <param name="eventName">客户端定义的自定义的事件标签</param>
    /// <param name="dictParam">客户根据需要需要定义的参数</param>
    public void CustomEvent(string eventName, Dictionary<string, object> dictParam)
    {
    }

    /// <summary>
    /// 打点函数
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="isFirstTime"></param>
    public void LogEvent(string eventName, bool isFirstTime = false)
    {
        // isFirstTime is not read, so every call sends the event; LogEventOnce provides the
        // one-time behaviour.
        Umeng.Analytics.Event(eventName);
    }

    public void LogEvent(string eventName, Dictionary<string, object> dictParam)
    {
        // Umeng takes string values, so each value is converted with ToString: for example,
        // {"level", 3} becomes {"level", "3"}. A null value or a null dictionary throws.
        Dictionary<string, string> parames = new Dictionary<string, string>();
        foreach (KeyValuePair<string, object> pair in dictParam)
        {
            parames.Add(pair.Key, pair.Value.ToString());
        }
        Umeng.Analytics.Event(eventName, parames);
    }

    /// <summary>
    /// 页面打开
    /// </summary>
    /// <param name="pageName"></param>
    public void OpenPage(string pageName)
    {
        // Pass the same pageName to ClosePage as to OpenPage so that both calls name one page.
        Umeng.Analytics.PageBegin(pageName);
    }

    /// <summary>
    /// 页面关闭
    /// </summary>
    /// <param name="pageName"></param>
    public void ClosePage(string pageName)
    {
        Umeng.Analytics.PageEnd(pageName);
    }

    #region 分析功能服务器改版后的方法

    public void SetUserID(string account)
    {
    }

    public void SetServer(int serverId)
    {
    }

    public void SetLevel(int level)
    {
    }

    public void StartAnalytics()
    {

    }

    private void StartFlurry()
    {
    }

    /// <summary>
    /// 活动完成
    /// </summary>
    /// <param name="missionId"></param>
    public void CompleteMission(string missionId)
    {
    }
    /// <summary>
    /// 活动开始
    /// </summary>
    /// <param name="missionId"></param>
    public void BeginQuest(string missionId)
    {
    }

    public void DataEyeSaveWhenApplicationQuit()
    {
    }

    public void UmengProfileSignOff()
    {
        // Signs the current player profile out of Umeng.GA.
        Umeng.GA.ProfileSignOff();
    }
                              
    #endregion

    void OnDestroy()
    {
        // Clears the static reference so that Instance does not return a destroyed component.
        _instance = null;
    }
}
