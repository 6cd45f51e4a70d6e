/*
 * Holds bot loot rows from robotloot.json, each pairing a loot type and a time threshold with up
 * to six weapon and count strings. ConvertData builds one row from each parsed Hashtable, and the
 * lookup picks the first row that fits a loot type and time.
 */
using UnityEngine;  
using System.Collections;  
using System;

public class RobotLootList : AssetData<RobotLootData>
{
    /// <summary>
    /// Scans dataList in stored order and returns the first row of the loot type whose time is at
    /// least the given time, so the result depends on row order; with times 60 and 120, time 90
    /// gives the 120 row and time 150 gives null.
    /// </summary>
    public  RobotLootData GetRobotLootDataByLootTypeAndTime(int loopType, int time)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (loopType == dataList[i].lootType && time <= dataList[i].time)
            {
                return dataList[i];
            }
        }
        return null;
    }
	//手动解析数据
    public override void ParseRawManual(string jsonString)
    {
		  base.ParseRawManual(jsonString);
    }
    protected override object ConvertData(object go)
    {
        Hashtable data = go as Hashtable;
        RobotLootData lootData = new RobotLootData();
        lootData.id =  (int)data["id"];
        lootData.lootType = (int)data["lootType"];
        lootData.time = (int)data["time"];
        // Fills slots from the keys weapon1 to weapon6 and count1 to count6; a missing key leaves
        // null in that slot.
        for (int i = 0; i < lootData.weapon.Length; i++)
        {
            lootData.weapon[i] = data["weapon" + (i + 1)] as string;
            lootData.count[i] = data["count" + (i + 1)] as string;
        }
        return lootData;
    }
}

[DataFromJson(typeof(RobotLootList), jsonPath = "Assets/Data/Raw/robotloot.json", assetPath = "Assets/Data/RobotLoot.asset")]
[Serializable]
public class RobotLootData
{
	 
    public int id;
    public int lootType;
    public int time;
    public string[] weapon = new string[6];
    public string[] count = new string[6];
}
