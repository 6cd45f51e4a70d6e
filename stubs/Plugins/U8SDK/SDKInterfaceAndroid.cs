/*
 * Plug-in stand-in: the U8SDK Android bridge (SDKInterfaceAndroid), the class U8SDKInterface.Instance
 * always builds. There is no native SDK here, so it keeps SDKInterfaceDefault's offline behaviour:
 * the platform sign-in answers with a local guest account through LoginCustom and
 * U8SDKCallback.OnLoginSuc like every other login, and billing grants nothing (always unpaid).
 */
using UnityEngine;
using System;
using System.Collections;
using EvroLio.Utils;

public class SDKInterfaceAndroid : SDKInterfaceDefault
{
	/// <summary>
	/// Stand-in for the platform's login UI: a guest account ("#" name and random password as the
	/// fast login builds them), the same one again when the last saved login was a guest.
	/// </summary>
	public override void Login()
	{
		Hashtable last = FCJson.jsonDecode(PlayerPrefs.GetString("LastLoginInfo")) as Hashtable;
		string guest = last == null ? null : last["username"] as string;
		string password = last == null ? null : last["password"] as string;
		if (guest == null || !guest.StartsWith("#"))
		{
			guest = "#" + Guid.NewGuid();
			password = Utils.Md5Encryt(Guid.NewGuid().ToString());
		}

		Hashtable htLogin = new Hashtable();
		htLogin["username"] = guest;
		htLogin["password"] = password;
		htLogin["channel"] = channelID;
		htLogin["loginMethod"] = "Account_3rd_UI";
		htLogin["token"] = string.Empty;
		htLogin["isRegister"] = 0;
		LoginCustom(htLogin);
	}

	/// <summary>No billing service: the payment is not made and nothing is granted.</summary>
	public override void Pay(U8PayParams data)
	{
		Debug.Log("[SDKInterfaceAndroid] Pay: no billing service here, unpaid.");
	}
}

namespace U8SDK
{
	/// <summary>Marker: the namespace is only imported (AnalyticsWrapper.cs).</summary>
	internal static class U8SDKNamespaceMarker
	{
	}
}
