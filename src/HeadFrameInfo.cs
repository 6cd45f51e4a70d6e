/*
 * Shows one selectable frame entry. InitHeadInfo loads the frame sprite for the given item id over
 * the player's current head icon, and grays the entry out when the owning panel's headInfoDict
 * lacks that id. A click forwards the id to the panel, or shows a message box when the id is
 * "none".
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadFrameInfo : MonoBehaviour {
	//first:Icon；second:Frame
	public Image headIcon;
	public Image headFrame;
	string _itemID;
	UIChangeHeadFrame _changeHeadFrame;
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

	public void InitHeadInfo(UIChangeHeadFrame changeHeadFrame, string id)
	{
		_changeHeadFrame = changeHeadFrame;
		_itemID = id;
		// The "none" id skips all loading, so the entry keeps the sprites its prefab already has.
		if (_itemID != "none") {
			headFrame.gameObject.SetActive (true);
			headFrame.sprite = Resources.Load ("UI/ugui/HeadFrame/"+DataManager.Instance.itemDataList.GetData (id).icon, typeof(Sprite)) as Sprite;
			headIcon.sprite = Resources.Load ("UI/ugui/HeadIcon/"+PlayerData.Instance.role_mine.headIcon, typeof(Sprite)) as Sprite;

			if(!_changeHeadFrame.headInfoDict.ContainsKey(id))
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
			_changeHeadFrame.SetCurChooseHeadInfo (_itemID);
		} else {
			Singleton<UIMessageBox>.Instance.ShowMessageContent (EldaTec.Localization.Get ("IDS_DES_DEVELOPING"), MB_TYPE.MB_SCALE_TEXT);
		}
	}
}
