/*
 * Loads item refresh groups, each a list of item ids with parallel weights, and indexes them by
 * groupId in InitData.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[DataFromJson(typeof(ItemRefreshGroupList),
jsonPath = "Assets/Data/Raw/item_refresh_group.json",
assetPath = "Assets/Data/ItemRefreshGroup.asset")]
public class ItemRefreshGroupData
{
    public string groupId;
    public int size;
    public string[] item;
    public int[] weight;
}

public class ItemRefreshGroupList : AssetData<ItemRefreshGroupData>
{

    public Dictionary<string, ItemRefreshGroupData> itemRefreshGroupDict = new Dictionary<string, ItemRefreshGroupData>();
    public void InitData()
    {
        // Cleared first so repeated calls do not duplicate entries; a repeated groupId still makes
        // Add throw.
        itemRefreshGroupDict.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            ItemRefreshGroupData d = dataList[i];
            itemRefreshGroupDict.Add(d.groupId, d);
        }
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object go)
    {
        Hashtable _data = go as Hashtable;
        ItemRefreshGroupData itemRefreshData = new ItemRefreshGroupData();
        itemRefreshData.groupId = _data["groupId"] as string;
        itemRefreshData.size = (int)_data["size"];
        // A row stores its pairs in numbered columns, and size says how many to read. With size 3,
        // item1..item3 and weight1..weight3 are read, later columns are ignored, and weight[i]
        // belongs to item[i].
        itemRefreshData.item = new string[itemRefreshData.size];
        itemRefreshData.weight = new int[itemRefreshData.size];
        for (int i = 0; i < itemRefreshData.size; i++)
        {
            itemRefreshData.item[i] = _data["item" + (i + 1)] as string;
            itemRefreshData.weight[i] = (int)_data["weight" + (i + 1)];
        }
        return itemRefreshData;
    }
}
