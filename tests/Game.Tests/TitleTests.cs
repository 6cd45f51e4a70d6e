// Title scene jobs (J24, J25, J35, J80): the main screen and its navigation, the rewarded video's start, and
// the analytics wrapper, run through the real classes against the server stand-in.
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("server")]
public class TitleTests
{
	const string NoTitle = "the login flow (LoginTests.FastLoginToTitle) does not reach the Title yet";
	readonly ServerProcess _server;

	public TitleTests(ServerFixture fixture)
	{
		_server = fixture.Server;
	}

	// J24: name, level, red dot, rank prefetch and the ad button from a fresh cooldown.
	[Fact]
	public void TitleShowsProfileAndPrefetchesRank()
	{
		LoginTests.FastLoginToTitle(_server);
		UITitle title = Object.FindObjectOfType<UITitle>();
		Assert.True(Harness.Until(() => PlayerData.Instance.currentRankList.Count == 4), "rank positions");
		Assert.Equal(PlayerData.Instance.nickName, title.nameText.text);
		Assert.Equal("Lv.1", title.lvText.text);
		Assert.True(title.btnGetGold.enabled);
		Assert.False(Singleton<UIManager>.Instance.redDot.activeSelf);
	}

	// J25 J32: the store opens filled (one item per shop row and the "developing" one) and closes back to the main panel.
	[Fact]
	public void NavigationOpensStoreAndReturns()
	{
		LoginTests.FastLoginToTitle(_server);
		UITitle title = Object.FindObjectOfType<UITitle>();
		UIStore store = Object.FindObjectOfType<UIStore>();
		title.StoreOnClick();
		Assert.True(store.isActiveAndEnabled && !title.isActiveAndEnabled);
		Assert.Equal(Singleton<DataManager>.Instance.shopInfoDataList.dataList.Count + 1, store.itemList.Count);
		store.CloseOnClick();
		Assert.True(title.isActiveAndEnabled && !store.isActiveAndEnabled);
	}

	// J35: the launcher starts AdmobAds, so the result screen's rewarded video is loaded and reports finished.
	[Fact]
	public void RewardedVideoIsLoadedAfterLaunch()
	{
		Assert.True(Harness.BootToLogin(_server), "boot");
		int finished = 0;
		AdmobAds.Instance.ShowRewardBasedVideo(() => finished++);
		Assert.True(finished > 0);
	}

	// J80: LogEventOnce sends an event once per event name and uid.
	[Fact]
	public void LogEventOnceSendsOncePerUid()
	{
		Assert.True(Harness.BootToLogin(_server), "boot");
		Umeng.Analytics.Sent.Clear();
		foreach (int uid in new[] { 7, 7, 8 })
		{
			PlayerData.Instance.uid = uid;
			AnalyticsWrapper.Instance.LogEventOnce("Pay");
		}
		Assert.Equal(2, Umeng.Analytics.Sent.FindAll(e => e.Key == "Pay").Count);
		Assert.Equal("Pay_7", PlayerPrefs.GetString("Pay_7"));
	}
}
