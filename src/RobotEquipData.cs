/*
 * Loads robot equipment sets from JSON, each with a weight, six weapon slots with counts and a
 * loot type, and picks one by a weighted roll. GetAllWeight gives the total to roll against.
 * GetRobotEquipDataByWeight walks the same rows, or the rows named in an id list, adding weights
 * until the roll is reached.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[DataFromJson(typeof(RobotEquipList),
jsonPath = "Assets/Data/Raw/robotequip.json",
assetPath = "Assets/Data/RobotEquip.asset")]
public class RobotEquipData
{
    public int id;
    //权重
    public int weight;
    /// <summary>
    /// Fixed at six slots; ConvertData fills exactly this many, and count[i] goes with weapon[i].
    /// </summary>
    public string[] weapon = new string[6];
    public int[] count = new int[6];
    public int lootType;
}

public class RobotEquipList : AssetData<RobotEquipData>
{
    /// <summary>
    /// 随机出对应的数据
    /// </summary>
    public RobotEquipData GetRobotEquipDataByWeight(int weight)
    {
        // A running total: with weights 10, 30 and 60, roll 25 passes 10, reaches 40 and returns
        // the second row. A roll from 1 to the total lands on each row in proportion to its
        // weight, and a roll above the total returns null.
        int tempWeight = 0;
        for (int i = 0; i < dataList.Count; i++)
        {
            tempWeight += dataList[i].weight;
            if (weight <= tempWeight)
            {
                return dataList[i];
            }
        }
        return null;
    }

    public RobotEquipData GetRobotEquipDataByWeight(string ids,int weight)
    {
        List<RobotEquipData> tempList = new List<RobotEquipData>();
        // The comma-separated ids are parsed with int.Parse and looked up by id. Their order sets
        // the order of the weight ranges, and every id must exist, or reading its weight fails.
        string[] strIds = ids.Split(',');
        for (int i = 0; i < strIds.Length; i++)
        {
            //遍历得到的id拿到对应的RobotEquip数据
            int numId = int.Parse(strIds[i]);
            RobotEquipData tempData = GetRobotEquipDataById(numId);
            tempList.Add(tempData);
        }
        // Example: ids "3,7" with weights 20 and 80; roll 50 passes 20, reaches 100 and returns id
        // 7.
        int tempWeight = 0;
        //在这区间中随机
        for (int i = 0; i < tempList.Count; i++)
        {
            tempWeight += tempList[i].weight;
            if (weight <= tempWeight)
            {
                return tempList[i];
            }
        }
        return null;
    }

    private RobotEquipData GetRobotEquipDataById(int id)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].id == id)
            {
                return dataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The total over the listed ids, matching the ranges of the id-list overload; a repeated id is
    /// counted twice.
    /// </summary>
    public int GetAllWeight(string ids)
    {
        int weight = 0;
        string[] strIds = ids.Split(',');
        for (int i = 0; i < strIds.Length; i++)
        {
            //遍历得到的id拿到对应的RobotEquip数据
            int numId = int.Parse(strIds[i]);
            RobotEquipData tempData = GetRobotEquipDataById(numId);
            weight += tempData.weight;
        }
        return weight;
    }

    public int GetAllWeight()
    {
        int weight = 0;
        for (int i = 0; i < dataList.Count; i++)
        {
            weight += dataList[i].weight;
        }
        return weight;
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object go)
    {
        Hashtable _data = go as Hashtable;
        RobotEquipData robotEquipData = new RobotEquipData();
        robotEquipData.id = (int)_data["id"];
        robotEquipData.weight = (int)_data["weight"];
        // Reads weapon1..weapon6 and count1..count6; each count column must be a boxed int.
        for (int i = 0; i < robotEquipData.weapon.Length; i++)
        {
            robotEquipData.weapon[i] = _data["weapon" + (i + 1)] as string;
            robotEquipData.count[i] = (int)_data["count" + (i + 1)];
        }
        robotEquipData.lootType = (int)_data["lootType"];
        return robotEquipData;
    }
}
