// Plug-in stand-in: Google Mobile Ads' RewardBasedVideoAd (the shared rewarded video). LoadAd
// loads at once and raises OnAdLoaded. Show plays a loaded video at once: OnAdOpening,
// OnAdStarted, OnAdRewarded (Type "reward", Amount 1), OnAdClosed, after which it must be loaded again.
using System;

namespace GoogleMobileAds.Api
{
	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance = new RewardBasedVideoAd();
		// An engine reset drops the handlers and the loaded video, as a new process has none.
		static RewardBasedVideoAd() { UnityEngine.EngineRunner.Resetting += () => instance = new RewardBasedVideoAd(); }

		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		RewardBasedVideoAd() { }

		public static RewardBasedVideoAd Instance { get { return instance; } }

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
			if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
