// Test support: a clean engine for each test, with its own data folder (a copy of the build's
// Resources and streaming assets whose op.json points at the test's server) and PlayerPrefs folder;
// frames run in real time so that replies from the server's threads arrive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Harness
{
	public static readonly string BinDir = Path.GetDirectoryName(typeof(Harness).Assembly.Location);

	/// <summary>Error and exception lines logged since the last reset.</summary>
	public static readonly List<string> Errors = new List<string>();

	/// <summary>A clean engine whose data folder's op.json names webRoot (null: the shipped op.json); the
	/// scenes, prefabs and clip events come from the host's own tables.</summary>
	public static void Reset(string webRoot = null)
	{
		StopSocket();
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(data, "persistent"));
		Copy(Path.Combine(BinDir, "Resources"), Path.Combine(data, "Resources"));
		Copy(Path.Combine(BinDir, "assets"), Path.Combine(data, "assets"));
		if (webRoot != null) File.WriteAllText(Path.Combine(data, "assets", "op.json"), "{\"Url\":\"" + webRoot + "\"}");
		EngineRunner.DataPath = data;
		EngineRunner.PersistentDataPath = Path.Combine(data, "persistent");
		EngineRunner.Reset();
		Program.Hook();
		ResetStatics();
		Errors.Clear();
		Application.logMessageReceived += (text, stack, type) =>
		{
			if (type == LogType.Error || type == LogType.Exception) lock (Errors) Errors.Add(text);
		};
	}

	/// <summary>Ends the socket's connection and threads; Close alone acts only while connected, so a reconnect in
	/// progress would keep its socket and threads. The threads are waited for, so that what they do on the way out
	/// (log, close the socket the field then holds) is done before the next test or the next connection.</summary>
	public static void StopSocket()
	{
		SocketManager s = SocketManager.Instance;
		FieldInfo[] fields = typeof(SocketManager).GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
		List<Thread> threads = fields.Select(f => f.GetValue(s)).OfType<Thread>().ToList();
		s.Close();
		foreach (FieldInfo f in fields)
			if (f.GetValue(s) is System.Net.Sockets.Socket socket) socket.Close();
		foreach (Thread t in threads)
		{
			t.Abort();
			t.Join(5000);
		}
	}

	/// <summary>The project's statics that outlive the engine's objects (plain singletons and the instances they cache,
	/// static events and settings, bundle paths taken from the data folder) go back to their state in a new process:
	/// cleared, then their static initializers run again.</summary>
	static void ResetStatics()
	{
		var types = new List<Type> { typeof(PlayerData), typeof(SocketManager), typeof(HttpManager), typeof(PhotonManager), typeof(GameMain),
			typeof(AnalyticsWrapper), typeof(AdmobAds), typeof(U8SDKInterface), typeof(Joystick), typeof(ServerManager),
			typeof(EvroLio.AssetBundleSystem.AssetBundles), typeof(EvroLio.AssetBundleSystem.IndexInfo),
			typeof(DebugManager).GetNestedType("FileHandler", BindingFlags.NonPublic) };
		foreach (Type t in typeof(PlayerData).Assembly.GetTypes())
			if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>)) types.Add(t.BaseType);
		foreach (Type t in types)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
		}
	}

	static void Copy(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
		foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
	}

	/// <summary>Runs frames of 1/30 s until the condition holds; false once the time has run out both on the clock and
	/// in frames. Frames run ahead of the clock, pausing a little between them, but keep to the clock while an http
	/// request is out, so that the code's own waits for a reply last as long as in the game.</summary>
	public static bool Until(Func<bool> condition, float seconds = 10f)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		for (int frames = 0; !condition(); frames++)
		{
			if (DateTime.Now > end && frames >= seconds * 30) return false;
			DateTime next = DateTime.Now.AddSeconds(1.0 / 30);
			EngineRunner.Step(1f / 30f);
			do Thread.Sleep(2); while (EngineRunner.RequestsOut > 0 && DateTime.Now < next);
		}
		return true;
	}

	/// <summary>Loads a scene as the game does and runs frames until it is the active one.</summary>
	public static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Until(() => SceneManager.GetActiveScene().name == scene);
	}

	/// <summary>Boots as the program does: PreBoot, GameLaunch (server settings from the web root, tables),
	/// then the Login scene.</summary>
	public static bool BootToLogin(ServerProcess server)
	{
		Reset(server.WebRoot);
		Load("PreBoot");
		return Until(() => SceneManager.GetActiveScene().name == "Login" && UnityEngine.Object.FindObjectOfType<UIWelcome>() != null);
	}
}
