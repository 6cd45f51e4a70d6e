/*
 * Serializable rows for the activity box table, each with an id, an activity threshold and a list
 * of item ID and amount pairs.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 活跃度奖励
/// </summary>
[Serializable]
[DataFromJson(typeof(LivenessList),
   jsonPath = "Assets/Data/Raw/active_box.json",
   assetPath = "Assets/Data/active_box.asset")]
public class LivenessData
{

    public int id; 
    public int activeValue;
    public List<AwardData> awardList; 
}

[Serializable]
public class AwardData
{
    public string itemID; 
    public int amount; 
}
