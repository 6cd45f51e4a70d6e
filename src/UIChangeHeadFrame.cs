/*
 * Shows the player's head-frame choices in a grid, marks which ones the server reports as owned,
 * and lets the player apply an owned frame. Each time the panel is enabled it asks the server for
 * ownership, and the reply fills headInfoDict and rebuilds the grid of HeadFrameItem rows, each
 * handed this panel. SetCurChooseHeadInfo previews a chosen id. OnClickOK sends the change for
 * that id, and the change reply records it on the player's role data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using EldaTec;

public class UIChangeHeadFrame : MonoBehaviour
{
    public GameObject headInfo;
    public Text hintText;
    public GameObject grid;
    public Material UGUI_GARY;
    public Image headIcon;
    public Image headFrame;
    public Text nameText;
    public Text descText;
    public GameObject headItemPrefab;
    /// <summary>
    /// Item id to state for each head frame the server reports; this class only tests for a key
    /// being present, which counts as owned.
    /// </summary>
    public Dictionary<string, int> headInfoDict = new Dictionary<string, int>();
    /// <summary>
    /// Frames of portrait type 2 in display order, owned first; rebuilt on every ownership reply.
    /// </summary>
    public Dictionary<string, ItemData> sortHeadInfoDict = new Dictionary<string, ItemData>();

    /// <summary>
    /// Id previewed last; OnClickOK sends it and the change reply writes it to the player, so it
    /// must still hold the sent id when the reply arrives.
    /// </summary>
    public string curItemID;
    private void Awake()
    {
        // Handlers are registered once per instance and removed in OnDestroy, so they stay live
        // while the panel is disabled.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetHeadFrameInfo, CallBack_Protobuf_GetHeadFrameInfo);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangeHeadFrame, CallBack_Protobuf_ChangeHeadFrameInfo);
    }
    // Use this for initialization
    void Start() 
    {
        
    }

    void OnEnable()
    {
        // Every enable resets to the hint state and refetches ownership, so the grid follows the
        // server each time the panel opens.
        hintText.gameObject.SetActive(true);
        headInfo.gameObject.SetActive(false);
        GetHeadFrameData();
    }

    void OnDestroy()
    {
        // The singleton may already be gone during shutdown, in which case removal is skipped.
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetHeadFrameInfo, CallBack_Protobuf_GetHeadFrameInfo);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangeHeadFrame, CallBack_Protobuf_ChangeHeadFrameInfo);
        }
    }

    void SetCurHeadInfo(string id)
    {
        var itemData = Singleton<DataManager>.Instance.itemDataList.GetData(id);
        nameText.text = Localization.Get(itemData.name);
        descText.text = Localization.Get(itemData.desc);

        // The portrait always shows the player's current head icon; only the frame sprite follows
        // the previewed item.
        headIcon.sprite = (Resources.Load("UI/ugui/HeadIcon/" + PlayerData.Instance.role_mine.headIcon, typeof(Sprite))) as Sprite;
        headFrame.sprite = (Resources.Load("UI/ugui/HeadFrame/" + itemData.icon, typeof(Sprite))) as Sprite;

        // Unowned frames are previewed with the gray material; owned ones clear the material back
        // to the default.
        if (!headInfoDict.ContainsKey(id))
        {
            SetGrayColor();
        }
        else
        {
            RecoveryGrayColor();
        }
    }
    public void SetGrayColor()
    {
        headIcon.material = UGUI_GARY;
        headFrame.material = UGUI_GARY;
    }
    public void RecoveryGrayColor()
    {
        headIcon.material = null;
        headFrame.material = null;
    }

    void GetHeadFrameData()
    {
        // The loading message shown here is stopped by the ownership reply handler.
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();

        ProtoCode.C2SGetHeadFrameInfo msg = new ProtoCode.C2SGetHeadFrameInfo();
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetHeadFrameInfo, msg);
    }

    void CallBack_Protobuf_GetHeadFrameInfo(byte[] _msgData)
    {
        ProtoCode.S2CGetHeadFrameInfo msg = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CGetHeadFrameInfo>(_msgData);
        // Cleared first so a repeated reply replaces the old entries; Add throws if one reply
        // lists the same item id twice.
        headInfoDict.Clear();
        for (int i = 0; i < msg.headFrameInfos.Count; i++)
        {
            headInfoDict.Add(msg.headFrameInfos[i].itemID, msg.headFrameInfos[i].state);
        }
        InitData();
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
    }

    void CallBack_Protobuf_ChangeHeadFrameInfo(byte[] _msgData)
    {
        ProtoCode.S2CGetHeadFrameInfo msg = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CGetHeadFrameInfo>(_msgData);
        PlayerData.Instance.role_mine.headFrame = curItemID;
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_NAME_AlTER_SUCCESS"), MB_TYPE.MB_SCALE_TEXT);
    }

    void ClearAllGridElements()
    {
        // Destroy takes effect later in the frame, so the child count and indices stay stable
        // during this loop.
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
    }
    void InitData()
    {
        ClearAllGridElements();
        var itemInfos = Singleton<DataManager>.Instance.itemDataList.itemDict;
        var portraits = Singleton<DataManager>.Instance.portraitDataList.portraitDict;

        // Keeps only items that also have a portrait entry under the same key.
        var framePortraits = from item in itemInfos
                             join portrait in portraits
                             on item.Key equals portrait.Key
                             select new { item, portrait };

        // Left join: frames with no entry in headInfoDict get a default pair whose Key is null.
        var withOwned = from pair in framePortraits  // 将 pair 加入组
                        join owned in headInfoDict  // 右侧序列
                        on pair.item.Key equals owned.Key  // 两个序列的连接条件
                                                           // 这里需要使用 GroupJoin
                        into ownedGroup  // 使用 into 加入组
                        from ownedFrame in ownedGroup.DefaultIfEmpty()  // 使用 from 得到加入的内容
                        select new { pair, ownedFrame };

        // Owned frames sort before unowned ones, then each group by portrait order; e.g. owned
        // order 5, unowned order 1, owned order 2 come out as owned 2, owned 5, unowned 1.
        var sortedFrames = from row in withOwned
                           where row.pair.portrait.Value.type == 2
                           orderby (string.IsNullOrEmpty(row.ownedFrame.Key) ? 0 : 1) descending, row.pair.portrait.Value.order
                           select row.pair.item;

        sortHeadInfoDict = sortedFrames.ToDictionary(c => c.Key, c => c.Value);

        int index = 0;
        HeadFrameItem headItem = null;
        // Each prefab row holds four slots: a new row is added at index 0, 4, 8 and so on, and
        // index % 4 picks the slot.
        foreach (var key in sortHeadInfoDict.Keys)
        {
            if (index % 4 == 0)
            {
                headItem = EldaTec.UITools.AddChild(grid.gameObject, headItemPrefab).GetComponent<HeadFrameItem>();
                headItem.gameObject.SetActive(true);
            }
            headItem.InitHeadItemData(this, index % 4 , key);
            index++;
        }

        // A final "none" slot follows the frames. With 6 frames the loop ends at index 6, so it
        // fills slot 2 of the second row; with 8 it starts a third row; with no frames the first
        // row is created here.
        if (index % 4 == 0)
        {
            headItem = EldaTec.UITools.AddChild(grid.gameObject, headItemPrefab).GetComponent<HeadFrameItem>();
            headItem.gameObject.SetActive(true);
        }
        headItem.InitHeadItemData(this, index % 4, "none");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnClickOK()
    {

        // Unowned frames show a notice and send no request.
        if (!headInfoDict.ContainsKey(curItemID))
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_AVATAR_UNLOCK"), MB_TYPE.MB_SCALE_TEXT);
            return;
        }

        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();

        ProtoCode.C2SChangeHeadFrame msg = new ProtoCode.C2SChangeHeadFrame();
        msg.itemID = curItemID;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_ChangeHeadFrame, msg);
    }

    public void SetCurChooseHeadInfo(string id)
    {
        // The first pick hides the hint and reveals the detail panel.
        if (hintText.gameObject.activeSelf)
        {
            hintText.gameObject.SetActive(false);
        }

        if (!headInfo.gameObject.activeSelf)
        {
            headInfo.gameObject.SetActive(true);
        }

        curItemID = id;
     
        SetCurHeadInfo(curItemID);
    }
}
