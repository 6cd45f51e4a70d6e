/*
 * Loads robot tiers from JSON and picks the tier that fits a player's win count and number of
 * games played.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using UnityEngine;


/// <summary>
/// 机器人分段创建data
/// </summary>
[Serializable]
[DataFromJson(typeof(RobotCreateList),
jsonPath = "Assets/Data/Raw/robotCreate.json",
assetPath = "Assets/Data/RobotCreate.asset")]
public class RobotCreateData
{
    /// <summary>
    /// id
    /// </summary>
    public int id;
    /// <summary>
    /// 至少赢得次数
    /// </summary>
    public int winNum;
    /// <summary>
    /// 至少自己玩得局数
    /// </summary>
    public int gameSumNum;
    /// <summary>
    /// 机器人对应的RobotTypeId
    /// </summary>
    public string robotTypeID;
}

public class RobotCreateList : AssetData<RobotCreateData>
{
    /// <summary>
    /// 按照赢的次数获得机器人所在区间数据
    /// </summary>
    public RobotCreateData GetRobotCreateDataByWinNumAndSumNum(int winNum,int sumNum)
    {
        // Rows act as upper bounds and are tried in table order; the first row where both counts
        // fit is returned. Example: with rows (5 wins, 10 games) and (20, 50), 3 wins in 12 games
        // fails the first row on games and takes the second. The table needs at least one row,
        // since the fallback takes the last.
        for (int i = 0; i < dataList.Count; i++)
        {
            if (winNum <= dataList[i].winNum && sumNum<=dataList[i].gameSumNum)
            {
                return dataList[i];
            }
        }
        //如果在范围外，最后一段机器人(winNum = []越上限没用)
        return dataList[dataList.Count-1];
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object go)
    {
        // The sumNum column fills gameSumNum.
        Hashtable _data = go as Hashtable;
        return new RobotCreateData
        {
            id = (int)_data["id"],
            winNum = (int)_data["winNum"],
            gameSumNum = (int)_data["sumNum"],
            robotTypeID = _data["robotTypeID"] as string,
        };
    }
}
