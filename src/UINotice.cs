/*
 * Shows the server's notice title and text. When s_needForceUpdate equals 2, an extra button opens
 * the update URL and quits. Closing the notice hides it and starts the welcome screen's
 * auto-login.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotice : MonoBehaviour
{
    public Text Title;
    public Text NoticeContent;

    public UIWelcome welcome;

    public GameObject goolGe;

    void Start()
    {

        NoticeContent.text = ServerManager.serverNoticeContent;
        Title.text = ServerManager.serverNoticeTitle;

        //强制更新
        if (ServerManager.s_needForceUpdate == 2)
        {
            goolGe.SetActive(true);
        }

    }

    public void ClickCloseButton()
    {
        this.gameObject.SetActive(false);
        welcome.AutoLogin();
    }

    public void ClickGoolGeButton()
    {
        Application.OpenURL(ServerManager.s_forceUpdateUrl);
        Application.Quit();
    }
}
