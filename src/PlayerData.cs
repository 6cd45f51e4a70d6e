/*
 * Holds the local player's profile and match state in one lazily created shared instance. Level,
 * Exp and gold read and write slots 0, 1 and 2 of role_mine.props, so role_mine must be assigned
 * before any of them is used. SetPropData refreshes those slots from server props. The remaining
 * fields are plain state that other code reads and writes directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvroLio.RuntimeDataProtection;
using ProtoCode;

public class PlayerData
{
	public static PlayerData Instance
	{
		get
		{
			if (PlayerData._instance == null)
			{
				PlayerData._instance = new PlayerData();
			}
			return PlayerData._instance;
		}
	}

	public int gold
	{
		get
		{
			return this.role_mine.props[2];
		}
		set
		{
			this.role_mine.props[2] = value;
		}
	}

	public int Level
	{
		get
		{
			return this.role_mine.props[0];
		}
	}

	public int Exp
	{
		get
		{
			return this.role_mine.props[1];
		}
	}

	/// <summary>
	/// Splits a comma-separated string into entries in their original order; null or empty input
	/// gives an empty list. Example: "a,b" gives two entries.
	/// </summary>
	public List<string> DecodeGoodsListData(string goodsStr)
	{
		List<string> list = new List<string>();
		if (!string.IsNullOrEmpty(goodsStr))
		{
			string[] goods = goodsStr.Split(new char[]
			{
				','
			});
			foreach (string item in goods)
			{
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Copies by position, so propData must hold at least four entries ordered as level, exp, gold,
	/// then slot 3.
	/// </summary>
	public void SetPropData(List<Prop> propData)
	{
		this.role_mine.props[0] = propData[0].value;
		this.role_mine.props[1] = propData[1].value;
		this.role_mine.props[2] = propData[2].value;
		this.role_mine.props[3] = propData[3].value;
	}

	public void SetItemDataList(List<ItemInfo> itemInfoData)
	{
	}

	public CommonDelegate.DelegateVoid_Int_Int OnRefreshPlayerInfoCallback;

	public CommonDelegate.DelegateVoid_Void OnRefreshPlayerPropCallback;

	public CommonDelegate.DelegateVoid_Int OnRefreshPlayerGoldCallback;

	private static PlayerData _instance;

	public string userAccount = string.Empty;

	public int curAdGameNum = 1;

	public int uid;

	public int session;

	public string nickName;

	public int grenadeKillNum;

	public int potionUseNum;

	public int diamonds;

	public int aiWaitTime;

	public int playerWaitTime;

	public ProtoCode.RoleInfo role_mine;

	public int roomSumNum;

	public int robotNum;

	public int showAdTimeStamp;

	public int winNum;

	public int gameSumNum;

	public Hashtable htLogin;

	public string photonAppId;

	public EnumPhotonRegion photonRegion;

	public int CreateTime;

	public string guildName;

	public bool isViewSpot;

	public bool isViewSkillSpot;

	public bool isAttkerCheckLogic;

	public bool isShadow;

	public bool isAIModel;

	private EncryptInt _gold = 0;

	public List<string> aiNameList = new List<string>();

	public Dictionary<string, ItemInfo> itemDict = new Dictionary<string, ItemInfo>();

	public List<int> currentRankList = new List<int>();

	public string startGameTime = string.Empty;

	public string enterGameTime = string.Empty;

	public string gameOverTime = string.Empty;

	public string roomName;

	public int roomPlayerCount;

	public int roomPos;

	public List<string> goodsList = new List<string>();

	public int randomSpeed = 10000;
}
