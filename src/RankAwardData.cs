/*
 * Loads per-rank reward amounts for four leaderboards (daily kills, daily chicken, weekly kills
 * and weekly chicken) and returns the amount for a leaderboard type and a rank. InitData fills the
 * rank dictionary that GetAwardNum reads, so every lookup returns 0 before it runs.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 从排行榜中获取收益
/// </summary>
[Serializable]
[DataFromJson(typeof(RankAwardList),
jsonPath = "Assets/Data/Raw/rank.json",
assetPath = "Assets/Resources/Data/Rank.asset")]
public class RankAwardData
{
    /// <summary>
    /// id，对应排名
    /// </summary>
    public int rank;
    /// <summary>
    /// 日击杀排名
    /// </summary>
    public int rankDayKill;
    /// <summary>
    /// 日鸡王排名
    /// </summary>
    public int rankDayChicken;
    /// <summary>
    /// 周击杀排名
    /// </summary>
    public int rankWeekKill;
    /// <summary>
    /// 周鸡王排名
    /// </summary>
    public int rankWeekChicken;
}
public class RankAwardList : AssetData<RankAwardData>
{
    public Dictionary<int, RankAwardData> dataDict = new Dictionary<int, RankAwardData>();

    /// <summary>
    /// The type argument is compared with ERankValueType values cast to int. An unknown rank or
    /// type leaves the count at 0. Example: type DayKill with rank 3 returns rankDayKill from the
    /// row whose id is 3.
    /// </summary>
    public int GetAwardNum(int type, int rank)
    {
        int rewardCount = 0;
        if (dataDict.ContainsKey(rank))
        {
            switch (type)
            {
                case (int)ERankValueType.DayKill:
                    rewardCount = dataDict[rank].rankDayKill;
                    break;
                case (int)ERankValueType.DayChicken:
                    rewardCount = dataDict[rank].rankDayChicken;
                    break;
                case (int)ERankValueType.WeekKill:
                    rewardCount = dataDict[rank].rankWeekKill;
                    break;
                case (int)ERankValueType.WeekChicken:
                    rewardCount = dataDict[rank].rankWeekChicken;
                    break;
                default:
                    break;
            }
        }
        return rewardCount;
    }

    public void InitData()
    {
        // A repeated rank makes Add throw.
        dataDict.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            RankAwardData d = dataList[i];
            dataDict.Add(d.rank, d);
        }
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object obj)
    {
        // The id column fills rank, which is the dictionary key.
        Hashtable _data = obj as Hashtable;
        return new RankAwardData
        {
            rank = (int)_data["id"],
            rankDayKill = (int)_data["rankDayKill"],
            rankDayChicken = (int)_data["rankDayChicken"],
            rankWeekKill = (int)_data["rankWeekKill"],
            rankWeekChicken = (int)_data["rankWeekChicken"],
        };
    }

}
