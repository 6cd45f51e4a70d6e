/*
 * Holds bot type rows from robotType.json and picks rows by a weighted roll. Weights are added up
 * in list order, either over all rows or over a comma-separated subset of ids, and GetAllWeight
 * gives the matching total that bounds the caller's roll. Each row can also choose its own model
 * prefab path with a second weighted roll over its comma-separated model and modelWeight lists.
 */
using UnityEngine;  
using System.Collections;  
using System.Collections.Generic;
using System;

public class RobotTypeList : AssetData<RobotTypeData>
{
    /// <summary>
    /// Returns the first row whose running weight total reaches the given weight; with weights 10,
    /// 30 and 60, a weight of 35 passes 10 and stops at 40, giving the second row. A weight above
    /// the total gives null.
    /// </summary>
    public RobotTypeData GetRobotTypeDataByWeight(int weight)
    {
        int sumWeight = 0;
        for (int i = 0; i < dataList.Count; i++)
        {
            sumWeight += dataList[i].weight;
            if (weight <= sumWeight)
            {
                return dataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Same cumulative pick, restricted to the listed ids and following the order in which they are
    /// listed. Every id must exist, because a null from GetRobotTypeDataById makes reading its
    /// weight throw.
    /// </summary>
    public RobotTypeData GetRobotTypeDataByWeight(string ids, int weight)
    {
        var datas = new List<RobotTypeData>();
        var idArr = ids.Split(',');
        for (var i = 0; i < idArr.Length; i++)
        {
            var id = int.Parse(idArr[i]);
            var data = GetRobotTypeDataById(id);
            datas.Add(data);
        }
        int sumWeight = 0;
        for (int i = 0; i < datas.Count; i++)
        {
            sumWeight += datas[i].weight;
            if (weight <= sumWeight)
            {
                return datas[i];
            }
        }
        return null;
    }

    public RobotTypeData GetRobotTypeDataById(int id)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].id == id)
            {
                return dataList[i];
            }
        }
        return null;
    }

    public int GetAllWeight()
    {
        int sumWeight = 0;
        for (int i = 0; i < dataList.Count; i++)
        {
            sumWeight += dataList[i].weight;
        }
        return sumWeight;
    }

    /// <summary>
    /// Sums the weights of the listed ids, giving the upper bound for the roll passed to the
    /// id-filtered weighted pick.
    /// </summary>
    public int GetAllWeight(string ids)
    {
        int sumWeight = 0;
        var idArr = ids.Split(',');
        for (var i = 0; i < idArr.Length; i++)
        {
            var id = int.Parse(idArr[i]);
            var data = GetRobotTypeDataById(id);
            sumWeight += data.weight;
        }
        return sumWeight;
    }
	//手动解析数据
    public override void ParseRawManual(string jsonString)
    {
		  base.ParseRawManual(jsonString);
    }
    protected override object ConvertData(object go)
    {
        Hashtable data = go as Hashtable;
        RobotTypeData robotType =
        new RobotTypeData()
        {
        	id =  (int)data["id"],
        	weight = (int)data["weight"],
        	rollP = (int)data["rollP"],
        	grenadeP = (int)data["grenadeP"],
			type = (EnumRobotType)(int)data["type"],
			idelTime = (int)data["idelTime"],
			equip = data["equip"] as string,
			birthTime = (int)data["birthTime"],
			viewRange = (int)data["viewRange"],
			deviation_k = float.Parse(data["deviation_k"].ToString()),
			deviation_b = float.Parse(data["deviation_b"].ToString()),
			model = data["model"] as string,
			modelWeight = data["modelWeight"] as string,
        };
        return robotType;
    }
}

[DataFromJson(typeof(RobotTypeList), jsonPath = "Assets/Data/Raw/robotType.json", assetPath = "Assets/Data/RobotType.asset")]
[Serializable]
public class RobotTypeData
{
	 
    public int id;
    public int weight;
    public int rollP;
    public int grenadeP;
	/// <summary>
	/// 类型
	/// </summary>
	public EnumRobotType type;
	/// <summary>
	/// 待机时间
	/// </summary>
	public int idelTime;
	/// <summary>
	/// 携带武器
	/// </summary>
	public string equip;
	/// <summary>
	/// 出生动画时间
	/// </summary>
	public int birthTime;
	/// <summary>
	/// 视野范围
	/// </summary>
	public int viewRange;
	/// <summary>
	/// 精准度
	/// </summary>
	public float deviation_k;
	public float deviation_b;
    public string model;
    public string modelWeight;

    /// <summary>
    /// Splits model and modelWeight on commas and pairs them by index, then rolls from 1 to the
    /// total inclusive, because Random.Range with ints excludes its upper bound. With models A,B
    /// and weights 1,3, a roll of 1 gives A and rolls of 2 to 4 give B. The fixed path is returned
    /// only when no range catches the roll, as when all weights are zero.
    /// </summary>
    public string GetModelByWeight()
    {
        var modelArr = model.Split(',');
        var weightArr = modelWeight.Split(',');
        var weightInt = new int[weightArr.Length];
        var allWeight = 0;
        for (int i = 0; i < weightArr.Length; i++)
        {
            weightInt[i] = int.Parse(weightArr[i]);
            allWeight += weightInt[i];
        }
        var randomNum = UnityEngine.Random.Range(1, allWeight + 1);
        var sumWeight = 0;
        for (int i = 0; i < weightInt.Length; i++)
        {
            sumWeight += weightInt[i];
            if (randomNum <= sumWeight)
            {
                return modelArr[i];
            }
        }
        return Const.prefab_ai_actor;
    }
}
