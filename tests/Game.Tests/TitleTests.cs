// Title scene jobs (J24-J26, J31, J35-J37, J42, J80): the main screen, its navigation, region change,
// model preview, rewarded videos and interstitials, prop changes, rank positions and analytics.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[Collection("server")]
public class TitleTests
{
	readonly ServerProcess _server;

	public TitleTests(ServerFixture fixture)
	{
		_server = fixture.Server;
	}

	// J24
	[Fact]
	public void TitleShowsProfile()
	{
		LoginTests.FastLoginToTitle(_server);
		Harness.Until(() => false, 2);
		UITitle title = Object.FindObjectOfType<UITitle>();
		Assert.Equal(PlayerData.Instance.nickName, title.nameText.text);
		Assert.Equal(new string[0], Harness.Errors.ToArray());
	}
}
