// Login scene jobs (J06-J17): welcome screen, logins, the server handshake, role creation and entering
// the game, run through UIWelcome and its panels against the server stand-in.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[Collection("server")]
public class LoginTests
{
	readonly ServerProcess _server;

	public LoginTests(ServerFixture fixture)
	{
		_server = fixture.Server;
	}

	/// <summary>Forgets the process-wide singletons a restarted game would not have (player data, SDK login
	/// state), then boots to the Login scene.</summary>
	public static void Boot(ServerProcess server)
	{
		foreach (Type t in new[] { typeof(PlayerData), typeof(U8SDKInterface) })
			t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Assert.True(Harness.BootToLogin(server), "boot to Login");
	}

	/// <summary>Runs frames until the Title scene is active with the role in PlayerData, creating the role with
	/// the proposed random nickname when the select-role panel opens.</summary>
	public static void UntilTitle()
	{
		bool created = false;
		Assert.True(Harness.Until(() =>
		{
			UISelectRole select = Object.FindObjectOfType<UISelectRole>();
			if (!created && select != null && select.isActiveAndEnabled && select.playerName.text != "")
			{
				select.PlayOnClick();
				created = true;
			}
			return SceneManager.GetActiveScene().name == "Title" && PlayerData.Instance.role_mine != null;
		}, 20), "Title; errors: " + string.Join(" | ", Harness.Errors));
	}

	/// <summary>Boot, fast (guest) login, create the role, enter the game: ends with the Title scene active and
	/// PlayerData filled.</summary>
	public static void FastLoginToTitle(ServerProcess server)
	{
		Boot(server);
		Console.WriteLine("DBG ip=" + SocketManager.Instance.CurrIP + " port=" + SocketManager.Instance.CurrPort);
		Object.FindObjectOfType<UIWelcome>().OnClickFastLogin();
		UntilTitle();
	}

	// J10 J14 J15 J16: a new guest account is made, its role created and the game entered.
	[Fact]
	public void FastLoginCreatesRoleAndEntersTitle()
	{
		FastLoginToTitle(_server);
		Assert.StartsWith("#", PlayerData.Instance.userAccount);
		Assert.True(PlayerData.Instance.uid > 0);
		Assert.False(string.IsNullOrEmpty(PlayerData.Instance.nickName));
		Assert.Contains("normal_man", PlayerData.Instance.itemDict.Keys);
	}
}
