/*
 * Runs a head-frame picker panel. Each time the panel is enabled it resets the preview side and
 * asks the server for the player's head-frame list. When the reply arrives, initHead rebuilds one
 * toggle per frame from the item and portrait tables. Picking a toggle shows a preview of that
 * frame around the current head icon and sets Enable by whether the server listed that frame. The
 * change button sends a change request for indexID only when Enable is true. Both server replies
 * come in through MessageCenter observers added in Awake and removed in OnDestroy, and each reply
 * closes the loading box opened before its request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvroLio;
using EldaTec;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using ProtoCode;

public class PlayerHeadFrame : MonoBehaviour
{
    public GameObject HeadframeNametext;
    public GameObject Conditiontext;
    public GameObject HeadFrameImageplane;
    public GameObject HeadImageplane;
    public GameObject HeadFrameToggleGroup;
    public GameObject ChangeHeadFrameButton;
    public GameObject ChangeHeadButton;
    public GameObject GetButton;
    public GameObject NewHeadBG;
    public bool Enable;

    /// <summary>
    /// Holds item ID to state from the latest server reply. A key's presence marks the frame as
    /// listed for the player, and only the UseAble state preselects its toggle.
    /// </summary>
    Dictionary<string, int> HeadFrameDictionary = new Dictionary<string, int>();

    /// <summary>
    /// Rebuilt by initHead from the joined query, and toggles are created by walking its keys.
    /// </summary>
    private Dictionary<string, ItemData> SortHeadFrameDictionary = new Dictionary<string, ItemData>();
    /// <summary>
    /// The frame last picked through ChooseHeadframe; it is sent by the change button and copied
    /// into role data when the change reply arrives.
    /// </summary>
    public string indexID = String.Empty;
    /// <summary>
    /// The head icon drawn inside every frame toggle and inside the preview.
    /// </summary>
    public string SelectHeadID = String.Empty;

    private void Awake()
    {
        // Handlers are added once per object lifetime and stay until OnDestroy, so a reply that
        // arrives while the panel is disabled still runs its handler.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetHeadFrameInfo, CallBack_Protobuf_GetHeadFrame);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangeHeadFrame, CallBack_Protobuf_ChangeHeadFrame);
    }


    private void OnEnable()
    {
        // Must be read before the request, because initHead and ChooseHeadframe build portraits
        // from SelectHeadID.
        SelectHeadID = PlayerData.Instance.role_mine.headIcon;
        ResetRight();
        GetHeadframeData();
    }

    public void GetHeadframeData()
    {
        // Stays open until CallBack_Protobuf_GetHeadFrame stops it.
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();

        C2SGetHeadFrameInfo msg = new C2SGetHeadFrameInfo();
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetHeadFrameInfo, msg);
    }

    void ChangeHeadframe(string id)
    {
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();

        C2SChangeHeadFrame msg = new C2SChangeHeadFrame();
        msg.itemID = id;

        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_ChangeHeadFrame, msg);
    }


    private void OnDestroy()
    {
        // Removal is skipped entirely when no MessageCenter instance exists.
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetHeadFrameInfo,
                CallBack_Protobuf_GetHeadFrame);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangeHeadFrame,
                CallBack_Protobuf_ChangeHeadFrame);
        }
    }

    private void CallBack_Protobuf_GetHeadFrame(byte[] _msgData)
    {
        S2CGetHeadFrameInfo response = SocketManager.ProtoBuf_Deserialize<S2CGetHeadFrameInfo>(_msgData);
        // Cleared first so only the latest reply counts; Add throws if one reply repeats an
        // itemID.
        HeadFrameDictionary.Clear();
        for (int i = 0; i < response.headFrameInfos.Count; i++)
        {
            HeadFrameDictionary.Add(response.headFrameInfos[i].itemID, response.headFrameInfos[i].state);
        }

        initHead();
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
    }

    private void CallBack_Protobuf_ChangeHeadFrame(byte[] _msgData)
    {
        S2CChangeHeadFrame response = SocketManager.ProtoBuf_Deserialize<S2CChangeHeadFrame>(_msgData);
        // Role data takes the locally chosen indexID; no field of the response is read.
        PlayerData.Instance.role_mine.headFrame = indexID;
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_NAME_AlTER_SUCCESS"), MB_TYPE.MB_SCALE_TEXT);
    }

    public void initHead()
    {
        // Unity's Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay
        // stable during this loop.
        for (int i = 0; i < HeadFrameToggleGroup.transform.childCount; i++)
        {
            Destroy(HeadFrameToggleGroup.transform.GetChild(i).gameObject);
        }
        var itemDict = Singleton<DataManager>.Instance.itemDataList.itemDict;
        var portraitDict = Singleton<DataManager>.Instance.portraitDataList.portraitDict;
        // Items without a portrait entry are dropped, and only portrait type 2 is kept. An unowned
        // frame gets a default pair with a null Key and scores 0, while an owned one scores 1.
        // Descending order puts owned frames first, then sorts by portrait order, so an owned
        // frame with order 5 precedes an unowned one with order 1.
        var sortedFrames = from itemEntry in itemDict
                           join portraitEntry in portraitDict on itemEntry.Key equals portraitEntry.Key
                           join owned in HeadFrameDictionary on itemEntry.Key equals owned.Key into ownedGroup
                           from ownedFrame in ownedGroup.DefaultIfEmpty()
                           where portraitEntry.Value.type == 2
                           orderby string.IsNullOrEmpty(ownedFrame.Key) ? 0 : 1 descending, portraitEntry.Value.order
                           select itemEntry;
        
        SortHeadFrameDictionary = sortedFrames.ToDictionary(c => c.Key, c => c.Value);
        foreach (var key in SortHeadFrameDictionary.Keys)
        {
            GameObject itemPrefab = ResourceLoader.Load("Prefabs/UI/HeadFrame/HeadFrame")as GameObject;

            GameObject item = Instantiate(itemPrefab, HeadFrameToggleGroup.transform);
            item.GetComponent<PlayerHeadGray>().HeadID = key;
            // The per-frame prefab path is Const.prefab_headframe followed by the item ID.
            GameObject headFrame = ResourceLoader.Load(Const.prefab_headframe + key) as GameObject;
            GameObject headFrameobj = Instantiate(headFrame, item.GetComponent<PlayerHeadGray>().HeadFramePanel.transform);
            item.GetComponent<PlayerHeadGray>().HeadFrame = headFrameobj.GetComponent<Image>();

            GameObject portrait = ResourceLoader.Load(Const.prefab_headicon + SelectHeadID) as GameObject;
            GameObject portraitObj = Instantiate(portrait, item.GetComponent<PlayerHeadGray>().HeadPanel.transform);
            item.GetComponent<PlayerHeadGray>().Head = portraitObj.GetComponent<Image>();

            item.GetComponent<Toggle>().group = HeadFrameToggleGroup.GetComponent<ToggleGroup>();
            // Unlisted frames are grayed but still get the selection listener below.
            if(!HeadFrameDictionary.ContainsKey(key))
            {
                item.GetComponent<PlayerHeadGray>().SetGrayColor();
            }
            else
            {
                if (HeadFrameDictionary[key] == (int)system_headframe_sResult.UseAble)
                {
                    // isOn is set before this toggle's listener is attached, so the preselection
                    // does not call ChooseHeadframe for this key.
                    item.GetComponent<Toggle>().isOn = true;
                }
            }
            // The bool is ignored, so a toggle being switched off by the group also calls
            // ChooseHeadframe with its own key.
            item.GetComponent<Toggle>().onValueChanged.AddListener(b => ChooseHeadframe(key));
        }
    }

    public void ChooseHeadframe(string id)
    {
        indexID = id;
        if (!NewHeadBG.activeSelf)
        {
            NewHeadBG.SetActive(true);
        }
        // Reset runs before the new frame and portrait are instantiated into the preview panels.
        NewHeadBG.GetComponent<PlayerHeadGray>().Reset();
        GameObject headFrame = ResourceLoader.Load(Const.prefab_headframe + indexID) as GameObject;
        GameObject headFrameobj = Instantiate(headFrame, NewHeadBG.GetComponent<PlayerHeadGray>().HeadFramePanel.transform);
        NewHeadBG.GetComponent<PlayerHeadGray>().HeadFrame = headFrameobj.GetComponent<Image>();

        GameObject portrait = ResourceLoader.Load(Const.prefab_headicon + SelectHeadID) as GameObject;
        GameObject portraitObj = Instantiate(portrait, NewHeadBG.GetComponent<PlayerHeadGray>().HeadPanel.transform);
        NewHeadBG.GetComponent<PlayerHeadGray>().Head = portraitObj.GetComponent<Image>();
        NewHeadBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        HeadframeNametext.GetComponent<Text>().text = Localization.Get(Singleton<DataManager>.Instance.itemDataList.GetData(indexID).name);
        Conditiontext.GetComponent<Text>().text = Localization.Get(Singleton<DataManager>.Instance.itemDataList.GetData(indexID).desc);

        // Enable depends only on the frame being listed, not on its state value.
        if (!HeadFrameDictionary.ContainsKey(indexID))
        {
            Enable = false;
            NewHeadBG.GetComponent<PlayerHeadGray>().SetGrayColor();
        }
        else
        {
            Enable = true;
            NewHeadBG.GetComponent<PlayerHeadGray>().RecoveryGrayColor();
        }
    }

    public void OnClickGetButton()
    {
    }
    public void OnClickChangeButton()
    {
        // When Enable is false, the unlock message is shown instead of sending a request.
        if (Enable)
        {
            ChangeHeadframe(indexID);
        }
        else
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_AVATAR_UNLOCK"), MB_TYPE.MB_SCALE_TEXT);
        }
    }

    public void ResetRight()
    {
        // Restores the empty preview state: preview hidden, name cleared, preview hint shown,
        // frame button visible, head button hidden.
        NewHeadBG.GetComponent<PlayerHeadGray>().Reset();
        NewHeadBG.SetActive(false);
        HeadframeNametext.GetComponent<Text>().text = string.Empty;
        Conditiontext.GetComponent<Text>().text = Localization.Get("IDS_DES_AVATAR_PREVIEW");
        ChangeHeadFrameButton.SetActive(true);
        ChangeHeadButton.SetActive(false);
    }
}
