/*
 * Drives an avatar picker panel. On enable it clears the preview side and asks the server for the
 * player's head icon list, then builds one toggle per portrait of type 1, with owned heads first.
 * Picking a toggle fills the preview and sets indexID and Enable, which the change button reads to
 * either send a change request or show an unlock notice. Server replies come back through
 * MessageCenter callbacks registered in Awake and removed in OnDestroy. Each request shows a
 * loading box that its matching callback stops.
 */
using System.Collections.Generic;
using System.Linq;
using EldaTec;

using UnityEngine;
using UnityEngine.UI;

using ProtoBuf;
using EvroLio;
using ProtoCode;

public class PlayerHead : MonoBehaviour
{
    #region Field
    public GameObject HeadNametext;
    public GameObject Conditiontext;
    public GameObject HeadFrameImageplane;
    public GameObject HeadImageplane;
    public GameObject ChangeHeadFrameButton;
    public GameObject ChangeHeadButton;
    public GameObject GetButton;
    public GameObject HeadToggleGroup;
    public GameObject PlayerHeadFrame;
    public GameObject NewHeadBG;
    /// <summary>
    /// Set by ChooseHeadIcon to whether the previewed head is in HeadDictionary;
    /// OnClickChangeButton sends a change request only while it is true.
    /// </summary>
    public bool Enable = false;
    /// <summary>
    /// Item ID to state from the last server reply; an ID missing here is drawn gray, and state 1
    /// marks the toggle that starts on.
    /// </summary>
    Dictionary<string, int> HeadDictionary = new Dictionary<string, int>();
    /// <summary>
    /// Rebuilt by initHead from the sorted join; its keys decide which toggles are created.
    /// </summary>
    Dictionary<string, ItemData> SortHeadDictionary = new Dictionary<string, ItemData>();
    // 记录选中的头像
    public string indexID = string.Empty;
    // 记录选中的头像框
    public string SelectHeadFrameID = string.Empty;

    #endregion

    #region Mono
    void Awake()
    {
        // Registered here and removed in OnDestroy, so the callbacks stay attached while the panel
        // is disabled too.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetHeadIconInfo, CallBack_Protobuf_GetHeadInfo);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangeHeadIcon, CallBack_Protobuf_ChangeHeadInfo);
    }
    void OnEnable()
    {
        // Must be set before the reply arrives, since initHead and ChooseHeadIcon build frame
        // prefab paths from it.
        SelectHeadFrameID = PlayerData.Instance.role_mine.headFrame;
        ResetRight();
        GetHeadData();
    }
    public void GetHeadData()
    {
        // The loading box stays until CallBack_Protobuf_GetHeadInfo stops it.
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        var req = new C2SGetHeadIconInfo();
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetHeadIconInfo, req);
    }
    private void ChangeHead(string id)
    {
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        var req = new C2SChangeHeadIcon();
        req.itemID = id;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_ChangeHeadIcon, req);
    }
    void Update()
    {
    }
    void OnDestroy()
    {
        // Removal is skipped when no MessageCenter instance is available.
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetHeadIconInfo, CallBack_Protobuf_GetHeadInfo);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangeHeadIcon, CallBack_Protobuf_ChangeHeadInfo);
        }
    }
    #endregion

    #region Pro
    void CallBack_Protobuf_GetHeadInfo(byte[] _msgData)
    {
        S2CGetHeadIconInfo rsp = SocketManager.ProtoBuf_Deserialize<S2CGetHeadIconInfo>(_msgData);
        // Cleared first so a repeat request on re-enable does not collide with old keys; Add still
        // throws if one reply lists the same itemID twice.
        HeadDictionary.Clear();
        for (int i = 0; i < rsp.headIconInfos.Count; i++)
        {
            HeadDictionary.Add(rsp.headIconInfos[i].itemID, rsp.headIconInfos[i].state);
        }
        initHead();

        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
    }
    void CallBack_Protobuf_ChangeHeadInfo(byte[] _msgData)
    {
        S2CChangeHeadIcon rsp = SocketManager.ProtoBuf_Deserialize<S2CChangeHeadIcon>(_msgData);
        // Stores indexID, the head previewed when the change button was pressed, as the player's
        // current icon.
        PlayerData.Instance.role_mine.headIcon = indexID;
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_AVATAR_CONFIRM"), MB_TYPE.MB_SCALE_TEXT);
    }

    public void initHead()
    {
        // Unity defers Destroy to the end of the frame, so child indexes stay valid while the old
        // toggles are removed.
        for (int i = 0; i < HeadToggleGroup.transform.childCount; i++)
        {
            GameObject.Destroy(HeadToggleGroup.transform.GetChild(i).gameObject);
        }

        // Owned heads rank 1 and others 0, sorted descending, then by portrait order; owned A
        // (order 5), unowned B (order 1) and owned C (order 2) come out as C, A, B.
        var PortraitJoinList = from item in Singleton<DataManager>.Instance.itemDataList.itemDict
        join portrait in Singleton<DataManager>.Instance.portraitDataList.portraitDict on item.Key equals portrait.Key
        join owned in HeadDictionary.DefaultIfEmpty() on item.Key equals owned.Key into headGroup
        from ownedHead in headGroup.DefaultIfEmpty()
        where portrait.Value.type == 1 
        orderby (string.IsNullOrEmpty(ownedHead.Key) ? 0 : 1) descending, portrait.Value.order ascending
        select item;
        SortHeadDictionary = PortraitJoinList.ToDictionary(s => s.Key, s => s.Value);
        foreach (string key in SortHeadDictionary.Keys)
        {
            GameObject headItemPrefab = EvroLio.ResourceLoader.Load("Prefabs/UI/HeadIcon/HeadIcon") as GameObject;
            GameObject headItem = GameObject.Instantiate(headItemPrefab, HeadToggleGroup.transform);
            headItem.GetComponent<PlayerHeadGray>().HeadID = key;

            // Every icon is wrapped in the currently selected frame, not a frame of its own.
            GameObject framePrefab = EvroLio.ResourceLoader.Load(Const.prefab_headframe + SelectHeadFrameID) as GameObject;
            GameObject frame = GameObject.Instantiate(framePrefab, headItem.GetComponent<PlayerHeadGray>().HeadFramePanel.transform);
            headItem.GetComponent<PlayerHeadGray>().HeadFrame = frame.GetComponent<Image>();

            GameObject headPrefab = EvroLio.ResourceLoader.Load(Const.prefab_headicon + key) as GameObject;
            GameObject head = GameObject.Instantiate(headPrefab, headItem.GetComponent<PlayerHeadGray>().HeadPanel.transform);
            headItem.GetComponent<PlayerHeadGray>().Head = head.GetComponent<Image>();

            headItem.GetComponent<Toggle>().group = HeadToggleGroup.GetComponent<ToggleGroup>();

            // Heads the player does not own can still be previewed but are drawn gray.
            if (!HeadDictionary.ContainsKey(key))
            {
                headItem.GetComponent<PlayerHeadGray>().SetGrayColor();
            }
            else
            {
                if (HeadDictionary[key] == 1)
                {
                    // Turned on before the listener below is attached, so the starting selection
                    // does not call ChooseHeadIcon.
                    headItem.GetComponent<Toggle>().isOn = true;
                }
            }
            // The listener ignores isOn and always passes this toggle's captured key.
            headItem.GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) => ChooseHeadIcon(key));
        }
    }
    public void ChooseHeadIcon(string id)
    {
        indexID = id;
        if (!NewHeadBG.activeSelf)
        {
            NewHeadBG.SetActive(true);
        }
        // Reset clears the previous preview before the new frame and head are instantiated into
        // its panels.
        NewHeadBG.GetComponent<PlayerHeadGray>().Reset();
        GameObject framePrefab = EvroLio.ResourceLoader.Load(Const.prefab_headframe + SelectHeadFrameID) as GameObject;
        GameObject frame = GameObject.Instantiate(framePrefab, NewHeadBG.GetComponent<PlayerHeadGray>().HeadFramePanel.transform);
        NewHeadBG.GetComponent<PlayerHeadGray>().HeadFrame = frame.GetComponent<Image>();

        GameObject headPrefab = EvroLio.ResourceLoader.Load(Const.prefab_headicon + indexID) as GameObject;
        GameObject head = GameObject.Instantiate(headPrefab, NewHeadBG.GetComponent<PlayerHeadGray>().HeadPanel.transform);
        NewHeadBG.GetComponent<PlayerHeadGray>().Head = head.GetComponent<Image>();

        NewHeadBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        HeadNametext.GetComponent<Text>().text = Localization.Get(Singleton<DataManager>.Instance.itemDataList.GetData(indexID).name);
        Conditiontext.GetComponent<Text>().text = Localization.Get(Singleton<DataManager>.Instance.itemDataList.GetData(indexID).desc);
        // Enable mirrors ownership here, which is what OnClickChangeButton checks.
        if (!HeadDictionary.ContainsKey(indexID))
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
    public void OnClickChangeButton()
    {
        if (Enable)
        {
            // The response callback reads indexID again to update the player's icon.
            ChangeHead(indexID);
        }
        else
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_AVATAR_UNLOCK"), MB_TYPE.MB_SCALE_TEXT);
        }
    }
    /// <summary>
    /// Hides the preview and shows the head change button in place of the frame one; OnEnable calls
    /// it before requesting data.
    /// </summary>
    public void ResetRight()
    {
        NewHeadBG.GetComponent<PlayerHeadGray>().Reset();
        NewHeadBG.SetActive(false);
        HeadNametext.GetComponent<Text>().text = string.Empty;
        Conditiontext.GetComponent<Text>().text = Localization.Get("IDS_DES_AVATAR_PREVIEW");
        ChangeHeadFrameButton.SetActive(false);
        ChangeHeadButton.SetActive(true);
    }
    #endregion
}
