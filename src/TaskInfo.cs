/*
 * Shows one row of the quest scroller. ShowTaskInfoData fills in the title, the description, up to
 * four reward badges, the progress count and which of three action widgets is shown. Non-zero
 * rewards are packed to the left in the order exp, activeValue, money, diamond, so the icon and
 * text of a slot depend on the row. The matching server entry's state picks the widget: 0 go-to, 1
 * receive, 2 finished. Receiving marks the entry as state 2 in the shared list and asks the parent
 * DayToDayPanel to send the claim.
 */
using EnhancedUI.EnhancedScroller;
using ProtoCode;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EldaTec;

public class TaskInfo : EnhancedScrollerCellView
{
    /// <summary>
    /// DayToDayPanel assigns its CellOnSelected here each time it hands out this cell.
    /// </summary>
    public TaskInfoDelegate selected;
    public Text title;
    public Text taskDescription;

    /// <summary>
    /// These are slots filled by position, not by reward kind. Slot n always uses its own image and
    /// text pair (exp, act, gold, mas widgets), whichever reward it shows.
    /// </summary>
    public GameObject awardPanel1;
    public GameObject awardPanel2;
    public GameObject awardPanel3;
    public GameObject awardPanel4;

    public Image expImage;
    public Image actImage;
    public Image goldImage;
    public Image masImage;

    public Text expText;
    public Text actText;
    public Text goldText;
    public Text masText;

    public Text ProgressNumber;

    /// <summary>
    /// At most one of these three is shown for a matched server state.
    /// </summary>
    public GameObject receiveButton;
    public GameObject goToButton;
    public GameObject realyFinish;
    public DayToDayPanel dayToDayPanel;

    public delegate void TaskInfoDelegate(EnhancedScrollerCellView cell);

    public int taskType;
    public int taskId;

    /// <summary>
    /// This is the same list object as DayToDayPanel.taskServe, so the state change made in
    /// OnClickReceive is seen by the panel and by every other cell.
    /// </summary>
    public List<ProtoCode.TaskInfo> changeTasks = new List<ProtoCode.TaskInfo>();

    void Start()
    {
        // Found once in Start, so the cell must sit under a DayToDayPanel before OnClickReceive
        // runs.
        dayToDayPanel = gameObject.GetComponentInParent<DayToDayPanel>();
    }

    public void ShowTaskInfoData(TaskData taskData, List<ProtoCode.TaskInfo> taskInfos, int type)
    {
        // Stays true when no server entry matches this quest. The row then shows zero progress and
        // the go-to button.
        bool notReported = true;
        changeTasks = taskInfos;
        title.text = Localization.Get(taskData.questName);
        taskDescription.text = Localization.Get(taskData.questDes);
        //奖励
        if (taskData.exp != 0)
        {
            // When exp is non-zero it always takes slot 1, and the nested checks put activeValue,
            // money and diamond into the next free slots.
            ShowExp(taskData);
            if (taskData.activeValue != 0)
            {
                ShowAct(taskData);
                if (taskData.money != 0)
                {
                    ShowGold(taskData);
                    if (taskData.diamond != 0)
                    {
                        ShowMas(taskData);
                    }
                    else
                    {
                        awardPanel4.gameObject.SetActive(false);
                    }
                }
                else if (taskData.diamond != 0)
                {
                    // No money on this path, so the diamond moves up to slot 3 on the gold
                    // widgets.
                    goldImage.overrideSprite = (Sprite)Resources.Load("UI/Task/zuanshi", typeof(Sprite));
                    // The amount goes through Localization.Get as the key "X" plus the number, for
                    // example "X50".
                    goldText.text = Localization.Get("X" + taskData.diamond);
                    awardPanel3.SetActive(true);
                    awardPanel4.gameObject.SetActive(false);
                }
                else
                {
                    awardPanel3.SetActive(false);
                    awardPanel4.gameObject.SetActive(false);
                }
            }
            else if (taskData.money != 0)
            {
                // Exp without activity: money moves up to slot 2 on the act widgets.
                actImage.overrideSprite = (Sprite)Resources.Load("UI/Task/jin-bi", typeof(Sprite));
                actText.text =  Localization.Get("X" + taskData.money);
                awardPanel2.SetActive(true);
                if (taskData.diamond != 0)
                {
                    goldImage.overrideSprite = (Sprite)Resources.Load("UI/Task/zuanshi", typeof(Sprite));
                    goldText.text =  Localization.Get("X" + taskData.diamond);
                    awardPanel3.SetActive(true);
                    awardPanel4.gameObject.SetActive(false);
                }
                else
                {
                    awardPanel3.SetActive(false);
                    awardPanel4.gameObject.SetActive(false);
                }
            }
            else if (taskData.diamond != 0)
            {
                actImage.overrideSprite = (Sprite)Resources.Load("UI/Task/zuanshi", typeof(Sprite));
                actText.text =  Localization.Get("X" + taskData.diamond);
                awardPanel2.SetActive(true);
                awardPanel3.SetActive(false);
                awardPanel4.gameObject.SetActive(false);
            }
            else
            {
                awardPanel2.SetActive(false);
                awardPanel3.SetActive(false);
                awardPanel4.gameObject.SetActive(false);
            }
        }
        else if (taskData.activeValue != 0)
        {
            // Without exp, activity takes slot 1 on the exp widgets and the later rewards shift
            // one slot left. activeValue 10, money 0 and diamond 5 give dian X10 in slot 1 and
            // zuanshi X5 in slot 2, with slots 3 and 4 hidden.
            expImage.overrideSprite = (Sprite)Resources.Load("UI/Task/dian", typeof(Sprite));
            expText.text =  Localization.Get("X" + taskData.activeValue);
            awardPanel1.SetActive(true);
            if (taskData.money != 0)
            {
                actImage.overrideSprite = (Sprite)Resources.Load("UI/Task/jin-bi", typeof(Sprite));
                actText.text =  Localization.Get("X" + taskData.money);
                awardPanel2.SetActive(true);
                if (taskData.diamond != 0)
                {
                    goldImage.overrideSprite = (Sprite)Resources.Load("UI/Task/zuanshi", typeof(Sprite));
                    goldText.text =  Localization.Get("X" + taskData.diamond);
                    awardPanel3.SetActive(true);
                    awardPanel4.gameObject.SetActive(false);
                }
                else
                {
                    awardPanel3.SetActive(false);
                    awardPanel4.gameObject.SetActive(false);
                }
            }
            else if (taskData.diamond != 0)
            {
                actImage.overrideSprite = (Sprite)Resources.Load("UI/Task/zuanshi", typeof(Sprite));
                actText.text =  Localization.Get("X" + taskData.diamond);
                awardPanel2.SetActive(true);
                awardPanel3.SetActive(false);
                awardPanel4.gameObject.SetActive(false);
            }
            else
            {
                awardPanel2.SetActive(false);
                awardPanel3.SetActive(false);
                awardPanel4.gameObject.SetActive(false);
            }
        }
        else if (taskData.money != 0)
        {
            // Only money and possibly diamond: money takes slot 1 on the exp widgets.
            expImage.overrideSprite = (Sprite)Resources.Load("UI/Task/jin-bi", typeof(Sprite));
            expText.text =  Localization.Get("X" + taskData.money);
            awardPanel1.SetActive(true);
            if (taskData.diamond != 0)
            {
                actImage.overrideSprite = (Sprite)Resources.Load("UI/Task/zuanshi", typeof(Sprite));
                actText.text =  Localization.Get("X" + taskData.diamond);
                awardPanel2.SetActive(true);
                awardPanel3.SetActive(false);
                awardPanel4.gameObject.SetActive(false);
            }
            else
            {
                awardPanel2.SetActive(false);
                awardPanel3.SetActive(false);
                awardPanel4.gameObject.SetActive(false);
            }
        }
        else if (taskData.diamond != 0)
        {
            expImage.overrideSprite = (Sprite)Resources.Load("UI/Task/zuanshi", typeof(Sprite));
            expText.text =  Localization.Get("X" + taskData.diamond);
            awardPanel1.SetActive(true);
            awardPanel2.SetActive(false);
            awardPanel3.SetActive(false);
            awardPanel4.gameObject.SetActive(false);
        }
        else
        {
            // All four rewards are zero, so no badge shows.
            awardPanel1.SetActive(false);
            awardPanel2.SetActive(false);
            awardPanel3.SetActive(false);
            awardPanel4.gameObject.SetActive(false);
        }
        // The loop does not stop at a match, so if several entries share the id, the last one
        // decides the display.
        for (int i = 0; i < taskInfos.Count; i++)
        {
            ProtoCode.TaskInfo taskInfo = taskInfos[i];
            if (taskInfo.id == taskData.id)
            {
                // Shows curCount inside a colour tag, over the required count, for example 3/5.
                ProgressNumber.text = "<color=#46B949>" + taskInfo.curCount + "</color>" + "/" + taskData.count;
                // Any state other than 0, 1 or 2 hides all three widgets.
                receiveButton.SetActive(taskInfo.state == 1);
                goToButton.SetActive(taskInfo.state == 0);
                realyFinish.SetActive(taskInfo.state == 2);
                notReported = false;
            }
        }
        if (notReported)
        {
            ProgressNumber.text = "<color=#46B949>" + 0 + "</color>" + "/" + taskData.count;
            receiveButton.SetActive(false);
            goToButton.SetActive(true);
            realyFinish.SetActive(false);
        }

        // Kept for OnClickReceive, which claims by taskId.
        this.taskType = type;
        this.taskId = taskData.id;
    }


    /// <summary>
    /// 展示经验
    /// </summary>
    /// <param name="taskData"></param>
    private void ShowExp(TaskData taskData)
    {
        // Each Show helper fills its own fixed slot. They are called only on the path where exp
        // and every earlier reward are non-zero.
        expImage.overrideSprite = (Sprite)Resources.Load("UI/Task/youqitong", typeof(Sprite));
        expText.text =  Localization.Get("X" + taskData.exp);
        awardPanel1.SetActive(true);
    }

    /// <summary>
    /// 展示活跃
    /// </summary>
    /// <param name="taskData"></param>
    private void ShowAct(TaskData taskData)
    {
        actImage.overrideSprite = (Sprite)Resources.Load("UI/Task/dian", typeof(Sprite));
        actText.text =  Localization.Get("X" + taskData.activeValue);
        awardPanel2.SetActive(true);
    }

    /// <summary>
    /// 展示金钱
    /// </summary>
    /// <param name="taskData"></param>
    private void ShowGold(TaskData taskData)
    {
        goldImage.overrideSprite = (Sprite)Resources.Load("UI/Task/jin-bi", typeof(Sprite));
        goldText.text =  Localization.Get("X" + taskData.money);
        awardPanel3.SetActive(true);
    }

    /// <summary>
    /// 展示钻石
    /// </summary>
    /// <param name="taskData"></param>
    private void ShowMas(TaskData taskData)
    {
        masImage.overrideSprite = (Sprite)Resources.Load("UI/Task/zuanshi", typeof(Sprite));
        masText.text =  Localization.Get("X" + taskData.diamond);
        awardPanel4.SetActive(true);
    }
    public void OnClickReceive()
    {
        // The row turns finished at once, and the shared entry is updated so that rebuilding this
        // cell before the next task-info reply still shows it as finished.
        receiveButton.SetActive(false);
        realyFinish.SetActive(true);
        for (int i = 0; i < changeTasks.Count; i++)
        {
            if (changeTasks[i].id == taskId)
            {
                changeTasks[i].state = 2;
            }
        }
        // Type 2 makes the get-reward reply look up this quest's rewards by taskId, and
        // ClickSendMessage also moves the row to the end of the list.
        dayToDayPanel.ClickSendMessage(2, taskId);
    }

    public void OnClickGoTo()
    {
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.Main);
    }
}
