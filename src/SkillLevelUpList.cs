/*
 * Loads per-level skill bonuses from skill_levelUp.json. Each row has a string id and integer
 * increases for range, attack, attack speed and distance, and rows are looked up by id.
 */
using UnityEngine;  
using System.Collections;  
using System;

public class SkillLevelUpList : AssetData<SkillLevelUpData>
{
    /// <summary>
    /// A linear scan that compares ids by exact string equality. The first matching row wins
    /// whatever its level, and an unknown id gives null.
    /// </summary>
    public SkillLevelUpData GetSkillLevelDataById(string id)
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
	//手动解析数据
    public override void ParseRawManual(string jsonString)
    {
		  base.ParseRawManual(jsonString);
    }
    protected override object ConvertData(object go)
    {
        Hashtable data = go as Hashtable;
        SkillLevelUpData levelUpData =
        new SkillLevelUpData()
        {
        	    id = data["id"] as string,
		level = (int)data["level"],
		atkRange = (int)data["atkRange"],
		atk = (int)data["atk"],
		atkSpeed = (int)data["atkSpeed"],
		atkDistance = (int)data["atkDistance"]
            
        };
        return levelUpData;
    }
}

[DataFromJson(typeof(SkillLevelUpList), jsonPath = "Assets/Data/Raw/skill_levelUp.json", assetPath = "Assets/Data/Skill/SkillLevelUp.asset")]
[Serializable]
public class SkillLevelUpData
{
	 
    public string  id;//对应技能ID/做取整运算取到ID
	public int level;
	/// <summary>
	/// 射程增加值
	/// </summary>
	public int atkRange;
	/// <summary>
	/// 单位攻击力增加值
	/// </summary>
	public int atk;
	/// <summary>
	/// 射速增加值(射速为次数/秒）
	/// </summary>
	public int atkSpeed;
	/// <summary>
	/// 射程增加值
	/// </summary>
	public int atkDistance;
}
