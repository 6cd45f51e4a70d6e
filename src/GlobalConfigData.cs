/*
 * Holds named config entries loaded from JSON and serves each as an int, string, bool or float,
 * chosen by the entry's type string. InitMap must run after loading, because getConfig reads only
 * the name map.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

public class GlobalConfig : AssetData<GlobalConfigData>
{
    public Dictionary<string, GlobalConfigData> _map = new Dictionary<string, GlobalConfigData>();

    public  bool HasConfigDefine(string name)
    {
        return _map.ContainsKey(name);
    }

    /// <summary>
    /// A duplicate name makes Add throw.
    /// </summary>
    public  void InitMap()
    {
        _map.Clear();
        foreach (var item in dataList)
        {
            _map.Add(item.name,item);
        }
    }

    public void Reset()
    {
        _map.Clear();
        InitMap();
    }

    /// <summary>
    /// A missing name is logged and then the indexer throws. Callers cast the result, so the cast
    /// must match the type string. A bool is stored as an int where 1 means true and anything else
    /// false, and an unknown type returns null.
    /// </summary>
    public object getConfig(string name)
    {
        if (!_map.ContainsKey(name))
        {
            Debug.LogError(name);
        }
        GlobalConfigData data = _map[name];
        if(data.type == "int")
        {
            return data.intValue;
        }
        else if(data.type == "string")
        {
            return data.stringValue;
        }
        else if(data.type == "bool")
        {
            return data.boolValue == 1 ? true : false;
        }
        else if(data.type == "float")
        {
            return data.floatValue;
        }
        return null;
    }
}

[Serializable]
[DataFromJson(typeof(GlobalConfig),
jsonPath = "Assets/Data/Raw/global_config.json",
assetPath = "Assets/Data/GlobalConfig.asset")]
public class GlobalConfigData
{
    public string name;
    public string type;
    public int intValue;
    public float floatValue;
    public int boolValue;
    public string stringValue;
}
