/*
 * Loads refresh entries keyed by EnumRefreshID, each holding group names with parallel weights,
 * and indexes them by id in InitData.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[DataFromJson(typeof(ItemRefreshIdList),
jsonPath = "Assets/Data/Raw/item_refresh.json",
assetPath = "Assets/Data/ItemRefreshId.asset")]
public class ItemRefreshIdData
{
    public EnumRefreshID id;
    public int size;
    public string[] group;
    public int[] weight;
}

public class ItemRefreshIdList : AssetData<ItemRefreshIdData>
{

    public Dictionary<EnumRefreshID, ItemRefreshIdData> itemRefreshIdDict = new Dictionary<EnumRefreshID, ItemRefreshIdData>();
    public void InitData()
    {
        // A repeated id makes Add throw; the dictionary stays empty until this runs.
        itemRefreshIdDict.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            ItemRefreshIdData d = dataList[i];
            itemRefreshIdDict.Add(d.id, d);
        }
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object go)
    {
        Hashtable _data = go as Hashtable;
        ItemRefreshIdData itemRefreshData = new ItemRefreshIdData();
        // The id column is a boxed int unboxed into the enum. Then size sets how many numbered
        // columns are read, so size 2 reads group1, group2, weight1 and weight2.
        itemRefreshData.id = (EnumRefreshID)_data["id"];
        itemRefreshData.size = (int)_data["size"];
        itemRefreshData.group = new string[itemRefreshData.size];
        itemRefreshData.weight = new int[itemRefreshData.size];
        for (int i = 0; i < itemRefreshData.size; i++)
        {
            itemRefreshData.group[i] = _data["group" + (i + 1)] as string;
            itemRefreshData.weight[i] = (int)_data["weight" + (i + 1)];
        }
        return itemRefreshData;
    }
}
