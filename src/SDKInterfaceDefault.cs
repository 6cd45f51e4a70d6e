/*
 * Stands in for a real platform SDK when no online channel exists, so most calls are empty and
 * every capability query, plus Logout, ShowAccountCenter and SDKExit, returns false. Only
 * SetChannelInfo, Reset and LoginCustom do work: parsing channel JSON, clearing inherited login
 * state, and echoing custom login parameters back as success.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// SDK接口默认实现类 <br/>
/// 
/// 编辑器模拟、其它单机SDK之类的无需联网的渠道使用的SDK接口类
/// </summary>
public class SDKInterfaceDefault : U8SDKInterface
{
	public SDKInterfaceDefault() :
		base()
	{
	}
	
	public override void Init()
	{
	}
	
	public override void SetChannelInfo(string jsonStr)
	{
		_channelInfo.Parse(jsonStr);
	}
	
	public override void Reset()
	{
		// All three inherited login fields are cleared together so nothing from the previous
		// session survives the reset.
		this.loginState = U8SDKInterface.LoginState.loggedOut;
		this.serverID = 0;
		
		this.htLogin = null;
	}
	
	public override void Login()
	{
		
	}
	
	public override void SetAuthResult(string jsonStr)
	{
	}
	
	public override void RegisterCustom(Hashtable ht)
	{
		
	}
	
	public override void BindEmail(Hashtable ht)
	{
		
	}
	
	public override void BindFacebook(Hashtable ht)
	{
		
	}
	
	public override void LoginCustom(Hashtable ht)
	{
		// The hashtable is sent back unchanged as JSON, so the keys the game passed in become the
		// login result.
		string loginJson = EvroLio.Utils.FCJson.jsonEncode(ht);
		// Requires an active U8SDKCallback in the scene; FindObjectOfType returns null otherwise
		// and the next line would throw.
		U8SDKCallback callback = UnityEngine.Object.FindObjectOfType<U8SDKCallback>();
		callback.OnLoginSuc(loginJson);
	}
	
	public override string GetCreatePlayerExtraData()
	{
		return string.Empty;
	}
	
	public override void SwitchLogin()
	{
		
	}
	
	public override bool Logout()
	{
		return false;
	}
	
	public override bool ShowAccountCenter()
	{
		return false;
	}
	
	public override void SubmitGameData(int dataType)
	{
	
	}
	
	public override bool SDKExit()
	{
		return false;
	}
	
	public override  void Pay(U8PayParams data)
	{
		
	}
	
	public override  void Share(U8ShareParams shareParams)
	{
		
	}
	
	public override bool IsSupportExit()
	{
		return false;
	}
	
	public override bool IsSupportLogoutConfirm()
	{
		return false;
	}
	
	public override bool IsSupportAccountCenter()
	{
		return false;
	}
	
    public override void ShowFloatingWindow(bool show)
    {
		
	}

    public override bool IsSupportShowFloatingWindow()
    {
		return false;
	}

	public override bool IsSupportLogout()
	{
		return false;
	}

    public override bool IsSupportShare()
    {
        return false;
    }

    public override void SendInfoToAppsFlyer(string jsonData)
	{
		
	}
	
    public override void LogEvent(Hashtable ht)
    {
    }

    public override void OnGameStateChange(int oldState, int newState)
    {
    }

    public override void CommonMethod_string(string jsonStr)
    {
    }
}
