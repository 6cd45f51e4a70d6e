/*
 * Loads the item table from JSON into ItemData rows and, after InitData, looks items up by their
 * string id. ConvertData maps raw columns to fields, InitData builds the id dictionary from
 * dataList, and GetData reads only that dictionary, so it finds nothing until InitData has run.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[DataFromJson(typeof(ItemDataList),
jsonPath = "Assets/Data/Raw/item.json",
assetPath = "Assets/Data/Item.asset")]
public class ItemData
{
    public string id;
    public EnumItemType type;
    public string pos;
    public string name;
    public string desc;
    public string icon;
    public string model;
    public string model_women;
    public string modelItem;

    public int stack;
    public int var1;
    public string var2;
    public int var3;
}

public class ItemDataList : AssetData<ItemData>
{
    public Dictionary<string, ItemData> itemDict = new Dictionary<string, ItemData>();
    public void InitData()
    {
        // Rebuilt from scratch on each call; two rows with the same id make Add throw.
        itemDict.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            ItemData d = dataList[i];
            itemDict.Add(d.id, d);
        }
    }

    public ItemData GetData(string id)
    {
        if (itemDict.ContainsKey(id))
        {
            return itemDict[id];
        }
        else
        {
            // A missing id is logged and null is returned, so callers must check the result.
            Debug.LogError("dataDict not Contains" + id + "Key");
        }

        return null;
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object go)
    {
        // Several JSON keys differ from the field names: itemId becomes id, description becomes
        // desc and instance becomes modelItem. The type value is unboxed from an int straight into
        // EnumItemType.
        Hashtable _data = go as Hashtable;
        return new ItemData
        {
            id = _data["itemId"] as string,
            type = (EnumItemType)_data["type"],
            pos = _data["pos"] as string,
            name = _data["name"] as string,
            desc = _data["description"] as string,
            icon = _data["icon"] as string,
            model = _data["model"] as string,
            model_women = _data["model_women"] as string,
            modelItem = _data["instance"] as string,
            stack = (int)_data["stack"],
            var1 = (int)_data["var1"],
            var2 = _data["var2"] as string,
            var3 = (int)_data["var3"],    
        };
    }
}
