/*
 * Switches the title scene's panels: OpenUI shows the panel of the given type and hides the
 * others, and has the store and rank panels fill themselves. It also keeps the player's gold
 * and level texts current and holds the task red dot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager>
{
    public UITitle mainPanel;
    public UIStore storePanel;
    public UIRank rankPanel;
    public PlayerSettingPanel settingPanel;
    public GameObject bindPanel;
    public TaskPanel taskPanel;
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

    // The scene opens on the main panel, the others hidden.
    void Start()
    {
        OpenUI(curUIType);
    }

    /// <summary>
    /// Shows the panel (the store with its item dialog closed) and fills the store or rank panel.
    /// </summary>
    public void OpenUI(EnumUIType type)
    {
        curUIType = type;
        mainPanel.gameObject.SetActive(type == EnumUIType.Main);
        storePanel.gameObject.SetActive(type == EnumUIType.Store);
        storePanel.uiStoreDialog.gameObject.SetActive(false);
        rankPanel.gameObject.SetActive(type == EnumUIType.Rank);
        settingPanel.gameObject.SetActive(type == EnumUIType.Setting);
        bindPanel.SetActive(type == EnumUIType.Bind);
        taskPanel.gameObject.SetActive(type == EnumUIType.Task);
        changeHeadPanel.SetActive(type == EnumUIType.ChangeHead);
        if (type == EnumUIType.Store)
        {
            storePanel.InitData();
        }
        else if (type == EnumUIType.Rank)
        {
            rankPanel.InitRankData();
        }
    }

    public void OnRefreshPlayerProp()
    {
        goldText.text = PlayerData.Instance.gold.ToString();
        lvText.text = string.Format("Lv.{0}", PlayerData.Instance.Level);
    }
}
