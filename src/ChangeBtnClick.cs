/*
 * Switches between two panels so only one is active, and on close refreshes the player settings
 * panel before hiding itself.
 */
using UnityEngine;

public class ChangeBtnClick : MonoBehaviour {

	public GameObject ChangeHead;
	public GameObject ChangeHeadFrame;
	public PlayerSettingPanel playerSettingPanel;

	public void ChangeHeadPanel()
	{
		ChangeHead.SetActive (true);
		ChangeHeadFrame.SetActive (false);
	}

	public void ChangeHeadFramePanel()
	{
		ChangeHeadFrame.SetActive (true);
		ChangeHead.SetActive (false);
	}
	public void OnCloseClick()
	{
		playerSettingPanel.ChangeHead ();
		gameObject.SetActive (false);
	}
}
