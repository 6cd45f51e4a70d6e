/*
 * Fills the end-of-match screen and sends the player back to the title scene. RefreshUI writes
 * rank, kills, reward and room name. A non-empty killName is shown and turns on winText and lose;
 * otherwise those two are hidden and loseText and win are shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResult : MonoBehaviour
{
	public void RefreshUI(int rank, int kill, int money, string killName = "")
	{
		this.rankNum.text = rank.ToString();
		this.killNum.text = kill.ToString();
		this.name.text = PlayerData.Instance.roomName;
		this.rewardLabel.text = money.ToString();
		// In the other branch deadInfoLabel is left untouched and keeps any earlier text.
		if (killName != string.Empty)
		{
			this.deadInfoLabel.text = killName;
			this.winText.SetActive(true);
			this.loseText.SetActive(false);
			this.win.SetActive(false);
			this.lose.SetActive(true);
		}
		else
		{
			this.winText.SetActive(false);
			this.loseText.SetActive(true);
			this.win.SetActive(true);
			this.lose.SetActive(false);
		}
	}

	/// <summary>
	/// All three buttons do the same: reset game state, leave the Photon room, then load the Title
	/// scene.
	/// </summary>
	private void OnResetGameOnClick(GameObject go)
	{
		GameMain.Instance.ResetGame();
		PhotonNetwork.LeaveRoom();
		PhotonNetwork.LoadLevel(Const.SceneTitle);
	}

	private void OnGameOverOnClick(GameObject go)
	{
		GameMain.Instance.ResetGame();
		PhotonNetwork.LeaveRoom();
		PhotonNetwork.LoadLevel(Const.SceneTitle);
	}

	private void OnCloseOnClick(GameObject go)
	{
		GameMain.Instance.ResetGame();
		PhotonNetwork.LeaveRoom();
		PhotonNetwork.LoadLevel(Const.SceneTitle);
	}

	public Text killNum;

	public Text rankNum;

	public Text deadInfoLabel;

	public Text rewardLabel;

	public new Text name;

	public GameObject win;

	public GameObject lose;

	public GameObject winText;

	public GameObject loseText;
}
