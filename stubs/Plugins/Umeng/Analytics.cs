// Plug-in stand-in: Umeng analytics (Umeng.Analytics and Umeng.GA, the game-analytics calls).
// Nothing is sent anywhere: Event keeps each event in Sent (as the service would record it); the rest are no-ops.
using System.Collections.Generic;

namespace Umeng
{
	public class Analytics
	{
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { }
		public static void SetLogEnabled(bool value) { }
		public static string GetDeviceInfo() { return "{}"; }
		public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Sent = new List<KeyValuePair<string, Dictionary<string, string>>>();
		public static void Event(string eventId) { Event(eventId, null); }
		public static void Event(string eventId, Dictionary<string, string> attributes) { Sent.Add(new KeyValuePair<string, Dictionary<string, string>>(eventId, attributes)); }
		public static void PageBegin(string pageName) { }
		public static void PageEnd(string pageName) { }
		public static void onPause() { }
		public static void onResume() { }
		public static void onKillProcess() { }
	}

	public class GA : Analytics
	{
		// The callers name no value of PaySource; it is only a parameter type.
		public enum PaySource
		{
		}

		public enum BonusSource
		{
			Source1 = 1, Source2, Source3, Source4, Source5, Source6, Source7, Source8, Source9, Source10, Source11
		}

		public static void Pay(double cash, PaySource source, double coin) { }
		public static void Pay(double cash, PaySource source, string item, int amount, double price) { }
		public static void Buy(string item, int amount, double price) { }
		public static void Use(string item, int amount, double price) { }
		public static void Bonus(double coin, BonusSource source) { }
		public static void Bonus(string item, int amount, double price, BonusSource source) { }
		public static void SetUserLevel(int level) { }
		public static void StartLevel(string level) { }
		public static void FinishLevel(string level) { }
		public static void FailLevel(string level) { }
		public static void ProfileSignIn(string userId, string provider) { }
		public static void ProfileSignOff() { }
	}
}
