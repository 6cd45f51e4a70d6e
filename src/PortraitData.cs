/*
 * Loads portrait rows from JSON and, in InitData, indexes them by their item id string.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[DataFromJson(typeof(PortraitDataList),
jsonPath = "Assets/Data/Raw/portrait.json",
assetPath = "Assets/Data/Portrait.asset")]
public class PortraitData
{
    public int id;
    public string itemID;
    public int type;
    public int order;
    public int getway;
    public string getWayVar;
}

public class PortraitDataList : AssetData<PortraitData>
{

    public Dictionary<string, PortraitData> portraitDict = new Dictionary<string, PortraitData>();
    public void InitData()
    {
        portraitDict.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            PortraitData d = dataList[i];
            // Keyed by itemID rather than the numeric id, so two portraits sharing an item id make
            // Add throw.
            portraitDict.Add(d.itemID, d);
        }
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object go)
    {
        // The itemId column fills itemID; every numeric column must be a boxed int in the parsed
        // row.
        Hashtable _data = go as Hashtable;
        PortraitData d = new PortraitData
        {
            id = (int)_data["id"],
            itemID = _data["itemId"] as string,
            type = (int)_data["type"],
            order = (int)_data["order"],
            getway = (int)_data["getway"],
            getWayVar = _data["getWayVar"] as string
        };

        return d;
    }
}
