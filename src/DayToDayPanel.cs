/*
 * Drives a scrolling quest list and an activity bar with four reward boxes. Awake loads the quest
 * rows whose questType is 1 and the box rows, and OnEnable registers the task-info and get-reward
 * handlers and then requests task info for taskType. The task-info reply sets the bar and box
 * widgets, stores server states in taskServe, reorders taskLocal so claimed rows sink and
 * claimable rows rise, and reloads the scroller, whose delegate methods build one TaskInfo cell
 * per row. Box clicks and cell claims both go through ClickSendMessage, and the get-reward reply
 * looks up amounts locally by boxId or taskId for the award panel.
 */
using EnhancedUI.EnhancedScroller;
using ProtoCode;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EldaTec;
using EvroLio;


public class DayToDayPanel : MonoBehaviour, IEnhancedScrollerDelegate
{

    /// <summary>
    /// Awake makes this panel its delegate, so the scroller asks here for the cell count, the cell
    /// sizes and the cell views.
    /// </summary>
    public EnhancedScroller enhancedScroller;
    /// <summary>
    /// Prefab handed to scroller.GetCellView, which reuses a recycled view of it when one is free.
    /// </summary>
    public TaskInfo taskInfoPrefab;

    /// <summary>
    /// Sent as C2STaskInfo.type and passed to every cell; only OnClickIndexToggle changes it.
    /// </summary>
    public int taskType = 1;

    /// <summary>
    /// Id of the last claim sent by ClickSendMessage; a get-reward reply of type 2 finds its quest
    /// row by this id.
    /// </summary>
    public int taskId;

    /// <summary>
    /// Quest rows in display order; scroller data index i shows taskLocal[i].
    /// </summary>
    public List<TaskData> taskLocal = new List<TaskData>();
    /// <summary>
    /// Server entries from the last task-info reply; cells match entries to rows by id and read
    /// state 0, 1 or 2.
    /// </summary>
    public List<ProtoCode.TaskInfo> taskServe = new List<ProtoCode.TaskInfo>();

    /// <summary>
    /// Box rows; InitBox reads indexes 0 to 3 as boxes 1 to 4.
    /// </summary>
    public List<LivenessData> livenessLocal = new List<LivenessData>();

    // 画面进度条控件
    public GameObject achievementPanel; 
    public Text currentProgress; 
    public Slider progressBarSlider; 
    public GameObject award1Button; 
    public GameObject award2Button; 
    public GameObject award3Button; 
    public GameObject award4Button; 
    public GameObject award1Image; 
    public GameObject award2Image; 
    public GameObject award3Image; 
    public GameObject award4Image; 
    /// <summary>
    /// Box thresholds kept as label text and parsed back with int.Parse in ShowProgress and the
    /// click handlers, so each label must hold a plain integer.
    /// </summary>
    public Text box1, box2, box3, box4;

    public int boxType = 1;
    /// <summary>
    /// Box id set by the last OnClickAwardN; a get-reward reply of type 1 finds its box row by this
    /// id.
    /// </summary>
    public int boxId; 
    /// <summary>
    /// Set to the boxIDs list of the last task-info reply.
    /// </summary>
    public List<int> boxServe = new List<int>();
    public TaskPanel taskPanel;
    public AwardPanel awardPanel;


    //初次Awake时实例化一些成员
    private void Awake()
    {
        enhancedScroller.Delegate = this;
        // GetTaskList returns its own internal list, not a copy, so the reorders below change the
        // list held by TaskList, and a later GetTaskList call clears and refills the list this
        // panel shows.
        taskLocal = Singleton<DataManager>.Instance.taskList.GetTaskList(1);
        livenessLocal = Singleton<DataManager>.Instance.livenessList.dataList;

        // InitBox reads livenessLocal, so it has to run after the assignment above.
        InitBox();
    }

    /// <summary>
    /// 实例化宝箱
    /// </summary>
    private void InitBox()
    {
        // Indexes 0 to 3 are read without a check, so the box table needs at least four rows.
        box1.text = livenessLocal[0].activeValue.ToString();
        box2.text = livenessLocal[1].activeValue.ToString();
        box3.text = livenessLocal[2].activeValue.ToString();
        box4.text = livenessLocal[3].activeValue.ToString();

        // 确保初始状态正确
        award1Button.SetActive(true);
        award1Image.gameObject.SetActive(false);
        award2Button.SetActive(true);
        award2Image.gameObject.SetActive(false);
        award3Button.SetActive(true);
        award3Image.gameObject.SetActive(false);
        award4Button.SetActive(true);
        award4Image.gameObject.SetActive(false);
    }

    //*********************网络消息*********************
    #region 注册网络消息
    /// <summary>
    /// OnEnable 注册网路消息
    /// </summary>
    void OnEnable()
    {
        // Each registration here has a matching removal in OnDisable.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetReward, CallBack_Protobuf_GetReward);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_TaskInfo, CallBack_Protobuf_TaskInfo);
        PlayerData.Instance.OnRefreshPlayerPropCallback += OnRefreshPlayerPropCallback;
        // Requesting on every enable refreshes the list and the bar each time the panel is shown.
        GetTaskData(taskType);
    }


    /// <summary>
    /// 清除网络消息 OnDisable
    /// </summary>
    void OnDisable()
    {
        // When the MessageCenter instance is null the removals are skipped, but the player-data
        // unsubscribe below still runs.
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_TaskInfo, CallBack_Protobuf_TaskInfo);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetReward, CallBack_Protobuf_GetReward);
        }
        PlayerData.Instance.OnRefreshPlayerPropCallback -= OnRefreshPlayerPropCallback;
    }

    private void OnRefreshPlayerPropCallback()
    {
        taskPanel.RefreshGoldMasonry();
    }

    /// <summary>
    /// 请求游戏任务信息
    /// </summary>
    public void GetTaskData(int type)
    {

        // The loading overlay shown here is stopped in CallBack_Protobuf_TaskInfo.
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        C2STaskInfo msg = new C2STaskInfo();
        msg.type = type;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_TaskInfo, msg);
    }


    /// <summary>
    /// Runs when the task-info reply arrives, and lays out the bar, the boxes and the row order
    /// that the reloaded cells show.
    /// </summary>
    private void CallBack_Protobuf_TaskInfo(byte[] msgData)
    {

        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        S2CTaskInfo msg = SocketManager.ProtoBuf_Deserialize<S2CTaskInfo>(msgData);
        // The bar is set from activityCount and the boxes from boxIDs before taskServe changes,
        // because ShowProgress does not read taskServe.
        ShowProgress(msg.activityCount, msg.boxIDs);
        taskServe = msg.taskInfos;
        // Server entries are handled in reply order, so later entries end up at the ends of the
        // list. With [A,B,C,D] and claimed entries for A then B, A moves last to give [B,C,D,A],
        // then B moves last to give [C,D,A,B]. Entries with any other state leave their rows in
        // place.
        for (int i = 0; i < taskServe.Count; i++)
        {

            // State 2 moves the matching row to the end and keeps the order of the rows behind it.
            // A row that is already last is left alone because of the j != Count-1 check.
            if (taskServe[i].state == 2)
            {

                for (int j = 0; j < taskLocal.Count; j++)
                {

                    if (taskServe[i].id == taskLocal[j].id && j != taskLocal.Count - 1)
                    {

                        TaskData taskTemp = taskLocal[j];

                        // Each following row shifts one place forward, and the loop leaves j on
                        // the last index, where the saved row is written.
                        for (; j < taskLocal.Count - 1; j++)
                        {
                            taskLocal[j] = taskLocal[j + 1];
                        }
                        taskLocal[j] = taskTemp;
                        // Setting j to Count stops the search after the first match.
                        j = taskLocal.Count;
                    }
                }
            }
            else if (taskServe[i].state == 1)
            {

                // State 1 searches from the end and moves the matching row to the front, so
                // [A,B,C,D] with D claimable becomes [D,A,B,C]. A row that is already first stays
                // there because of the j != 0 check.
                for (int j = taskLocal.Count - 1; j > -1; j--)
                {

                    if (taskServe[i].id == taskLocal[j].id && j != 0)
                    {
                        TaskData taskTemp = taskLocal[j];

                        for (; j > 0; j--)
                        {
                            taskLocal[j] = taskLocal[j - 1];
                        }
                        taskLocal[j] = taskTemp;
                        // Setting j to -1 stops the search after the first match.
                        j = -1;
                    }
                }
            }
        }
        // Reloading makes the scroller ask for the count and the cells again against the reordered
        // list.
        enhancedScroller.ReloadData();
    }

    #endregion

    #region EnhancedScroller
    /// <summary>
    /// cell点击回调 暂不需要
    /// </summary>
    public void CellOnSelected(EnhancedScrollerCellView cell)
    {
    }

    /// <summary>
    /// 获取总数
    /// </summary>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return taskLocal.Count;
    }
    /// <summary>
    /// 获取单个cell Size
    /// </summary>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row has the same fixed size of 115, whatever its index.
        return 115f;
    }

    /// <summary>
    /// 获取单个cell View
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // A recycled view may still show an older row, and ShowTaskInfoData overwrites its title,
        // rewards, progress and buttons.
        TaskInfo taskInfo = scroller.GetCellView(taskInfoPrefab) as TaskInfo;
        taskInfo.selected = this.CellOnSelected;

        // Each cell gets the whole taskServe list and finds its own entry in it by id.
        taskInfo.ShowTaskInfoData(taskLocal[dataIndex], taskServe, taskType);

        return taskInfo;
    }
    #endregion

    /// <summary>
    /// 点击切换每日，每周
    /// </summary>
    public void OnClickIndexToggle(int type)
    {
        // A click on the tab that is already selected does nothing. For any type other than 1 the
        // request is sent and then the panel deactivates itself, which runs OnDisable.
        if (taskType != type)
        {
            taskType = type;
            GetTaskData(type);
            gameObject.SetActive(type == 1);
        }
    }

    /// <summary>
    /// 初始化进度条，用于切换每日，每周
    /// </summary>
    public void InitProgress(bool isReset)
    {
        // With isReset the text and the bar go to zero and every box shows its image in place of
        // its button; with false nothing changes.
        if (isReset)
        {
            currentProgress.text = "0";
            progressBarSlider.value = 0;
            award1Button.SetActive(false); 
            award1Image.gameObject.SetActive(true); 
            award2Button.SetActive(false); 
            award2Image.gameObject.SetActive(true); 
            award3Button.SetActive(false); 
            award3Image.gameObject.SetActive(true); 
            award4Button.SetActive(false); 
            award4Image.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 设置进度条
    /// </summary>
    public void ShowProgress(int type)
    {
        // Takes the activeValue of the last taskLocal row whose type matches (0 if none) and adds
        // it to the slider as a fraction of 100. A slider at 0.25 plus an activeValue of 10 reads
        // 35.
        int currentValue = 0;

        for (int i = 0; i < taskLocal.Count; i++)
        {

            if (taskLocal[i].type == type)
            {
                currentValue = taskLocal[i].activeValue;
            }
        }
        progressBarSlider.value +=  currentValue / 100f;

        // Rounding turns the float product back into a whole count, so a value such as 34.9999
        // still shows 35.
        int currentProgressValue = Mathf.RoundToInt(progressBarSlider.value * 100);
        currentProgress.text = "<color=#292831FF>" + Localization.Get("IDS_NAME_TODAY_ACTIVITY") + "</color>" + "<color=#6EC487FF>" + currentProgressValue + "</color>";

        // 当进度达到30时，解锁第一个成就按钮
        award1Button.SetActive(currentProgressValue >= 30); 
        // Each box image is the inverse of its button, so one of the two is shown. The fixed steps
        // of 30, 60, 90 and 120 are used here, not the box labels.
        award1Image.gameObject.SetActive(currentProgressValue < 30);

        // 当进度达到60时，解锁第二个成就按钮
        award2Button.SetActive(currentProgressValue >= 60); 
        award2Image.gameObject.SetActive(currentProgressValue < 60);

        // 当进度达到90时，解锁第三个成就按钮
        award3Button.SetActive(currentProgressValue >= 90); 
        award3Image.gameObject.SetActive(currentProgressValue < 90);

        // 当进度达到120时，解锁第四个成就按钮
        award4Button.SetActive(currentProgressValue >= 120); 
        award4Image.gameObject.SetActive(currentProgressValue < 120);
    }


    /// <summary>
    /// 网络消息刷新进度条，用于初始化进度条
    /// </summary>
    public void ShowProgress(float progress, List<int> boxLt)
    {
        // progress is the raw activity count and the slider stores it divided by 100, so a count
        // of 45 gives 0.45. Later checks multiply by 100 to compare against thresholds.
        currentProgress.text = "<color=#292831FF>" + Localization.Get("IDS_NAME_TODAY_ACTIVITY") + "</color>" + "<color=#6EC487FF>" + progress.ToString() + "</color>";
        progressBarSlider.value = progress / 100f;

        boxServe = boxLt;  
 
        // Box numbers 1 to 4 are matched to the four widget pairs. A number in boxLt hides that
        // box's button. Its image shows only when it is in boxLt and progress has reached the
        // label's threshold. With threshold 30 and progress 45, boxLt {1} hides the button and
        // shows the image, and an empty boxLt shows the button and hides the image.
        award1Button.SetActive(!boxLt.Contains(1)); 
        award1Image.gameObject.SetActive((progress >= int.Parse(box1.text)) && boxLt.Contains(1));

        award2Button.SetActive(!boxLt.Contains(2)); 
        award2Image.gameObject.SetActive((progress >= int.Parse(box2.text)) && boxLt.Contains(2));

        award3Button.SetActive(!boxLt.Contains(3)); 
        award3Image.gameObject.SetActive((progress >= int.Parse(box3.text)) && boxLt.Contains(3));

        award4Button.SetActive(!boxLt.Contains(4)); 
        award4Image.gameObject.SetActive((progress >= int.Parse(box4.text)) && boxLt.Contains(4));
    }

    #region 点击宝箱发送领取消息
    /// <summary>
    /// 点击领取奖励1
    /// </summary>
    public void OnClickAward1(int id)
    {
        // All four handlers store the id bound to the button in boxId for the get-reward reply,
        // then pass on their own threshold and widgets.
        boxId = id;
        ThenClickAward(int.Parse(box1.text), award1Button, award1Image, boxId);
    }

    /// <summary>
    /// 点击领取奖励2
    /// </summary>
    public void OnClickAward2(int id)
    {
        boxId = id;
        ThenClickAward(int.Parse(box2.text), award2Button, award2Image, boxId);
    }

    /// <summary>
    /// 点击领取奖励3
    /// </summary>
    public void OnClickAward3(int id)
    {
        boxId = id;
        ThenClickAward(int.Parse(box3.text), award3Button, award3Image, boxId);
    }

    /// <summary>
    /// 点击领取奖励4
    /// </summary>
    public void OnClickAward4(int id)
    {
        boxId = id;
        ThenClickAward(int.Parse(box4.text), award4Button, award4Image, boxId);
    }


    /// <summary>
    /// 发送领取宝箱的网络消息
    /// </summary>
    private void ThenClickAward(int awardLimit, GameObject awardGameObject, GameObject awardImage, int id)
    {

        // Claims only when the bar, scaled by 100, reaches the threshold; otherwise the click does
        // nothing. A slider at 0.45 against a threshold of 60 gives 45 < 60, so no message is
        // sent.
        if (progressBarSlider.value * 100 >= awardLimit)
        {
            ClickSendMessage(1, id);
            // The button turns into the image at once, before the reply arrives.
            awardGameObject.SetActive(false);
            awardImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 构建点击消息
    /// </summary>
    public void ClickSendMessage(int type, int id)
    {

        // Type 1 comes from box clicks and type 2 from TaskInfo.OnClickReceive, and
        // CallBack_Protobuf_GetReward branches on the same codes in the reply.
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        C2SGetReward msg = new C2SGetReward();
        msg.type = type; 
        msg.id = id;

        // taskId and the reorder both use id, for either claim type.
        taskId = id;
        // The reorder runs before the send, so the claimed row moves to the end without waiting
        // for the reply.
        UpdateLocalList(taskId);

        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetReward, msg);
    }
    #endregion

    /// <summary>
    /// Stops the loading overlay, works out the granted amounts from local rows and shows them in
    /// the award panel.
    /// </summary>
    private void CallBack_Protobuf_GetReward(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        S2CGetReward msg = SocketManager.ProtoBuf_Deserialize<S2CGetReward>(_msgData);

        // Amounts stay 0 unless a row matches, and zero amounts are dropped below.
        int tempExp = 0;
        int tempAve = 0;
        int tempMoney = 0;
        int tempMasonry = 0;
        // Type 1 takes money from awardList[0] and exp from awardList[1] of the box row with id
        // boxId, so each box row needs at least two award entries in that order.
        if (msg.type == 1)
        {
            for (int i = 0; i < livenessLocal.Count; i++)
            {
                if (livenessLocal[i].id == boxId)
                {
                    tempExp = livenessLocal[i].awardList[1].amount;
                    tempMoney = livenessLocal[i].awardList[0].amount;
                }
            }
        }
        else if (msg.type == 2)
        {
            // Type 2 takes all four amounts from the quest row with id taskId and adds its
            // activeValue to the bar. A slider at 0.5 with an activeValue of 10 shows 60 and
            // leaves the slider at 0.6.
            for (int i = 0; i < taskLocal.Count; i++)
            {
                if (taskLocal[i].id == taskId)
                {
                    tempExp = taskLocal[i].exp;
                    tempAve = taskLocal[i].activeValue;
                    tempMoney = taskLocal[i].money;
                    tempMasonry = taskLocal[i].diamond;
                    int current = (int)(progressBarSlider.value * 100);
                    current += taskLocal[i].activeValue;
                    currentProgress.text = "<color=#292831FF>" + Localization.Get("IDS_NAME_TODAY_ACTIVITY") + "</color>" + "<color=#6EC487FF>" + current.ToString() + "</color>";
                    progressBarSlider.value += taskLocal[i].activeValue / 100f;
                }
            }
        }

        // Entries are added in the order exp, active value, money, diamond, under the same item
        // IDs that TaskInfo loads as sprites for those fields.
        List<AwardData> awardData = new List<AwardData>();
        if (tempExp != 0)
        {
            AwardData data = new AwardData();
            data.itemID = "youqitong";
            data.amount = tempExp;
            awardData.Add(data);
        }
        if (tempAve != 0)
        {
            AwardData data = new AwardData();
            data.itemID = "dian";
            data.amount = tempAve;
            awardData.Add(data);
        }
        if (tempMoney != 0)
        {
            AwardData data = new AwardData();
            data.itemID = "jin-bi";
            data.amount = tempMoney;
            awardData.Add(data);
        }
        if (tempMasonry != 0)
        {
            AwardData data = new AwardData();
            data.itemID = "zuanshi";
            data.amount = tempMasonry;
            awardData.Add(data);
        }

        // When no row matched or every amount is zero, no award panel opens.
        if (awardData.Count != 0)
        {
            taskPanel.ShowTaskAwardPanel();
            awardPanel.ShowAward(awardData);
        }
    }

    /// <summary>
    /// 点击领取的奖励在在已完成的list中存在，需要刷新
    /// </summary>
    private void UpdateLocalList(int id)
    {

        // Works like the state-2 move in the task-info handler. If the row is already last, the
        // inner loop runs zero times and the row is written back in place.
        for (int j = 0; j < taskLocal.Count; j++)
        {

            if (taskLocal[j].id == id)
            {

                TaskData taskTemp = taskLocal[j];

                for (; j < taskLocal.Count - 1; j++)
                {
                    taskLocal[j] = taskLocal[j + 1];
                }
                taskLocal[j] = taskTemp;
                // Setting j to Count stops the search after the first match.
                j = taskLocal.Count;
            }
        }
        // Reloading redraws the cells in the new order.
        enhancedScroller.ReloadData();
    }
}
