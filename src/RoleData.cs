/*
 * Runtime state of one character in a match: id, name, sex, current weapon skill, props, carried
 * items and the skill button of each, and the item id in each weapon slot. Durability, MoveSpeed
 * and MoveSpeedPercent are the propDict entries of the same names under a second name;
 * MoveSpeedPercent is kept in propDict as a whole percentage (100 = normal speed).
 */
using System.Collections.Generic;
using UnityEngine;
using EvroLio.RuntimeDataProtection;

public class RoleData
{
	const int DefaultMoveSpeed = 5;
	const int SlotCount = 8;

	public int id;
	public int masterID;
	public bool isAI;
	public bool isDead;
	public string nickName;
	public RoleSex sex;
	public int skillID;
	public int grassID = -1;
	public int houseID = -1;
	public Vector3 scopePosition;
	public EncryptFloat sniperRange;

	public Dictionary<RolePropKey, EncryptInt> propDict;
	public Dictionary<string, EncryptInt> itemNumDict;
	public Dictionary<string, UISkillButton> uiButtonDict;
	/// <summary>
	/// Weapon slot -> item id in it, string.Empty when free. Slot 6 holds the armor.
	/// </summary>
	public Dictionary<int, string> weaponIconStateDict;
	public List<string> hitLogList;

	public EncryptInt Durability
	{
		get { return propDict[RolePropKey.Durability]; }
		set { propDict[RolePropKey.Durability] = value; }
	}

	public EncryptInt MoveSpeed
	{
		get { return propDict[RolePropKey.MoveSpeed]; }
		set { propDict[RolePropKey.MoveSpeed] = value; }
	}

	public EncryptFloat MoveSpeedPercent
	{
		get { return (int)propDict[RolePropKey.MoveSpeedPercent] / 100f; }
		set { propDict[RolePropKey.MoveSpeedPercent] = Mathf.RoundToInt((float)value * 100f); }
	}

	public void initData(RoleSex sex)
	{
		this.sex = sex;
		isDead = false;
		skillID = 0;
		sniperRange = 0f;
		propDict = new Dictionary<RolePropKey, EncryptInt>();
		propDict[RolePropKey.Hp] = (int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("hp");
		Durability = 0;
		MoveSpeed = DefaultMoveSpeed;
		MoveSpeedPercent = 1f;
		itemNumDict = new Dictionary<string, EncryptInt>();
		uiButtonDict = new Dictionary<string, UISkillButton>();
		weaponIconStateDict = new Dictionary<int, string>();
		for (int i = 0; i < SlotCount; i++)
		{
			weaponIconStateDict[i] = string.Empty;
		}
		hitLogList = new List<string>();
	}
}
