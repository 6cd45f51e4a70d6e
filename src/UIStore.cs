/*
 * Builds the store grid and keeps the highlight on the equipped item in step with the player's
 * data. InitData creates one UIStoreItem per shop entry plus a final placeholder. Tapping a row
 * opens UIStoreDialog through ShowStoreDialog, and a row's No button sends a use request through
 * UseItem. When the server answers, the use handler moves the equipped flag in PlayerData and
 * redraws the old and new rows through RefreshChooseItem.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EvroLio.Utils;
using ProtoCode;
using ProtoBuf;
using EldaTec;

public class UIStore : MonoBehaviour
{
    public GameObject itemPrefab;
    public GameObject grid;
    /// <summary>
    /// Index into itemList of the row that holds the equipped item.
    /// </summary>
    int _curChooseItemId;
    UIStoreItem _curUseStoreItem;
    public UIStoreDialog uiStoreDialog;
    public List<UIStoreItem> itemList = new List<UIStoreItem>();

    void Start()
    {
    }

    void OnEnable()
    {
        MessageCenter.Instance.addObsever(ProtocolCommand.protobuf_UseItem, CallBack_Protobuf_UseItem);
    }

    void OnDisable()
    {
        if(MessageCenter.Instance != null)
        {
            MessageCenter.Instance.removeObserver(ProtocolCommand.protobuf_UseItem, CallBack_Protobuf_UseItem);
        }
    }

    public void ShowStoreDialog(UIStoreItem item, int id,ShopInfoData shopInfoData)
    {
        // The item is stored here as well, because this object's use-reply handler also runs for
        // requests sent from the dialog and reads this field.
        _curUseStoreItem = item;
        uiStoreDialog.InitDialogInfo(this, id, shopInfoData);
        uiStoreDialog.gameObject.SetActive (true);
    }

    public void RefreshChooseItem(int id)
    {
        // Both rows redraw from PlayerData, so the equipped flags must already be updated. Passing
        // the current id again does nothing.
        if(_curChooseItemId != id)
        {
            itemList[_curChooseItemId].SetItemState();
            itemList[id].SetItemState();
            _curChooseItemId = id;
        }
    }

    void CallBack_Protobuf_UseItem(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage ();
        if (PlayerData.Instance.itemDict.ContainsKey (PlayerData.Instance.role_mine.modelID)) {
            PlayerData.Instance.itemDict [PlayerData.Instance.role_mine.modelID].itemType = 0;
        }
        PlayerData.Instance.role_mine.modelID = _curUseStoreItem.shopInfoData.itemID;
        if (PlayerData.Instance.itemDict.ContainsKey (_curUseStoreItem.shopInfoData.itemID)) {
            PlayerData.Instance.itemDict [_curUseStoreItem.shopInfoData.itemID].itemType = 1;
        }
        RefreshChooseItem (_curUseStoreItem.id);
    }

    public void CloseOnClick()
    {
        UIManager.Instance.OpenUI(EnumUIType.Main);
    }

    void ClearAllGridElements()
    {
        for (int i = 0; i<grid.transform.childCount; ++i)
        {
            // Destroy takes effect later in the frame, so childCount stays the same while the loop
            // runs.
            GameObject.Destroy(grid.transform.GetChild(i).gameObject);
        }
    }

    public void InitData()
    {
        ClearAllGridElements();
        itemList.Clear ();
        int index = 0;
        foreach(ShopInfoData storeItem in DataManager.Instance.shopInfoDataList.dataList)
        {
            UIStoreItem item = EldaTec.UITools.AddChild(grid.gameObject, itemPrefab).GetComponent<UIStoreItem>();
            item.gameObject.SetActive(true);
            item.InitItem(this, index, storeItem);
            itemList.Add(item);
            // If no entry matches the equipped model, the previous index is kept.
            if(PlayerData.Instance.role_mine.modelID == storeItem.itemID)
            {
                _curChooseItemId = index;
            }
            ++index;
        }
        UIStoreItem comingSoonItem = EldaTec.UITools.AddChild(grid.gameObject, itemPrefab).GetComponent<UIStoreItem>();
        comingSoonItem.gameObject.SetActive(true);
        // An id of -1 with no data marks the placeholder. It is added last so that indexes 0 to
        // n-1 match the shop entries.
        comingSoonItem.InitItem(this,-1,null);
        itemList.Add(comingSoonItem);
    }

    public void UseItem(UIStoreItem item)
    {
        _curUseStoreItem = item;
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        C2SUseItem c_sUseItem = new C2SUseItem();
        c_sUseItem.itemID = _curUseStoreItem.shopInfoData.itemID;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UseItem, c_sUseItem);
    }
}
