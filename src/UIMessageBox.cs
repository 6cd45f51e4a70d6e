/*
 * The shared message layer: a loading overlay kept up while a request is out, a short message that
 * hides itself after messageTime seconds, a dialog with an OK button, and the gold popup
 * (UIGetGold) shown over the dim getGoldBGCanvas. Error codes become text through
 * Utils.GetErrorIDS.
 */
using EvroLio;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageBox : Singleton<UIMessageBox>
{
    public delegate void OnClickCallback(ID_BUTTON button);

    const string prefab_get_gold = "Prefabs/UIGetGold";

    public GameObject loadingObj;
    public GameObject messageObj;
    public Text messageText;
    public GameObject okDialog;
    public Text okText;
    public GameObject getGoldBGCanvas;
    public float messageTime = 2f;

    OnClickCallback _okCallback;

    public void ShowLoadingMessage()
    {
        loadingObj.SetActive(true);
    }

    public void StopLoadingMessage()
    {
        loadingObj.SetActive(false);
    }

    /// <summary>
    /// The type only picks how the text animates in (scaling or rising), so both show the same.
    /// </summary>
    public void ShowMessageContent(string text, MB_TYPE type)
    {
        messageText.text = text;
        messageObj.SetActive(true);
        CancelInvoke("HideMessageContent");
        Invoke("HideMessageContent", messageTime);
    }

    public void HideMessageContent()
    {
        CancelInvoke("HideMessageContent");
        messageObj.SetActive(false);
    }

    public void ShowMessageContentWithOK(string text, OnClickCallback callback)
    {
        okText.text = text;
        okDialog.SetActive(true);
        _okCallback = callback;
    }

    /// <summary>
    /// The OK button of the dialog: closes it, then calls the callback once with ID_OK.
    /// </summary>
    public void OkOnClick()
    {
        okDialog.SetActive(false);
        OnClickCallback callback = _okCallback;
        _okCallback = null;
        if (callback != null)
        {
            callback(ID_BUTTON.ID_OK);
        }
    }

    public void ShowErrorMessage(int errorCode, OnClickCallback callback = null)
    {
        ShowMessageContentWithOK(Utils.GetErrorIDS(errorCode), callback);
    }

    /// <summary>
    /// Adds a UIGetGold popup under getGoldBGCanvas and shows it; its OK hides the canvas again.
    /// Without the prefab's art (a blank object) the popup is built on the blank object.
    /// </summary>
    public void PlayGetGold(int gold, OnClickCallback callback = null)
    {
        GameObject popup = EldaTec.UITools.AddChild(getGoldBGCanvas, ResourceLoader.Load(prefab_get_gold) as GameObject);
        UIGetGold getGold = popup.GetComponent<UIGetGold>();
        if (getGold == null)
        {
            getGold = popup.AddComponent<UIGetGold>();
            getGold.goldLabel = popup.AddComponent<Text>();
        }
        getGold.InitData(gold, callback);
        getGoldBGCanvas.SetActive(true);
    }
}
