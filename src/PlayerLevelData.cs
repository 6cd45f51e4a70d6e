/*
 * Loads per-level experience caps from JSON and, after InitData, looks a level up in a dictionary
 * keyed by level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[DataFromJson(typeof(PlayerLevelDataList),
jsonPath = "Assets/Data/Raw/playerlevel.json",
assetPath = "Assets/Resources/Data/PlayerLevelDataList.asset")]
public class PlayerLevelData
{ 
    public int level;
    public int expMax;
}

public class PlayerLevelDataList : AssetData<PlayerLevelData>
{
    public Dictionary<int, PlayerLevelData> dataDict = new Dictionary<int, PlayerLevelData>();

    public void InitData()
    {
        dataDict.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            PlayerLevelData d = dataList[i];
            dataDict.Add(d.level, d);
        }
    }

    /// <summary>
    /// An unknown level is logged and null is returned; the dictionary stays empty until InitData
    /// runs.
    /// </summary>
    public PlayerLevelData GetData(int id)
    {
        if (dataDict.ContainsKey(id))
        {
            return dataDict[id];
        }
        else
        {
            Debug.LogError("[PlayerLevelData] Key not found" + id);
        }

        return null;
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object obj)
    {
        // The id column becomes level and the exp column becomes expMax.
        Hashtable _data = obj as Hashtable;
        return new PlayerLevelData
        {
            level = (int)_data["id"],
            expMax = (int)_data["exp"],
        };
    }
}
