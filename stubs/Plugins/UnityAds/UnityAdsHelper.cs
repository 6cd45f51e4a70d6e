// Plug-in stand-in: the Unity Ads helper (UnityAdsHelper.ShowAd), written over the engine
// stand-in's UnityEngine.Advertisements: shows a rewarded ad when one is ready and calls
// handleFinished if the ad reports ShowResult.Finished (the stand-in's Advertisement always does, at once).
using System;
using UnityEngine.Advertisements;

public static class UnityAdsHelper
{
	public static void ShowAd(string zoneId, Action handleFinished)
	{
		if (!Advertisement.IsReady(zoneId)) return;
		ShowOptions options = new ShowOptions();
		options.resultCallback = result =>
		{
			if (result == ShowResult.Finished && handleFinished != null) handleFinished();
		};
		Advertisement.Show(zoneId, options);
	}
}
