// Engine stand-in: UnityEngine.Application (Unity's Android player: paths, platform, language,
// log callbacks; OpenURL and Quit are recorded by EngineRunner) and UnityEngine.Debug (console + log callbacks).
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback registered;
		public static event LogCallback logMessageReceived;

		/// <summary>
		/// Fixed to an Android player here, as are isMobilePlatform and isEditor, whatever the
		/// host. Unity reports the platform it actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string dataPath { get { return EngineRunner.DataPath; } }
		public static string streamingAssetsPath { get { return "jar:file://" + dataPath + "!/assets"; } }
		public static string persistentDataPath { get { return EngineRunner.PersistentDataPath; } }
		public static string temporaryCachePath { get { return System.IO.Path.GetTempPath(); } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string version { get; set; } = "1.0";
		public static string identifier { get; set; } = "com.standin.game";
		public static string productName { get; set; } = "Game";
		public static string unityVersion { get { return "2017.4.0f1"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static void OpenURL(string url) { EngineRunner.OpenedURLs.Add(url); }
		public static void Quit() { EngineRunner.QuitRequested = true; }

		public static void RegisterLogCallback(LogCallback handler) { registered = handler; }

		internal static bool HasLogHandlers { get { return registered != null || logMessageReceived != null; } }

		internal static void ResetHandlers() { registered = null; logMessageReceived = null; }

		// The thread that runs the frames (EngineRunner.Step): as in Unity, the registered callback hears only
		// its logs, and not the logs it makes itself.
		internal static int mainThreadId;
		[ThreadStatic] static bool inRegistered;

		internal static void RaiseLog(string message, string stackTrace, LogType type)
		{
			if (registered != null && !inRegistered && System.Threading.Thread.CurrentThread.ManagedThreadId == mainThreadId)
			{
				inRegistered = true;
				try { registered(message, stackTrace, type); }
				finally { inRegistered = false; }
			}
			// This stub raises logMessageReceived on any thread, and also for logs made inside its
			// own handlers. Unity raises it only on the main thread and uses
			// logMessageReceivedThreaded for other threads.
			if (logMessageReceived != null) logMessageReceived(message, stackTrace, type);
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here. In Unity it is true only in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
			Console.WriteLine(prefix + text);
			if (Application.HasLogHandlers) Application.RaiseLog(text, message is Exception ? ((Exception)message).StackTrace ?? "" : Environment.StackTrace, type);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void Assert(bool condition, object message = null) { if (!condition) Write(LogType.Assert, message ?? "Assertion failed"); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
	}
}
