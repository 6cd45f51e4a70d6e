/*
 * Loads skill rows from skill_info.json, renaming a few keys along the way, and indexes them by
 * skill id. Integer columns are unboxed directly and must already be boxed ints. Float columns go
 * through ToString and float.Parse, so they accept whatever numeric type the parser produced.
 * InitData must run before GetData.
 */
using UnityEngine;  
using System.Collections;  
using System.Collections.Generic;
using System;

public class SkillInfoList : AssetData<SkillInfoData>
{
    public Dictionary<int, SkillInfoData> dataDict = new Dictionary<int, SkillInfoData>();
    /// <summary>
    /// Clears and refills dataDict from dataList; a repeated skill id makes Dictionary.Add throw.
    /// </summary>
    public void InitData()
    {
        dataDict.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            SkillInfoData skillInfo = dataList[i];
            dataDict.Add(skillInfo.id, skillInfo);
        }
    }
    /// <summary>
    /// A missing id logs an error and returns null.
    /// </summary>
    public SkillInfoData GetData(int id)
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
        SkillInfoData skillInfo =
        new SkillInfoData()
        {
        	id = (int)data["id"],
			itemId = data["itemId"] as string,
			name = data["name"] as string,
			modelDesaparecerTime = float.Parse(data["modelDesaparecerTime"].ToString()),
			action = (EnumRoleAction)data["action"],
			effect_openfire = data["effect_openfire"] as string,
			effect_bullet = data["effect_bullet"] as string,
			effect_behit = data["effect_behit"] as string,
			muzzle_tx001 = data["muzzle_tx001"] as string,
			coolDown = float.Parse(data["coolDown"].ToString()),
			atkRange = (int)data["atkRange"],
			atkRangeVar = (int)data["atkRangeVar"],
			count = (int)data["count"],
			cdTime = float.Parse(data["cdTime"].ToString()),
			atkDistance = (int)data["atkDistance"],
			isCombo = (int)data["isCombo"],
			atk = data["atk"] as string,
			speed = float.Parse(data["bulletSpeed"].ToString()),
			bulletAccelerate = float.Parse        (data["bulletAccelerate"].ToString()),
			bulletFinalSpeed = float.Parse        (data["bulletFinalSpeed"].ToString()),
			bulletSfx = data["bulletSfx"] as string,
			bulletHitSfx = data["bulletHitSfx"] as string,
			bulletTrajectorySfx = data["bulletTrajectorySfx"] as string,
			buffID = data["buffID"] as string,
			buffTakeEffect = data["buffTakeEffect"] as string
		};
        return skillInfo;
    }
}

[DataFromJson(typeof(SkillInfoList), jsonPath = "Assets/Data/Raw/skill_info.json", assetPath = "Assets/Data/Skill/SkillInfo.asset")]
[Serializable]
public class SkillInfoData
{
	 
    public int id;
    public string itemId;
	public string name;
	/// <summary>
	/// 弹药模型消失时间
	/// </summary>
	public float modelDesaparecerTime;
	public EnumRoleAction action;
	//开火特效
	public string effect_openfire;
	//子弹特效
	public string effect_bullet;
	//子弹打人特效
	public string effect_behit;
	//枪口光特效
	public string muzzle_tx001;
	public float coolDown;
	public int atkRange;
	public int atkRangeVar;
	public int count;
	public float cdTime;
	/// <summary>
	/// 最远距离
	/// </summary>
	public int atkDistance;
	/// <summary>
	/// 是否连续攻击1：连射，0：单发
	/// </summary>
	public int isCombo;
	/// <summary>
	/// 攻击力
	/// </summary>
	public string atk;
	public float speed;
	public float bulletAccelerate;
	public float bulletFinalSpeed;
    public string bulletSfx;
    public string bulletHitSfx;
    public string bulletTrajectorySfx;
	//配置攻击产生的buff（给Role）
	public string buffID;
	//配置攻击触发的buff（给目标）
	public string buffTakeEffect;
}
