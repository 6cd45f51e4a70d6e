/*
 * The setting panel that hosts the change-head and change-frame sub-panels. ChangeHead shows the
 * player's current head icon and frame again when a sub-panel closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSettingPanel : MonoBehaviour
{
    public Image headIcon;
    public Image headFrame;

    void OnEnable()
    {
        ChangeHead();
    }

    public void ChangeHead()
    {
        headIcon.sprite = Resources.Load("UI/ugui/HeadIcon/" + Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headIcon).icon, typeof(Sprite)) as Sprite;
        headFrame.sprite = Resources.Load("UI/ugui/HeadFrame/" + Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headFrame).icon, typeof(Sprite)) as Sprite;
    }
}
