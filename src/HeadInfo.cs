/*
 * Shows one selectable head entry, the mirror of the frame entry. InitHeadInfo loads the icon
 * sprite for the given item id inside the player's current frame, and grays the entry when the
 * owning panel's headInfoDict lacks that id. A click forwards the id to the panel, or shows a
 * message box when the id is "none".
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadInfo : MonoBehaviour {
	//first:Icon；second:Frame
	public Image headIcon;
	public Image headFrame;
	string _itemID;
	UIChangeHead _changeHead;
	public Material UGUI_GARY;

	// Use this for initialization
	void Start () 
	{
	}

	public void SetGrayColor()
	{
		GetComponent<Image> ().material = UGUI_GARY;
		headIcon.material = UGUI_GARY;
		headFrame.material = UGUI_GARY;
	}

	public void InitHeadInfo(UIChangeHead changeHead, string id)
	{
		_changeHead = changeHead;
		_itemID = id;
		if (_itemID != "none") {
			headFrame.gameObject.SetActive (true);
			// The frame comes from the player's equipped frame item, so every entry previews its
			// icon inside the same frame.
			headFrame.sprite = Resources.Load ("UI/ugui/HeadFrame/"+DataManager.Instance.itemDataList.GetData (PlayerData.Instance.role_mine.headFrame).icon, typeof(Sprite)) as Sprite;
			headIcon.sprite = Resources.Load ("UI/ugui/HeadIcon/"+DataManager.Instance.itemDataList.GetData(_itemID).icon, typeof(Sprite)) as Sprite;
			if(!_changeHead.headInfoDict.ContainsKey(id))
			{
				SetGrayColor ();
			}
		}
	} 
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClickHead()
	{
		if (_itemID != "none") {
			_changeHead.SetCurChooseHeadInfo (_itemID);
		} else {
			Singleton<UIMessageBox>.Instance.ShowMessageContent (EldaTec.Localization.Get ("IDS_DES_DEVELOPING"), MB_TYPE.MB_SCALE_TEXT);
		}
	}
}
