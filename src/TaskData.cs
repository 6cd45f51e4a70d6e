/*
 * Holds one row of quest configuration as plain serializable fields: an id, type codes, a display
 * name and description, a required count, and the activity points, experience, gold and diamonds
 * the quest grants.
 */
using System;

[Serializable]
[DataFromJson(typeof(TaskList),
   jsonPath = "Assets/Data/Raw/task.json",
   assetPath = "Assets/Data/task.asset")]
public class TaskData
{
    // 任务Id
    public int id;

    // 任务类型
    public int questType;
    // 任务名称
    public string questName;
    // 任务目标描述
    public string questDes;
    // 任务类型
    public int type;
    // 总数
    public int count;
    // 活跃度
    public int activeValue;
    // 经验
    public int exp;
    // 金币
    public int money;
    // 钻石
    public int diamond;
}
