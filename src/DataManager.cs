/*
 * Holds every config table the game reads. LoadAll parses each table from its JSON TextAsset
 * under Resources/Data/Raw and builds the lookup maps that the Get methods read. The object is
 * kept across scene loads, so every scene finds the same tables.
 */
using System.Collections;
using EvroLio.Utils;
using UnityEngine;

/// <summary>
/// Each table field is set only by LoadAll, so readers must wait until it has run; a second LoadAll
/// swaps in new instances and leaves old references held elsewhere pointing at the earlier data.
/// </summary>
public class DataManager : Singleton<DataManager>
{
	public ItemDataList itemDataList;
	public SkillInfoList skillInfoList;
	public GlobalConfig CurGlobalConfig;
	public PoisonRingInfoList poisonRingInfoList;
	public RobotTypeList robotTypeList;
	public RobotCreateList robotCreateList;
	public RobotEquipList robotEquipList;
	public RobotLootList robotLootList;
	public ItemRefreshIdList itemRefreshIdList;
	public ItemRefreshGroupList itemRefreshGroupList;
	public PlayerLevelDataList playerLevelDataList;
	public LivenessList livenessList;
	public TaskList taskList;
	public PortraitDataList portraitDataList;
	public ShopInfoDataList shopInfoDataList;
	public NickNameDataList nickNameDataList;
	public ErrorDefineList errorDefineList;
	/// <summary>
	/// Lower-case words that a new nickname may not contain.
	/// </summary>
	public string[] BadCharactersRules = new string[0];

	/// <summary>
	/// Kept private: callers reach the names only through GetRandomRobotNickName.
	/// </summary>
	private RobotNameList robotNameList;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Loads every table afresh, replacing whatever the fields held before.
	/// </summary>
	public void LoadAll()
	{
		// Each table is parsed before its InitData or InitMap call, as those work on the rows just
		// read; tables loaded without such a call get no extra setup.
		itemDataList = Load<ItemDataList, ItemData>("item");
		itemDataList.InitData();
		skillInfoList = Load<SkillInfoList, SkillInfoData>("skill_info");
		skillInfoList.InitData();
		CurGlobalConfig = Load<GlobalConfig, GlobalConfigData>("global_config");
		CurGlobalConfig.InitMap();
		poisonRingInfoList = Load<PoisonRingInfoList, PoisonRingInfoData>("baneZone");
		robotTypeList = Load<RobotTypeList, RobotTypeData>("robotType");
		robotCreateList = Load<RobotCreateList, RobotCreateData>("robotCreate");
		robotEquipList = Load<RobotEquipList, RobotEquipData>("robotequip");
		robotLootList = Load<RobotLootList, RobotLootData>("robotloot");
		robotNameList = Load<RobotNameList, RobotName>("robotname");
		itemRefreshIdList = Load<ItemRefreshIdList, ItemRefreshIdData>("item_refresh");
		itemRefreshIdList.InitData();
		itemRefreshGroupList = Load<ItemRefreshGroupList, ItemRefreshGroupData>("item_refresh_group");
		itemRefreshGroupList.InitData();
		playerLevelDataList = Load<PlayerLevelDataList, PlayerLevelData>("playerlevel");
		playerLevelDataList.InitData();
		livenessList = Load<LivenessList, LivenessData>("active_box");
		taskList = Load<TaskList, TaskData>("task");
		portraitDataList = Load<PortraitDataList, PortraitData>("portrait");
		portraitDataList.InitData();
		shopInfoDataList = Load<ShopInfoDataList, ShopInfoData>("shop");
		nickNameDataList = Load<NickNameDataList, NickNameData>("nickname");
		// Built without Load, whose constraint needs an AssetData list; ParseRawManual clears and
		// refills its code map.
		errorDefineList = ScriptableObject.CreateInstance<ErrorDefineList>();
		errorDefineList.ParseRawManual(LoadText("error"));
		// The badwords text must be a JSON array of strings: text that fails to decode yields
		// null, and ToArray then throws NullReferenceException; a non-string entry makes ToArray
		// throw InvalidCastException.
		ArrayList badWords = FCJson.jsonDecode(LoadText("badwords")) as ArrayList;
		BadCharactersRules = (string[])badWords.ToArray(typeof(string));
	}

	public string GetRandomRobotNickName()
	{
		// Random.Range with ints excludes the upper bound, so 3 names give an index of 0, 1 or 2;
		// an empty list gives index 0, and the indexer throws.
		return robotNameList.dataList[Random.Range(0, robotNameList.dataList.Count)].name;
	}

	private static L Load<L, T>(string name) where L : AssetData<T> where T : new()
	{
		// Each call makes a new instance of L and fills it from the named file.
		L list = ScriptableObject.CreateInstance<L>();
		list.ParseRawManual(LoadText(name));
		return list;
	}

	private static string LoadText(string name)
	{
		// The path is relative to a Resources folder and has no extension, e.g. "item" loads
		// Data/Raw/item; a missing asset makes Resources.Load return null, and .text then throws
		// NullReferenceException.
		return Resources.Load<TextAsset>("Data/Raw/" + name).text;
	}
}
