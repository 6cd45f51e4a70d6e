/*
 * Drives the task screen. It copies the player's gold and diamond totals from PlayerData into two
 * labels and switches between the daily and achievement lists as mutually exclusive tabs. The
 * grand-award overlay opens and closes on its own, apart from the tabs, and closing the screen
 * returns to the main UI through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskPanel : MonoBehaviour
{
    /// <summary>
    /// 金币
    /// </summary>
    public Text goldNumber;
    /// <summary>
    /// 钻石
    /// </summary>
    public Text masonryNumber;
    /// <summary>
    /// 每日任务面板
    /// </summary>
    public GameObject dayToDayPanel;
    /// <summary>
    /// 成就面板
    /// </summary>
    public GameObject achievementPanel;
    /// <summary>
    /// 任务大奖面板
    /// </summary>
    public GameObject taskAwardPanel;

    void OnEnable()
    {
        // Totals are re-read on every activation, so changes made while the panel was hidden
        // appear here. RefreshGoldMasonry does the same two reads while the panel stays open.
        goldNumber.text = PlayerData.Instance.gold.ToString();
        masonryNumber.text = PlayerData.Instance.diamonds.ToString();
    }
    /// <summary>
    /// 刷新玩家金币，钻石
    /// </summary>
    public void RefreshGoldMasonry()
    {
        goldNumber.text = PlayerData.Instance.gold.ToString();
        masonryNumber.text = PlayerData.Instance.diamonds.ToString();
    }
    //每日任务
    public void OnClickDayToDay()
    {
        dayToDayPanel.SetActive(true);
        achievementPanel.SetActive(false);
    }
    //成就任务
    public void OnClickAchievement()
    {
        dayToDayPanel.SetActive(false);
        achievementPanel.SetActive(true);
    }
    //任务大奖按钮
    public void ShowTaskAwardPanel()
    {
        taskAwardPanel.SetActive(true);
    }
    //隐藏任务大奖界面
    public void HideTaskAwardPanel()
    {
        taskAwardPanel.SetActive(false);
    }
    //关闭
    public void ClosOnClick()
    {
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.Main);
    }
}
