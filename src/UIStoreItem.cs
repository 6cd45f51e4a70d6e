/*
 * One row of the store grid. InitItem fills the icon, name and price from a shop entry, and
 * SetItemState picks one of three looks from PlayerData: price info when not owned, Yes when
 * equipped, and No when owned but not equipped. Taps are forwarded to UIStore. A row with id -1 is
 * a placeholder whose name is hidden and whose tap only shows a message.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ProtoCode;
using EldaTec;

public class UIStoreItem: MonoBehaviour
{
    public Image icon;
    public Text nameText;
    public GameObject btnYes;
    public GameObject btnNo;
    public GameObject itemInfo;
    public Image costValueIcon;
    public Text costValueText;
    public ShopInfoData shopInfoData;
    UIStore _uiStore;
    /// <summary>
    /// Index of this row in UIStore.itemList, or -1 for the placeholder.
    /// </summary>
    public int id;
    Action _handleShowItemDialog;
    Action _handleBuyItem;

    void Start()
    {
    }

    public void YesOnClick()
    {
    }

    public void NoOnClick()
    {
        _uiStore.UseItem(this);
    }

    public void itemOnClick()
    {
        if (id != -1)
        {
            _uiStore.ShowStoreDialog(this, id,shopInfoData);
        }
        else
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_DEVELOPING"),MB_TYPE.MB_SCALE_TEXT);
        }
    }

    public void InitItem(UIStore target, int id,ShopInfoData data)
    {
        _uiStore = target;
        this.id = id;
        if(id != -1)
        {
            this.shopInfoData = data;
            icon.sprite = Resources.Load("UI/ugui/" + DataManager.Instance.itemDataList.GetData(data.itemID).icon, typeof(Sprite)) as Sprite;
            nameText.text = Localization.Get(DataManager.Instance.itemDataList.GetData(shopInfoData.itemID).name);
            icon.SetNativeSize();
            costValueText.text = data.price .ToString();
            // Only real entries set their state, since SetItemState reads shopInfoData, which the
            // placeholder leaves unset.
            SetItemState();
        }
        else
        {
            nameText.gameObject.SetActive(false);
        }
    }

    public void SetItemState()
    {
        if(PlayerData.Instance.itemDict.ContainsKey(shopInfoData.itemID))
        {
            // An itemType of 1 marks the equipped item; any other value counts as owned but not
            // equipped.
            if(PlayerData.Instance.itemDict[shopInfoData.itemID].itemType == 1)
            {
                itemInfo.SetActive(false);
                btnYes.SetActive(true);
                btnNo.SetActive(false);
            }
            else
            {
                itemInfo.SetActive(false);
                btnYes.SetActive(false);
                btnNo.SetActive(true);
            }
        }
        else
        {
            itemInfo.SetActive(true);
            btnYes.SetActive(false);
            btnNo.SetActive(false);
        }
    }
}
