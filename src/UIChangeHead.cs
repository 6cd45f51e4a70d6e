/*
 * Shows a panel for choosing the player's head icon. Each time the panel is enabled it asks the
 * server which icons are owned. The reply fills headInfoDict, and InitData then builds the grid in
 * rows of four. Picking an entry fills the detail area, which is grayed out when the icon is not
 * owned. OK sends a change request only for owned icons, and the change reply stores the selection
 * on the player's role data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ProtoBuf;
using ProtoCode;
using System.Linq;
using EldaTec;

public class UIChangeHead : MonoBehaviour {

    public GameObject headInfo;
    public Text hintText;
    public GameObject grid;
    public Material UGUI_GARY;
    public Image headIcon;
    public Image headFrame;
    public Text nameText;
    public Text descText;
    public GameObject headItemPrefab;

	public string curItemID;
	/// <summary>
	/// Keys are item IDs the server reports as owned; the int values are stored but ownership
	/// checks use only the keys.
	/// </summary>
	public Dictionary<string,int> headInfoDict = new Dictionary<string,int>();
	public Dictionary<string,ItemData> sortHeadInfoDict = new Dictionary<string,ItemData> ();
	
	void Awake () {
	    // Subscribed in Awake and removed in OnDestroy, so replies are still handled while the
	    // panel is disabled.
	    Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetHeadIconInfo, CallBack_Protobuf_GetHeadInfo);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangeHeadIcon, CallBack_Protobuf_ChangeHeadInfo);     
}
	void Start () {
	
	}
	void OnEnable () {
		// Every opening resets to the hint view and fetches the list again.
		hintText.gameObject.SetActive(true);
		headInfo.gameObject.SetActive(false);
		GetHeadData ();
	}


    void OnDestroy()
    {
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetHeadIconInfo,  CallBack_Protobuf_GetHeadInfo);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangeHeadIcon,  CallBack_Protobuf_ChangeHeadInfo);
        }
    }

    void SetCurHeadInfo(string id){
		ItemData data = Singleton<DataManager>.Instance.itemDataList.GetData(id);
		nameText.text = Localization.Get (data.name);
		descText.text = Localization.Get (data.desc);
		headIcon.sprite = Resources.Load("UI/ugui/HeadIcon/" + data.icon, typeof(Sprite)) as Sprite;
		// The frame comes from the player's current frame, not from the selected item.
		headFrame.sprite = Resources.Load("UI/ugui/HeadFrame/" + PlayerData.Instance.role_mine.headFrame, typeof(Sprite)) as Sprite;

		// Ownership is only key presence in headInfoDict, which is refilled by the latest server
		// reply.
		if (!headInfoDict.ContainsKey (id)) {
			SetGrayColor ();
		}else{
			RecoveryGrayColor ();
		}
    }


	public void SetGrayColor(){
        headIcon.material = UGUI_GARY;
        headFrame.material = UGUI_GARY;
    }

	public void RecoveryGrayColor() {
        headIcon.material = null;
        headFrame.material = null;
    }
	/// <summary>
	/// 获取头像数据
	/// </summary>
    void GetHeadData ()
	{
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        ProtoCode.C2SGetHeadIconInfo msg = new ProtoCode.C2SGetHeadIconInfo();
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetHeadIconInfo, msg);
    }
	/// <summary>
	/// 设置头像数据
	/// </summary>
	/// <param name="_msgData">Message data.</param>
    void CallBack_Protobuf_GetHeadInfo(byte[] _msgData)
	{
		S2CGetHeadIconInfo msg = SocketManager.ProtoBuf_Deserialize<S2CGetHeadIconInfo>(_msgData);

		headInfoDict.Clear ();
		for (int i = 0; i < msg.headIconInfos.Count; i++) {
			// A duplicate itemID in one reply makes Dictionary.Add throw.
			headInfoDict.Add (msg.headIconInfos [i].itemID,msg.headIconInfos[i].state);
		}
		InitData ();
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
    }
	/// <summary>
	///修改头像信息 
	/// </summary>
	/// <param name="_msgData">Message data.</param>
    void CallBack_Protobuf_ChangeHeadInfo(byte[] _msgData)
	{
        S2CChangeHeadIcon msg = SocketManager.ProtoBuf_Deserialize<S2CChangeHeadIcon>(_msgData);
        // Records curItemID as it stands when the reply arrives, so the selection at that moment
        // is what gets saved.
        PlayerData.Instance.role_mine.headIcon = curItemID;
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_NAME_AlTER_SUCCESS"),MB_TYPE.MB_SCALE_TEXT);
    }

	void ClearAllGridElements(){
		// Destroy is deferred to the end of the frame, so childCount stays constant while this
		// loop runs.
		for (int i = 0; i < grid.transform.childCount; i++) {
			GameObject.Destroy (grid.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// 初始化头像界面
	/// </summary>
	void InitData(){
		ClearAllGridElements ();

		var itemDict = Singleton<DataManager>.Instance.itemDataList.itemDict;
		var portraitDict = Singleton<DataManager>.Instance.portraitDataList.portraitDict;

		// Inner join keeps only IDs present in both the item table and the portrait table.
		var joinIt = from item in itemDict
			join portrait in portraitDict on item.Key equals portrait.Key
			select new{item,portrait};

		// Group join followed by DefaultIfEmpty below forms a left join, so unowned items survive
		// with a default pair whose Key is null.
		var groupJoinIt = from pair in joinIt
			join owned in headInfoDict.DefaultIfEmpty() on pair.item.Key equals owned.Key into ownedGroup
			select new{pair,ownedGroup};
	
		// Owned items sort first, then by ascending portrait order, so an owned icon with order 5
		// comes before an unowned one with order 1; only portraits of type 1 are kept.
		var leftJoinIt = from row in groupJoinIt.SelectMany(x =>x.ownedGroup.DefaultIfEmpty(),(x,ownedHead)=>new{x.pair,ownedHead})
			where row.pair.portrait.Value.type == 1
			orderby (string.IsNullOrEmpty(row.ownedHead.Key) ? 0 : 1) descending,row.pair.portrait.Value.order
			select row.pair.item;

		sortHeadInfoDict = leftJoinIt.ToDictionary(s => s.Key,s => s.Value);

		int count = 0;
        HeadItem headItem = null;

        foreach (var key in sortHeadInfoDict.Keys)
        {
            // A new row prefab is made for every fourth entry and each entry's column is count%4,
            // e.g. six icons give rows at counts 0 and 4, the second using columns 0 and 1.
            if (count % 4 == 0)
            {
                headItem = UITools.AddChild(grid.gameObject, headItemPrefab).GetComponent<HeadItem>();
                headItem.gameObject.SetActive(true);
            }

			headItem.InitHeadItemData(this,count%4,key);
			count++;
        }

//		用于左对齐的Item
		if (count%4 == 0) {
			headItem = UITools.AddChild(grid.gameObject, headItemPrefab).GetComponent<HeadItem>();
			headItem.gameObject.SetActive(true);
			headItem.InitHeadItemData (this,count%4,"none");
		} else {
			headItem.InitHeadItemData (this,count%4,"none");
		}
	}


	// Update is called once per frame
	void Update () {

	}

	public void OnCloseClick(){
		this.gameObject.SetActive (false);
	}

	public void OnClickOK()
    {
        // Unowned icons stop here with a message and send no request.
        if (!headInfoDict.ContainsKey(curItemID))
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_AVATAR_UNLOCK"),MB_TYPE.MB_SCALE_TEXT);
            return;
        }
        // The loading box opened here is closed by the change reply handler.
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        C2SChangeHeadIcon msg = new C2SChangeHeadIcon();
        msg.itemID = curItemID;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_ChangeHeadIcon, msg);
    }

	public void SetCurChooseHeadInfo (string id)
	{
		// The first selection after opening swaps the hint for the detail panel.
		if (hintText.gameObject.activeSelf) {
			hintText.gameObject.SetActive (false);
		}

		if (!headInfo.gameObject.activeSelf) {
			headInfo.gameObject.SetActive (true);
		}
		curItemID = id;
		SetCurHeadInfo(curItemID);
	}

}
