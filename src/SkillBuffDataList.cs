/*
 * Loads buff rows from skill_buff.json and indexes them by buff id. InitData must run after
 * dataList is filled and before GetData, because GetData reads only dataDict.
 */
using UnityEngine;  
using System.Collections;  
using System.Collections.Generic;
using System;

public class SkillBuffDataList : AssetData<SkillBuffData>
{
    public Dictionary<int, SkillBuffData> dataDict = new Dictionary<int, SkillBuffData>();

    /// <summary>
    /// Rebuilds the index from scratch; a repeated buff id in the data makes Dictionary.Add throw.
    /// </summary>
    public void InitData()
    {
        dataDict.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            SkillBuffData buffData = dataList[i];
            dataDict.Add(buffData.id, buffData);
        }
    }

    /// <summary>
    /// An unknown id is logged as an error and gives null instead of throwing.
    /// </summary>
    public SkillBuffData GetData(int id)
    {
        if (dataDict.ContainsKey(id))
        {
            return dataDict[id];
        }
        Debug.LogError("dataDict not Contains" + id + "Key");
        return null;
    }

	//手动解析数据
    public override void ParseRawManual(string jsonString)
    {
		  base.ParseRawManual(jsonString);
    }
    protected override object ConvertData(object go)
    {
        Hashtable data = go as Hashtable;
        SkillBuffData buffData =
        new SkillBuffData()
        {
	id =  (int)data["buffID"],
		type = (int)data["buffType"],
		varInt = (int)data["varInt"],
		varFloat = float.Parse(data["varFloat"].ToString()),
		time = (int)data["buffTime"],
		superPos = (int)data["buffSuperposition"],
		effectPath = data["effectPath"] as string
	};
        return buffData;
    }
}

[DataFromJson(typeof(SkillBuffDataList), jsonPath = "Assets/Data/Raw/skill_buff.json", assetPath = "Assets/Data/Skill/SkillBuff.asset")]
[Serializable]
public class SkillBuffData
{
	 
    public int id;
	//BUFF类型1：buff
	public int type;
	//整数值
	public int varInt;
	//浮点数值
	public float varFloat;
	//时间（持续性时效，瞬时效果则为0）
	public float time;
	//BUFF叠加最大次数
	public int superPos;
	//Buff特效绑定点
	public string effectPath;
}
