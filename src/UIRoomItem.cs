/*
 * Shows one player's nickname in a room slot; the Photon serialize callback sends nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoomItem : Photon.MonoBehaviour
{
    public Image headImg;
    public Text nickNameText;

	public void RefreshItem(string name)
    {
        nickNameText.text = name;
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {       
    }
}
