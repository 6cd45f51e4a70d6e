/*
 * Switches the title scene's panels: OpenUI shows the panel of the given type and hides the
 * others. It also keeps the player's gold and level texts current and holds the task red dot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager>
{
    public GameObject mainPanel;
    public GameObject storePanel;
    public GameObject rankPanel;
    public GameObject settingPanel;
    public GameObject bindPanel;
    public GameObject taskPanel;
    public GameObject changeHeadPanel;
    public GameObject redDot;
    public Text goldText;
    public Text lvText;

    public EnumUIType curUIType;

    void OnEnable()
    {
        PlayerData.Instance.OnRefreshPlayerPropCallback += OnRefreshPlayerProp;
    }

    void OnDisable()
    {
        PlayerData.Instance.OnRefreshPlayerPropCallback -= OnRefreshPlayerProp;
    }

    public void OpenUI(EnumUIType type)
    {
        curUIType = type;
        mainPanel.SetActive(type == EnumUIType.Main);
        storePanel.SetActive(type == EnumUIType.Store);
        rankPanel.SetActive(type == EnumUIType.Rank);
        settingPanel.SetActive(type == EnumUIType.Setting);
        bindPanel.SetActive(type == EnumUIType.Bind);
        taskPanel.SetActive(type == EnumUIType.Task);
        changeHeadPanel.SetActive(type == EnumUIType.ChangeHead);
    }

    public void OnRefreshPlayerProp()
    {
        goldText.text = PlayerData.Instance.gold.ToString();
        lvText.text = string.Format("Lv.{0}", PlayerData.Instance.Level);
    }
}
