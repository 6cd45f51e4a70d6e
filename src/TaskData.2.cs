/*
 * Holds one row of quest configuration as plain serializable fields: an id, type codes, a display
 * name and description, a required count, and the activity points, experience, gold and diamonds
 * the quest grants.
 */
using ProtoBuf;
using UnityEngine;

/// <summary>
/// The attribute pairs this record with TaskList and with the quest.json source and Task.asset
/// output paths.
/// </summary>
[System.Serializable]
[DataFromJsonAttribute(typeof(TaskList),jsonPath = "Assets/Data/Raw/quest.json",assetPath = "Assets/Resources/Data/Task.asset")]
public class TaskData
{
    /// <summary>
    /// 任务ID
    /// </summary>
    public int id;
    /// <summary>
    /// 任务类型
    /// </summary>
    public int questType;
    /// <summary>
    /// 名称
    /// </summary>
    public string questName;
    /// <summary>
    /// 描述
    /// </summary>
    public string questDes;
    /// <summary>
    /// 类型
    /// </summary>
    public int type;
    /// <summary>
    /// 次数
    /// </summary>
    public int count;
    /// <summary>
    /// 完成1个任务能获得的活跃值
    /// </summary>
    public int activeValue;
    /// <summary>
    /// 经验
    /// </summary>
    public int exp;
    /// <summary>
    /// 金币
    /// </summary>
    public int money;
    /// <summary>
    /// 钻石
    /// </summary>
    public int diamond;
}
