/*
 * Receiver of the channel SDK's results (U8SDK plug-in layout): one persistent object that the
 * native side, or SDKInterfaceDefault.LoginCustom, calls back. A login result is stored in
 * U8SDKInterface and passed to its OnLoginSuc handler; when no screen has set a handler yet, the
 * JSON is kept in SavedLoginJson for UIWelcome to replay. A logout raises U8SDKInterface.OnLogout.
 */
using UnityEngine;
using System.Collections;
using EvroLio.Utils;

public class U8SDKCallback : MonoBehaviour
{
	const string k_callback_object = "U8SDKCallback";

	/// <summary>
	/// Creates the callback object once; it survives scene loads.
	/// </summary>
	public static void InitCallback()
	{
		if (FindObjectOfType<U8SDKCallback>() != null)
		{
			return;
		}
		GameObject callbackObject = new GameObject(k_callback_object);
		callbackObject.AddComponent<U8SDKCallback>();
		DontDestroyOnLoad(callbackObject);
	}

	/// <summary>
	/// jsonData is the login table as JSON (username, password, channel, loginMethod, token...).
	/// </summary>
	public void OnLoginSuc(string jsonData)
	{
		U8SDKInterface sdk = U8SDKInterface.Instance;
		sdk.loginSucJsonStr = jsonData;
		sdk.htLogin = FCJson.jsonDecode(jsonData) as Hashtable;
		sdk.loginState = U8SDKInterface.LoginState.sdkLoggedIn;
		if (sdk.OnLoginSuc != null)
		{
			sdk.OnLoginSuc(sdk.htLogin);
		}
		else
		{
			sdk.SavedLoginJson = jsonData;
		}
	}

	public void OnLogout()
	{
		if (U8SDKInterface.Instance.OnLogout != null)
		{
			U8SDKInterface.Instance.OnLogout();
		}
	}
}
