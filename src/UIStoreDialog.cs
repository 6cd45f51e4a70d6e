/*
 * A detail dialog for one shop entry. It shows a rotatable preview of the item's model, one of the
 * Buy, equip (No) or equipped (Yes) buttons, and a rewarded-video button with a cooldown. Requests
 * go out through SocketManager, and replies come back through MessageCenter handlers that are
 * registered only while the dialog is enabled. Each reply updates PlayerData and makes the owning
 * UIStore redraw its rows. InitDialogInfo must run before any button handler, since the handlers
 * read the stored shop entry and store. The ad cooldown is saved in PlayerPrefs and counted down
 * each second in _waitADTime.
 */
using UnityEngine;
using UnityEngine.UI;
using ProtoCode;
using UnityEngine.Advertisements;
using EldaTec;

public class UIStoreDialog: MonoBehaviour
{
    public GameObject modelPreview;
    public GameObject btnYes;
    public GameObject btnNo;
    public GameObject btnBuy;
    public Button btnAd;
    public Text adText;
    public Text nameText;
    public Text propText;
    /// <summary>
    /// Seconds left before the ad button unlocks, counted down by OnTimerBySecond; -1 means no
    /// countdown is running.
    /// </summary>
    int _waitADTime;
    /// <summary>
    /// Item ID of the pending use request, read by the use-reply handler.
    /// </summary>
    string _curItemID;
    UIStore _uiStore;
    /// <summary>
    /// Row index in UIStore.itemList, passed to RefreshChooseItem after a buy or a use.
    /// </summary>
    int _id;
    ShopInfoData _shopInfoData;
    public UIDraggableRotate draggableRotateTarget;

    void Start()
    {
    }

    public void InitDialogInfo(UIStore target, int id,ShopInfoData data)
    {
        _uiStore = target;
        _id = id;
        _shopInfoData = data;
        // The old preview is removed first, so only one model sits under modelPreview.
        ClearAllPreviewModel();
        GameObject model = EvroLio.ResourceLoader.Load(DataManager.Instance.itemDataList.GetData(_shopInfoData.itemID).modelItem) as GameObject;
        PlayerPreview preview = UITools.AddChild(modelPreview, model).GetComponent<PlayerPreview>();
        draggableRotateTarget.target = preview.transform;
        int timeStamp = int.Parse(Utils.GetTimeStamp(true));
        // When no stamp is stored, the default is now minus the cooldown. The difference then
        // equals the cooldown, so the button starts unlocked.
        int adTime = PlayerPrefs.GetInt(PrefsKey.showAdTimeStamp,timeStamp - ServerManager.s_videoADtime);
        // Cleared first so that a countdown left from an earlier showing stops, unless the else
        // branch sets a new one.
        _waitADTime = -1;
        if (timeStamp - adTime >= ServerManager.s_videoADtime)
        {
            btnAd.enabled = true;
            adText.text = Localization.Get("IDS_BUTTON_ADVERTISING");
        }
        else
        {
            btnAd.enabled = false;
            // Example: with a cooldown of 300, now at 1000 and the last ad at 900, the elapsed 100
            // is under 300, so 200 remains to count down.
            _waitADTime = ServerManager.s_videoADtime - (timeStamp - adTime);
            adText.text = Utils.GetTimeStr(_waitADTime);
        }
        nameText.text = Localization.Get(DataManager.Instance.itemDataList.GetData(data.itemID).name);
        // Owned and equipped shows Yes, owned but not equipped shows No (tap to equip), and not
        // owned shows Buy.
        if (PlayerData.Instance.itemDict.ContainsKey (data.itemID)) {
            if (PlayerData.Instance.role_mine.modelID == data.itemID) {
                btnBuy.SetActive (false);
                btnYes.SetActive (true);
                btnNo.SetActive (false);
            } else {
                btnBuy.SetActive (false);
                btnYes.SetActive (false);
                btnNo.SetActive (true);
            }
        } else {
            btnBuy.SetActive (true);
            btnYes.SetActive (false);
            btnNo.SetActive (false);
        }
    }

    void ClearAllPreviewModel()
    {
        for (int i = 0; i < modelPreview.transform.childCount; ++i)
        {
            // Only children carrying PlayerPreview are removed; other children of modelPreview
            // stay.
            if(modelPreview.transform.GetChild(i).GetComponent<PlayerPreview>() != null)
            {
                GameObject.Destroy(modelPreview.transform.GetChild(i).gameObject);
            }
        }
    }

    public void YesOnClick()
    {
    }

    public void NoOnClick()
    {
        UseItem(_shopInfoData.itemID);
    }

    public void buyOnClick()
    {
        // Gold is checked before sending. When gold falls short, only a message is shown and no
        // request is sent.
        if (PlayerData.Instance.gold < _shopInfoData.price)
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent (EldaTec.Localization.Get ("IDS_DES_NO_MONEY"), MB_TYPE.MB_SCALE_TEXT);
            return;
        }
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage ();
        C2SBuyItem c_sBuyItem = new C2SBuyItem();
        // The buy request carries the shop entry's id, whereas use requests carry the item's
        // itemID.
        c_sBuyItem.itemID = _shopInfoData.id;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_BuyItem, c_sBuyItem);
    }

    public void FreeGoldClick()
    {
        Singleton<UIMessageBox>.Instance.HideMessageContent ();
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage ();
        C2SSeeUnityAd _c2SSeeUnityAd = new C2SSeeUnityAd ();
        // Starts the ad flow: the reply to this request leads to the gold animation, then the
        // video, then the finish request.
        _c2SSeeUnityAd.type = (int)EnumUnityADType.Store;
        SocketManager.Instance.SendMessage (ProtocolCommand.protobuf_UnityAD, _c2SSeeUnityAd);
    }

    public void CloseOnClick()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        MessageCenter.Instance.addObsever(ProtocolCommand.protobuf_UnityAD, CallBack_Protobuf_UnityAD);
        MessageCenter.Instance.addObsever(ProtocolCommand.protobuf_BuyItem, CallBack_Protobuf_BuyItem);
        // UIStore also observes this command, so when both objects are enabled a use reply reaches
        // both handlers.
        MessageCenter.Instance.addObsever(ProtocolCommand.protobuf_UseItem, CallBack_Protobuf_UseItem);
        MessageCenter.Instance.addObsever(ProtocolCommand.protobuf_UnityADFinish, CallBack_Protobuf_UnityADFinish);
        TimerManager.Instance.OnTimerBySecond += OnTimerBySecond;
    }

    void OnDisable()
    {
        MessageCenter.Instance.removeObserver(ProtocolCommand.protobuf_UnityAD, CallBack_Protobuf_UnityAD);
        MessageCenter.Instance.removeObserver(ProtocolCommand.protobuf_BuyItem, CallBack_Protobuf_BuyItem);
        MessageCenter.Instance.removeObserver(ProtocolCommand.protobuf_UseItem, CallBack_Protobuf_UseItem);
        MessageCenter.Instance.removeObserver(ProtocolCommand.protobuf_UnityADFinish, CallBack_Protobuf_UnityADFinish);
        TimerManager.Instance.OnTimerBySecond -= OnTimerBySecond;
    }

    public void UseItem(string itemID)
    {
        _curItemID = itemID;
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage ();
        C2SUseItem c_sUseItem = new C2SUseItem();
        c_sUseItem.itemID = itemID;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UseItem, c_sUseItem);
    }

    void CallBack_Protobuf_UnityAD(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage ();
        int timeStamp = int.Parse (Utils.GetTimeStamp (true));
        // The cooldown starts as soon as the server acknowledges the request, before the video is
        // played.
        PlayerPrefs.SetInt (PrefsKey.showAdTimeStamp, timeStamp);                
        _waitADTime = ServerManager.s_videoADtime;
        btnAd.enabled = false;
        AnalyticsWrapper.Instance.GetItem (true, ServerManager.s_videoADGoldStoreS, null, 0, 0, Umeng.GA.BonusSource.Source5);
        // The callback passed here leads on to the video through ShowAdReward.
        Singleton<UIMessageBox>.Instance.PlayGetGold (ServerManager.s_videoADGoldStoreS, Callback_PlayGetGold);
    }

    void Callback_PlayGetGold(ID_BUTTON button)
    {
        ShowAdReward (0);
    }

    void CallBack_Protobuf_BuyItem(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage ();
        // The previously equipped item loses its flag before the bought item becomes the model. A
        // newly added entry starts with itemType 1.
        if (PlayerData.Instance.itemDict.ContainsKey (PlayerData.Instance.role_mine.modelID)) {
            PlayerData.Instance.itemDict [PlayerData.Instance.role_mine.modelID].itemType = 0;
        }
        if (!PlayerData.Instance.itemDict.ContainsKey (_shopInfoData.itemID)) {
            ItemInfo _itemInfo = new ItemInfo ();
            _itemInfo.itemID = _shopInfoData.itemID;
            _itemInfo.itemType = 1;
            PlayerData.Instance.itemDict.Add (_itemInfo.itemID, _itemInfo);
        }
        PlayerData.Instance.role_mine.modelID = _shopInfoData.itemID;        
        AnalyticsWrapper.Instance.UseItem (_shopInfoData.itemID, 1, _shopInfoData.price);
        _uiStore.RefreshChooseItem (_id);
        btnBuy.SetActive (false);
        btnYes.SetActive (true);
        btnNo.SetActive (false);
        Singleton<UIMessageBox>.Instance.ShowMessageContent (EldaTec.Localization.Get ("IDS_DES_BUY_SUCCESSFUL"), MB_TYPE.MB_POSITION_TEXT);
    }

    void CallBack_Protobuf_UseItem(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage ();
        // This is the same flag move as for a buy, but for the _curItemID set by UseItem. An item
        // missing from itemDict still becomes the model, just without a flag.
        if (PlayerData.Instance.itemDict.ContainsKey (PlayerData.Instance.role_mine.modelID)) {
            PlayerData.Instance.itemDict [PlayerData.Instance.role_mine.modelID].itemType = 0;
        }
        PlayerData.Instance.role_mine.modelID = _curItemID;
        if (PlayerData.Instance.itemDict.ContainsKey (_curItemID)) {
            PlayerData.Instance.itemDict [_curItemID].itemType = 1;
        }        
        _uiStore.RefreshChooseItem (_id);
        btnBuy.SetActive (false);
        btnYes.SetActive (true);
        btnNo.SetActive (false);
    }

    void CallBack_Protobuf_UnityADFinish(byte[] _msgData)
    {
        // Reply to the finish request sent by AdFinishCallback; it shows the gold amount for the
        // finished video.
        Singleton<UIMessageBox>.Instance.PlayGetGold (ServerManager.s_videoADGoldStoreE,null);
        AnalyticsWrapper.Instance.GetItem (true, ServerManager.s_videoADGoldStoreE, null, 0, 0, Umeng.GA.BonusSource.Source6);
    }

    private void ShowAdReward(int rewardGold = 0)
    {
        // AdFinishCallback is handed to the helper as the completion callback that sends the
        // finish request to the server.
        UnityAdsHelper.ShowAd(null, AdFinishCallback);
    }

    private void AdFinishCallback()
    {
        C2SSeeUnityAdFinish _c2SSeeUnityAdFinish = new C2SSeeUnityAdFinish ();
        SocketManager.Instance.SendMessage (ProtocolCommand.protobuf_UnityADFinish, _c2SSeeUnityAdFinish);
    }

    void OnTimerBySecond()
    {
        if (_waitADTime == -1)
        {
            return;
        }
        // Example: a value of 2 ticks to 1 and shows the remaining time; 1 ticks to 0, which
        // unlocks the button and stops the countdown.
        --_waitADTime;
        if (_waitADTime <= 0)
        {
            _waitADTime = -1;
            btnAd.enabled = true;
            adText.text = Localization.Get("IDS_BUTTON_ADVERTISING");
            return;
        }
        adText.text = Utils.GetTimeStr(_waitADTime);
    }

}
