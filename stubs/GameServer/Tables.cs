// Stand-in of the game's servers: the config tables it computes replies from, read from the same
// JSON files the client ships (Resources/Data/Raw/*.json beside the exe) through the client's own
// table classes. A missing file gives an empty table.
using System;
using System.IO;
using UnityEngine;

static class Tables
{
	public static ShopInfoDataList shop;
	public static GlobalConfig globalConfig;
	public static LivenessList liveness;
	public static TaskList tasks;
	public static PortraitDataList portraits;
	public static PlayerLevelDataList levels;
	public static RankReawrdList rankRewards;

	public static void Load(string dir)
	{
		shop = Load<ShopInfoDataList>(dir, "shop", (t, json) => t.ParseRawManual(json));
		globalConfig = Load<GlobalConfig>(dir, "global_config", (t, json) => t.ParseRawManual(json));
		liveness = Load<LivenessList>(dir, "active_box", (t, json) => t.ParseRawManual(json));
		tasks = Load<TaskList>(dir, "task", (t, json) => t.ParseRawManual(json));
		portraits = Load<PortraitDataList>(dir, "portrait", (t, json) => t.ParseRawManual(json));
		levels = Load<PlayerLevelDataList>(dir, "playerlevel", (t, json) => t.ParseRawManual(json));
		rankRewards = Load<RankReawrdList>(dir, "loot", (t, json) => t.ParseRawManual(json));
		globalConfig.InitMap();
		portraits.InitData();
		levels.InitData();
		rankRewards.InitData();
	}

	static T Load<T>(string dir, string name, Action<T, string> parse) where T : ScriptableObject
	{
		T table = ScriptableObject.CreateInstance<T>();
		string path = Path.Combine(dir, name + ".json");
		if (File.Exists(path))
		{
			parse(table, File.ReadAllText(path));
		}
		else
		{
			Console.Error.WriteLine("[tables] no " + path + ", empty table");
		}
		return table;
	}

	/// <summary>
	/// An int from global_config.json, or the fallback when the name is not defined.
	/// </summary>
	public static int ConfigInt(string name, int fallback)
	{
		return globalConfig.HasConfigDefine(name) ? (int)globalConfig.getConfig(name) : fallback;
	}
}
