/*
 * Loads the money reward per rank from JSON and returns it by rank after InitData has indexed the
 * rows by id.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 排行榜对应的收益
/// </summary>
[Serializable]
[DataFromJson(typeof(RankReawrdList),
jsonPath = "Assets/Data/Raw/loot.json",
assetPath = "Assets/Data/rankReward.asset")]
public class RankRewardData
{
    /// <summary>
    /// id对应排名
    /// </summary>
    public int id;
    /// <summary>
    /// 获得奖励
    /// </summary>
    public int rankMoneyCount;
}

public class RankReawrdList : AssetData<RankRewardData>
{
    //通过排名 进行定位数组
    public Dictionary<int, RankRewardData> rankRewardDict = new Dictionary<int, RankRewardData>();
    public void InitData()
    {
        // A repeated id makes Add throw.
        rankRewardDict.Clear();
        for (int i = 0;i < dataList.Count; i++)
        {
            RankRewardData d = dataList[i];
            rankRewardDict.Add(d.id, d);
        }
    }

    /// <summary>
    /// A rank with no row gets 100, and so does every rank before InitData runs. Example: rank 1
    /// returns that row's rankMoneyCount, while rank 999 with no row returns 100.
    /// </summary>
    public int GetRankRrwardGold(int rank)
    {
        if(rankRewardDict.ContainsKey(rank))
        {
            return rankRewardDict[rank].rankMoneyCount;
        }

        return 100;
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object go)
    {
        Hashtable _data = go as Hashtable;
        return new RankRewardData
        {
            id = (int)_data["id"],
            rankMoneyCount = (int)_data["rankMoneyCount"]
        };
    }
}
