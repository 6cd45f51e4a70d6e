// Plug-in stand-in: Google Mobile Ads (GoogleMobileAds.Api): MobileAds, AdRequest and its Builder,
// and the event argument types (AdFailedToLoadEventArgs, CustomNativeEventArgs, Reward). No
// connection is made; the ads themselves are in RewardBasedVideoAd.cs and InterstitialAd.cs.
using System;

namespace GoogleMobileAds.Api
{
	public class MobileAds
	{
		public static void Initialize(string appId) { }
		public static void SetiOSAppPauseOnBackground(bool pause) { }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}
}
