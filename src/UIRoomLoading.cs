/*
 * Represents one room slot. Its two placeholder loading images are toggled together, and
 * ClearRoomItem destroys the RoomItem clone that UIRoomNew places in the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoomLoading : MonoBehaviour 
{
    public Image loadingImg;
    public Image loadingBG;

	// Use this for initialization
	private void Start () {
	
	}
	
    public void ClearRoomItem()
    {
        // Looks up the child by the name Instantiate gives a clone, so only the first match is
        // removed.
        if (transform.Find("RoomItem(Clone)") != null)
        {
            GameObject itemObj = transform.Find("RoomItem(Clone)").gameObject;
            if (itemObj.gameObject != null)
            {
                Destroy(itemObj.gameObject);
            }
        }
    }

    public void HideLoadingSpr()
    {
        loadingImg.gameObject.SetActive(false);
        loadingBG.gameObject.SetActive(false);
    }

    public void ShowLoadingSpr()
    {
        loadingBG.gameObject.SetActive(true);
        loadingImg.gameObject.SetActive(true);
    }

	// Update is called once per frame
	private void Update () {
	
	}
}
