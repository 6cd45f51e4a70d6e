/*
 * Holds the quest table and builds a TaskData row from each parsed JSON hashtable. GetTaskList
 * filters rows by questType into one reused list, skipping rows already added, and returns that
 * same list object on every call. Callers therefore share it, and each call clears and refills
 * what earlier callers hold.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class TaskList : AssetData<TaskData>
{
    private List<TaskData> localLt = new List<TaskData>();

    /// <summary>
    /// 获取当前类型
    /// </summary>
    public List<TaskData> GetTaskList(int type)
    {
        localLt.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            // Contains compares references, since TaskData defines no Equals. Only the same row
            // object twice is skipped, and two rows with equal ids both stay.
            if (dataList[i].questType == type && !localLt.Contains(dataList[i]))
            {
                localLt.Add(dataList[i]);
            }
        }
        return localLt;
    }

    /// <summary>
    /// 解析Manual数据
    /// </summary>
    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    /// <summary>
    /// 转换数据(初始化表中对象数据)
    /// </summary>
    protected override object ConvertData(object go)
    {
        Hashtable item = go as Hashtable;

        // Each int field is unboxed with (int), so a missing key or a value that isn't an int
        // throws. questName and questDes become null when the value isn't a string.
        TaskData data = new TaskData
        {
            
            id = (int)item["id"],
            questType = (int)item["questType"],
            questName = item["questName"] as string,
            questDes = item["questDes"] as string,
            type = (int)item["type"],
            count = (int)item["count"],
            activeValue = (int)item["activeValue"],
            exp = (int)item["exp"],
            money = (int)item["money"],
            diamond = (int)item["diamond"]
        };
        return data;
    }
}
