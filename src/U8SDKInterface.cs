/*
 * Gives the game one shared object for a platform login, payment and sharing kit, with the
 * platform work left to a subclass through the abstract methods. Instance creates that subclass
 * lazily and resets it. After login, htLogin holds the result that the Username, Password and
 * token properties read, and loginState records and logs each step of login progress. Channel
 * settings arrive as JSON that ChannelInfo.Parse decodes into string lists. The many Support
 * properties only forward to that struct, so they depend on Parse having filled it first.
 */
using System.Collections;
using EvroLio.Utils;

// Token: 0x02001323 RID: 4899
public abstract class U8SDKInterface
{
	// Token: 0x060074F0 RID: 29936 RVA: 0x00251378 File Offset: 0x0024F578
	protected U8SDKInterface()
	{
	}

	// Token: 0x1700163B RID: 5691
	// (get) Token: 0x06007511 RID: 29969 RVA: 0x0025200E File Offset: 0x0025020E
	public string Username
	{
		// Token: 0x06007512 RID: 29970 RVA: 0x00252033 File Offset: 0x00250233
		get
		{
			// Before any login htLogin is null and this returns null. A Hashtable indexer gives
			// null for a missing key, and the as cast gives null for a non-string value, so a
			// table holding username 42 also yields null instead of throwing.
			return (this.htLogin == null) ? null : (this.htLogin["username"] as string);
		}
	}

	// Token: 0x1700163C RID: 5692
	// (get) Token: 0x06007513 RID: 29971 RVA: 0x00252053 File Offset: 0x00250253
	public string Password
	{
		// Token: 0x06007514 RID: 29972 RVA: 0x00252078 File Offset: 0x00250278
		get
		{
			// Same rules as Username: null when there is no login table, when the password key is
			// missing or when its value is not a string.
			return (this.htLogin == null) ? null : (this.htLogin["password"] as string);
		}
	}

	// Token: 0x1700163D RID: 5693
	// (get) Token: 0x06007515 RID: 29973 RVA: 0x00252098 File Offset: 0x00250298
	public string token
	{
		// Token: 0x06007516 RID: 29974 RVA: 0x002520B9 File Offset: 0x002502B9
		get
		{
			// The key read is exactly "token", and string keys in a default Hashtable compare
			// case-sensitively, so a table keyed "Token" gives null here.
			return (this.htLogin == null) ? null : (this.htLogin["token"] as string);
		}
	}

	// Token: 0x1700163E RID: 5694
	// (get) Token: 0x0600751F RID: 29983 RVA: 0x00252135 File Offset: 0x00250335
	// (set) Token: 0x06007520 RID: 29984 RVA: 0x00252168 File Offset: 0x00250368
	public U8SDKInterface.LoginState loginState
	{
		get
		{
			return this._loginState;
		}
		set
		{
			// Logs before storing, so the message shows both states, for example "LoginState
			// loggedOut ==> loggingIn". Every assignment logs, even one that repeats the current
			// state, and no transition is refused.
			UnityEngine.Debug.Log(string.Format("LoginState {0} ==> {1}", this._loginState.ToString(), value.ToString()));
			this._loginState = value;
		}
	}

	// Token: 0x1700163F RID: 5695
	// (get) Token: 0x06007521 RID: 29985 RVA: 0x0025218F File Offset: 0x0025038F
	public string channelID
	{
		// Token: 0x06007522 RID: 29986 RVA: 0x0025219C File Offset: 0x0025039C
		get
		{
			// channelID is stored as an int and turned into a string on each call; before Parse
			// the struct holds its default 0, so this returns "0" rather than null.
			return this._channelInfo.channelID.ToString();
		}
	}

	// Token: 0x17001640 RID: 5696
	// (get) Token: 0x06007523 RID: 29987 RVA: 0x002521BC File Offset: 0x002503BC
	public string channelName
	{
		// Token: 0x06007524 RID: 29988 RVA: 0x002521C9 File Offset: 0x002503C9
		get
		{
			// Null before Parse, or when ChannelName was missing or not a string in the JSON.
			return this._channelInfo.channelName;
		}
	}

	// Token: 0x06007525 RID: 29989 RVA: 0x002521D6 File Offset: 0x002503D6
	public object GetChannelValueByKey(string key)
	{
		// Returns the raw decoded JSON value for any key, so its runtime type is whatever the
		// decoder produced and callers must cast it. A missing key gives null; before Parse the
		// table is null and this throws NullReferenceException.
		return this._channelInfo.GetValue(key);
	}

	// Token: 0x17001641 RID: 5697
	// (get) Token: 0x06007526 RID: 29990 RVA: 0x002521E3 File Offset: 0x002503E3
	public bool SupportLogin_Fast
	{
		// Token: 0x06007527 RID: 29991 RVA: 0x002521F0 File Offset: 0x002503F0
		get
		{
			// Like the payment, share, ad and Other checks, the login checks return false when the
			// channel JSON has no LoginMethods list.
			return this._channelInfo.SupportLogin_Fast;
		}
	}

	// Token: 0x17001642 RID: 5698
	// (get) Token: 0x06007528 RID: 29992 RVA: 0x002521FD File Offset: 0x002503FD
	public bool SupportLogin_Account_EvroLio_UI
	{
		// Token: 0x06007529 RID: 29993 RVA: 0x0025220A File Offset: 0x0025040A
		get
		{
			return this._channelInfo.SupportLogin_Account_EvroLio_UI;
		}
	}

	// Token: 0x17001643 RID: 5699
	// (get) Token: 0x0600752A RID: 29994 RVA: 0x00252217 File Offset: 0x00250417
	public bool SupportLogin_Account_3rd_UI
	{
		// Token: 0x0600752B RID: 29995 RVA: 0x00252224 File Offset: 0x00250424
		get
		{
			return this._channelInfo.SupportLogin_Account_3rd_UI;
		}
	}

	// Token: 0x17001644 RID: 5700
	// (get) Token: 0x0600752C RID: 29996 RVA: 0x00252231 File Offset: 0x00250431
	public bool SupportLogin_Facebook
	{
		// Token: 0x0600752D RID: 29997 RVA: 0x0025223E File Offset: 0x0025043E
		get
		{
			return this._channelInfo.SupportLogin_Facebook;
		}
	}

	// Token: 0x17001645 RID: 5701
	// (get) Token: 0x0600752E RID: 29998 RVA: 0x0025224B File Offset: 0x0025044B
	public bool SupportLogin_QQ
	{
		// Token: 0x0600752F RID: 29999 RVA: 0x00252258 File Offset: 0x00250458
		get
		{
			return this._channelInfo.SupportLogin_QQ;
		}
	}

	// Token: 0x17001646 RID: 5702
	// (get) Token: 0x06007530 RID: 30000 RVA: 0x00252265 File Offset: 0x00250465
	public bool SupportLogin_WeChat
	{
		// Token: 0x06007531 RID: 30001 RVA: 0x00252272 File Offset: 0x00250472
		get
		{
			return this._channelInfo.SupportLogin_WeChat;
		}
	}

	// Token: 0x17001647 RID: 5703
	// (get) Token: 0x06007532 RID: 30002 RVA: 0x0025227F File Offset: 0x0025047F
	public bool SupportLogin_Google
	{
		// Token: 0x06007533 RID: 30003 RVA: 0x0025228C File Offset: 0x0025048C
		get
		{
			return this._channelInfo.SupportLogin_Google;
		}
	}

	// Token: 0x17001648 RID: 5704
	// (get) Token: 0x06007534 RID: 30004 RVA: 0x00252299 File Offset: 0x00250499
	public bool SupportPay_GooglePlay
	{
		// Token: 0x06007535 RID: 30005 RVA: 0x002522A6 File Offset: 0x002504A6
		get
		{
			// True only when PaymentMethods holds the exact string "Google", a literal inside
			// ChannelInfo that is not taken from LoginMethod.Google.
			return this._channelInfo.SupportPay_GooglePlay;
		}
	}

	// Token: 0x17001649 RID: 5705
	// (get) Token: 0x06007536 RID: 30006 RVA: 0x002522B3 File Offset: 0x002504B3
	public bool SupportPay_ChannelSpecific
	{
		// Token: 0x06007537 RID: 30007 RVA: 0x002522C0 File Offset: 0x002504C0
		get
		{
			// Matches the entry "3rdParty" in PaymentMethods; false when that list is absent.
			return this._channelInfo.SupportPay_ChannelSpecific;
		}
	}

	// Token: 0x1700164A RID: 5706
	// (get) Token: 0x06007538 RID: 30008 RVA: 0x002522CD File Offset: 0x002504CD
	public bool SupportPay_YingyongbaoPlay
	{
		// Token: 0x06007539 RID: 30009 RVA: 0x002522DA File Offset: 0x002504DA
		get
		{
			// The entry checked is "YingyongbaoPay", which is spelled differently from this
			// property's name, so the JSON must use the entry's spelling.
			return this._channelInfo.SupportPay_YingyongbaoPlay;
		}
	}

	// Token: 0x1700164B RID: 5707
	// (get) Token: 0x0600753A RID: 30010 RVA: 0x002522E7 File Offset: 0x002504E7
	public bool SupportAppsFlyer
	{
		// Token: 0x0600753B RID: 30011 RVA: 0x002522F4 File Offset: 0x002504F4
		get
		{
			// Looked up in AdMethods for "AppsFlyer", not in the Other list.
			return this._channelInfo.SupportAppsFlyer;
		}
	}

	// Token: 0x1700164C RID: 5708
	// (get) Token: 0x0600753C RID: 30012 RVA: 0x00252301 File Offset: 0x00250501
	public bool SupportIAPBuyInSDK
	{
		// Token: 0x0600753D RID: 30013 RVA: 0x0025230E File Offset: 0x0025050E
		get
		{
			// True only for the exact entry "StoreIap-HideTabButton-ShowSingleButton" in Other; a
			// partial or differently cased string does not match.
			return this._channelInfo.SupportIAPBuyInSDK;
		}
	}

	// Token: 0x1700164D RID: 5709
	// (get) Token: 0x0600753E RID: 30014 RVA: 0x0025231B File Offset: 0x0025051B
	public bool SupportSDKAutoLogin
	{
		// Token: 0x0600753F RID: 30015 RVA: 0x00252328 File Offset: 0x00250528
		get
		{
			// Looks for "SDKAutoLogin" in the Other list; false when Other is absent.
			return this._channelInfo.SupportSDKAutoLogin;
		}
	}

	// Token: 0x06007540 RID: 30016 RVA: 0x00252335 File Offset: 0x00250535
	public bool SupportFeature(string feature)
	{
		// Checks the Other list for any name, so features without a property of their own can be
		// tested by string. ArrayList.Contains uses Equals, so the match is exact and
		// case-sensitive, and a missing list gives false.
		return this._channelInfo.SupportFeature(feature);
	}

	// Token: 0x06007541 RID: 30017 RVA: 0x00252343 File Offset: 0x00250543
	public bool SupportShare(string platform)
	{
		// Same exact-match rule against ShareMethods: SupportShare("Facebook") is true only if
		// that exact string is listed.
		return this._channelInfo.SupportShare(platform);
	}

	// Token: 0x1700164E RID: 5710
	// (get) Token: 0x06007542 RID: 30018 RVA: 0x00252351 File Offset: 0x00250551
	public string Language
	{
		// Token: 0x06007543 RID: 30019 RVA: 0x0025235E File Offset: 0x0025055E
		get
		{
			// Passed through from the channel JSON as is; null when absent, and no default
			// language is supplied here.
			return this._channelInfo.Language;
		}
	}

	// Token: 0x1700164F RID: 5711
	// (get) Token: 0x06007544 RID: 30020 RVA: 0x0025236B File Offset: 0x0025056B
	public string ContactInfo
	{
		// Token: 0x06007545 RID: 30021 RVA: 0x00252378 File Offset: 0x00250578
		get
		{
			// Null when the channel JSON has no ContactInfo string.
			return this._channelInfo.ContactInfo;
		}
	}

	// Token: 0x17001650 RID: 5712
	// (get) Token: 0x06007546 RID: 30022 RVA: 0x00252385 File Offset: 0x00250585
	public string CurrencyDot
	{
		// Token: 0x06007547 RID: 30023 RVA: 0x00252392 File Offset: 0x00250592
		get
		{
			// Null when the channel JSON has no CurrencyDot string.
			return this._channelInfo.CurrencyDot;
		}
	}

	// Token: 0x17001651 RID: 5713
	// (get) Token: 0x06007556 RID: 30038 RVA: 0x002524B8 File Offset: 0x002506B8
	// (set) Token: 0x06007557 RID: 30039 RVA: 0x0025267B File Offset: 0x0025087B
	public string SavedLoginJson { get; set; }

	// Token: 0x17001652 RID: 5714
	// (get) Token: 0x06007561 RID: 30049 RVA: 0x0025267B File Offset: 0x0025087B
	public static U8SDKInterface Instance
	{
		// Token: 0x06007562 RID: 30050 RVA: 0x002525C0 File Offset: 0x002507C0
		get
		{
			// The first access builds an SDKInterfaceAndroid whatever the platform and calls Reset
			// on it before handing it out; every later access returns that same object. Init and
			// SetChannelInfo are not called here.
			if (U8SDKInterface._instance == null)
			{
				U8SDKInterface._instance = new SDKInterfaceAndroid();
				U8SDKInterface._instance.Reset();
			}
			return U8SDKInterface._instance;
		}
	}

	// Token: 0x06007563 RID: 30051
	public abstract void Init();

	// Token: 0x06007564 RID: 30052
	public abstract void SetChannelInfo(string jsonStr);

	// Token: 0x06007565 RID: 30053
	public abstract void Reset();

	// Token: 0x06007566 RID: 30054
	public abstract void Login();

	// Token: 0x06007567 RID: 30055
	public abstract void SetAuthResult(string jsonStr);

	// Token: 0x06007568 RID: 30056
	public abstract void RegisterCustom(Hashtable ht);

	// Token: 0x06007569 RID: 30057
	public abstract void BindEmail(Hashtable ht);

	// Token: 0x0600756A RID: 30058
	public abstract void BindFacebook(Hashtable ht);

	// Token: 0x0600756B RID: 30059
	public abstract void LoginCustom(Hashtable ht);

	// Token: 0x0600756C RID: 30060
	public abstract void SwitchLogin();

	// Token: 0x0600756D RID: 30061
	public abstract string GetCreatePlayerExtraData();

	// Token: 0x0600756E RID: 30062
	public abstract bool Logout();

	// Token: 0x0600756F RID: 30063
	public abstract bool ShowAccountCenter();

	// Token: 0x06007570 RID: 30064
	public abstract void ShowFloatingWindow(bool show);

	// Token: 0x06007571 RID: 30065
	public abstract void SubmitGameData(int dataType);

	// Token: 0x06007572 RID: 30066
	public abstract bool SDKExit();

	// Token: 0x06007573 RID: 30067
	public abstract void Pay(U8PayParams data);

	// Token: 0x06007574 RID: 30068
	public abstract void Share(U8ShareParams shareParams);

	// Token: 0x06007575 RID: 30069
	public abstract bool IsSupportExit();

	// Token: 0x06007576 RID: 30070
	public abstract bool IsSupportAccountCenter();

	// Token: 0x06007577 RID: 30071
	public abstract bool IsSupportShowFloatingWindow();

	// Token: 0x06007578 RID: 30072
	public abstract bool IsSupportLogout();

	// Token: 0x06007579 RID: 30073
	public abstract bool IsSupportLogoutConfirm();

	// Token: 0x0600757A RID: 30074
	public abstract bool IsSupportShare();

	// Token: 0x0600757B RID: 30075
	public abstract void SendInfoToAppsFlyer(string jsonData);

	// Token: 0x0600757C RID: 30076
	public abstract void OnGameStateChange(int oldState, int newState);

	// Token: 0x0600757D RID: 30077
	public abstract void LogEvent(Hashtable ht);

	// Token: 0x0600757E RID: 30078
	public abstract void CommonMethod_string(string jsonStr);

	// Token: 0x040048BB RID: 18619
	private static U8SDKInterface _instance;

	// Token: 0x040048BC RID: 18620
	protected const float k_logging_in_timeout = 2f;

	// Token: 0x040048BD RID: 18621
	public U8SDKInterface.LoginSucHandler OnLoginSuc;

	// Token: 0x040048BE RID: 18622
	public U8SDKInterface.LogoutHandler OnLogout;

	// Token: 0x040048BF RID: 18623
	public Hashtable htLogin;

	// Token: 0x040048C0 RID: 18624
	public bool IsFacebookBind;

	// Token: 0x040048C1 RID: 18625
	public bool IsEmailBind;

	// Token: 0x040048C2 RID: 18626
	private U8SDKInterface.LoginState _loginState;

	// Token: 0x040048C3 RID: 18627
	protected U8SDKInterface.ChannelInfo _channelInfo;

	// Token: 0x040048C4 RID: 18628
	public short serverID;

	// Token: 0x040048C5 RID: 18629
	public string loginSucJsonStr;

	// Token: 0x02001324 RID: 4900
	public enum LoginMethod
	{
		// Token: 0x040048C8 RID: 18632
		None = -1,
		// Token: 0x040048C9 RID: 18633
		Fast,
		// Token: 0x040048CA RID: 18634
		Account_EvroLio_UI,
		// Token: 0x040048CB RID: 18635
		Account_3rd_UI,
		// Token: 0x040048CC RID: 18636
		Facebook,
		// Token: 0x040048CD RID: 18637
		QQ,
		// Token: 0x040048CE RID: 18638
		WeChat,
		// Token: 0x040048CF RID: 18639
		Google
	}

	// Token: 0x02001325 RID: 4901
	public enum LoginState
	{
		// Token: 0x040048D1 RID: 18641
		loggedOut,
		// Token: 0x040048D2 RID: 18642
		loggingIn,
		// Token: 0x040048D3 RID: 18643
		sdkLoggedIn,
		// Token: 0x040048D4 RID: 18644
		loggedIn,
		// Token: 0x040048D5 RID: 18645
		loggingOut
	}

	// Token: 0x02001326 RID: 4902
	protected struct ChannelInfo
	{
		// Token: 0x06007580 RID: 30080 RVA: 0x00252778 File Offset: 0x00250978
		public void Parse(string jsonStr)
		{
			// ChannelInfo is a struct held in the _channelInfo field, so Parse must run on that
			// field itself; calling it on a copy such as a local variable fills the copy and
			// leaves the field unchanged. If the JSON does not decode to a Hashtable, the as cast
			// leaves _ht null and the next line throws.
			this._ht = (FCJson.jsonDecode(jsonStr) as Hashtable);
			// The cast unboxes, so it succeeds only if the decoder stored ChannelID as a boxed
			// int. A boxed long or double throws InvalidCastException and a missing key throws
			// NullReferenceException, either way stopping Parse with later fields unset.
			this.channelID = (int)this._ht["ChannelID"];
			this.channelName = (this._ht["ChannelName"] as string);
			// Parsing also writes a static value outside this struct: ServerManager.s_build_tag
			// takes BuildTag and becomes null when that key is missing, replacing its earlier
			// value.
			ServerManager.s_build_tag = (this._ht["BuildTag"] as string);
			// Each list is stored as decoded and stays null when its key is missing or is not an
			// array. The Support checks compare entries with strings, so entries must be decoded
			// as strings to match.
			this._loginMethods = (this._ht["LoginMethods"] as ArrayList);
			this._paymentMethods = (this._ht["PaymentMethods"] as ArrayList);
			this._shareMethods = (this._ht["ShareMethods"] as ArrayList);
			this._AdMethods = (this._ht["AdMethods"] as ArrayList);
			this._other = (this._ht["Other"] as ArrayList);
			// These settings are copied as strings; a missing key or a non-string value leaves the
			// field null.
			this._language = (this._ht["Language"] as string);
			this._contactInfo = (this._ht["ContactInfo"] as string);
			this._currencyDot = (this._ht["CurrencyDot"] as string);
			this._appleCommentURL = (this._ht["AppleCommentURL"] as string);
			this._googleCommentURL = (this._ht["GoogleCommentURL"] as string);
			this._facebookCommentURL = (this._ht["FacebookCommentURL"] as string);
		}

		// Token: 0x06007581 RID: 30081 RVA: 0x002526FE File Offset: 0x002508FE
		public object GetValue(string key)
		{
			// Reads the stored table directly, so values not copied into fields above are still
			// reachable by key.
			return this._ht[key];
		}

		// Token: 0x17001652 RID: 5714
		// (get) Token: 0x0600758E RID: 30094 RVA: 0x0025271A File Offset: 0x0025091A
		public string ContactInfo
		{
			// Token: 0x0600758F RID: 30095 RVA: 0x00252778 File Offset: 0x00250978
			get
			{
				return this._contactInfo;
			}
		}

		// Token: 0x17001653 RID: 5715
		// (get) Token: 0x06007590 RID: 30096 RVA: 0x0025271A File Offset: 0x0025091A
		public string Language
		{
			// Token: 0x06007591 RID: 30097 RVA: 0x00252725 File Offset: 0x00250925
			get
			{
				return this._language;
			}
		}

		// Token: 0x17001654 RID: 5716
		// (get) Token: 0x06007592 RID: 30098 RVA: 0x00252741 File Offset: 0x00250941
		public string CurrencyDot
		{
			// Token: 0x06007593 RID: 30099 RVA: 0x00252778 File Offset: 0x00250978
			get
			{
				return this._currencyDot;
			}
		}

		// Token: 0x17001655 RID: 5717
		// (get) Token: 0x0600759A RID: 30106 RVA: 0x002527E0 File Offset: 0x002509E0
		public bool SupportLogin_Fast
		{
			// Token: 0x0600759B RID: 30107 RVA: 0x002527F2 File Offset: 0x002509F2
			get
			{
				// The string sought is the enum member's name from ToString, here "Fast", so the
				// JSON must list login methods by these exact names. Renaming a LoginMethod member
				// changes which entry matches, and None has no check.
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.Fast.ToString());
			}
		}

		// Token: 0x17001656 RID: 5718
		// (get) Token: 0x0600759C RID: 30108 RVA: 0x00252806 File Offset: 0x00250A06
		public bool SupportLogin_Account_EvroLio_UI
		{
			// Token: 0x0600759D RID: 30109 RVA: 0x00252818 File Offset: 0x00250A18
			get
			{
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.Account_EvroLio_UI.ToString());
			}
		}

		// Token: 0x17001657 RID: 5719
		// (get) Token: 0x0600759E RID: 30110 RVA: 0x00252830 File Offset: 0x00250A30
		public bool SupportLogin_Account_3rd_UI
		{
			// Token: 0x0600759F RID: 30111 RVA: 0x00252842 File Offset: 0x00250A42
			get
			{
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.Account_3rd_UI.ToString());
			}
		}

		// Token: 0x17001658 RID: 5720
		// (get) Token: 0x060075A0 RID: 30112 RVA: 0x0025285A File Offset: 0x00250A5A
		public bool SupportLogin_Facebook
		{
			// Token: 0x060075A1 RID: 30113 RVA: 0x0025286C File Offset: 0x00250A6C
			get
			{
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.Facebook.ToString());
			}
		}

		// Token: 0x17001659 RID: 5721
		// (get) Token: 0x060075A2 RID: 30114 RVA: 0x00252880 File Offset: 0x00250A80
		public bool SupportLogin_QQ
		{
			// Token: 0x060075A3 RID: 30115 RVA: 0x00252892 File Offset: 0x00250A92
			get
			{
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.QQ.ToString());
			}
		}

		// Token: 0x1700165A RID: 5722
		// (get) Token: 0x060075A4 RID: 30116 RVA: 0x002528A6 File Offset: 0x00250AA6
		public bool SupportLogin_WeChat
		{
			// Token: 0x060075A5 RID: 30117 RVA: 0x002528B8 File Offset: 0x00250AB8
			get
			{
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.WeChat.ToString());
			}
		}

		// Token: 0x1700165B RID: 5723
		// (get) Token: 0x060075A6 RID: 30118 RVA: 0x002528CC File Offset: 0x00250ACC
		public bool SupportLogin_Google
		{
			// Token: 0x060075A7 RID: 30119 RVA: 0x002528DE File Offset: 0x00250ADE
			get
			{
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.Google.ToString());
			}
		}

		// Token: 0x1700165C RID: 5724
		// (get) Token: 0x060075A8 RID: 30120 RVA: 0x002528F6 File Offset: 0x00250AF6
		public bool SupportPay_GooglePlay
		{
			// Token: 0x060075A9 RID: 30121 RVA: 0x00252908 File Offset: 0x00250B08
			get
			{
				// Payment uses literal entries, not enum names; "Google" here is independent of
				// LoginMethod.Google even though the text is the same.
				return this._paymentMethods != null && this._paymentMethods.Contains("Google");
			}
		}

		// Token: 0x1700165D RID: 5725
		// (get) Token: 0x060075AA RID: 30122 RVA: 0x00252925 File Offset: 0x00250B25
		public bool SupportPay_ChannelSpecific
		{
			// Token: 0x060075AB RID: 30123 RVA: 0x00252937 File Offset: 0x00250B37
			get
			{
				return this._paymentMethods != null && this._paymentMethods.Contains("3rdParty");
			}
		}

		// Token: 0x1700165E RID: 5726
		// (get) Token: 0x060075AC RID: 30124 RVA: 0x00252954 File Offset: 0x00250B54
		public bool Support_CreatePlayerExtraData
		{
			// Token: 0x060075AD RID: 30125 RVA: 0x00252966 File Offset: 0x00250B66
			get
			{
				// Tested against the Other list for the entry "CreatePlayerExtraData"; a missing
				// list gives false.
				return this._other != null && this._other.Contains("CreatePlayerExtraData");
			}
		}

		// Token: 0x1700165F RID: 5727
		// (get) Token: 0x060075AE RID: 30126 RVA: 0x00252983 File Offset: 0x00250B83
		public bool SupportPay_YingyongbaoPlay
		{
			// Token: 0x060075AF RID: 30127 RVA: 0x00252995 File Offset: 0x00250B95
			get
			{
				return this._paymentMethods != null && this._paymentMethods.Contains("YingyongbaoPay");
			}
		}

		// Token: 0x060075B0 RID: 30128 RVA: 0x002529B2 File Offset: 0x00250BB2
		public bool SupportFeature(string feature)
		{
			// Other holds both the entries with their own properties and free-form feature names,
			// all found by exact string match.
			return this._other != null && this._other.Contains(feature);
		}

		// Token: 0x060075B1 RID: 30129 RVA: 0x002529CE File Offset: 0x00250BCE
		public bool SupportShare(string platform)
		{
			return this._shareMethods != null && this._shareMethods.Contains(platform);
		}

		// Token: 0x17001660 RID: 5728
		// (get) Token: 0x060075B2 RID: 30130 RVA: 0x002529EB File Offset: 0x00250BEB
		public bool SupportAppsFlyer
		{
			// Token: 0x060075B3 RID: 30131 RVA: 0x002529FD File Offset: 0x00250BFD
			get
			{
				return this._AdMethods != null && this._AdMethods.Contains("AppsFlyer");
			}
		}

		// Token: 0x17001661 RID: 5729
		// (get) Token: 0x060075B4 RID: 30132 RVA: 0x00252A1A File Offset: 0x00250C1A
		public bool SupportIAPBuyInSDK
		{
			// Token: 0x060075B5 RID: 30133 RVA: 0x00252A2C File Offset: 0x00250C2C
			get
			{
				return this._other != null && this._other.Contains("StoreIap-HideTabButton-ShowSingleButton");
			}
		}

		// Token: 0x17001662 RID: 5730
		// (get) Token: 0x060075B6 RID: 30134 RVA: 0x00252A49 File Offset: 0x00250C49
		public bool SupportSDKAutoLogin
		{
			// Token: 0x060075B7 RID: 30135 RVA: 0x00252A5B File Offset: 0x00250C5B
			get
			{
				// Uses the same Other list as SupportFeature, so SupportFeature("SDKAutoLogin")
				// gives the same answer.
				return this._other != null && this._other.Contains("SDKAutoLogin");
			}
		}

		// Token: 0x040048D7 RID: 18647
		private Hashtable _ht;

		// Token: 0x040048D8 RID: 18648
		public int channelID;

		// Token: 0x040048D9 RID: 18649
		public string channelName;

		// Token: 0x040048DA RID: 18650
		private ArrayList _loginMethods;

		// Token: 0x040048DB RID: 18651
		private ArrayList _paymentMethods;

		// Token: 0x040048DC RID: 18652
		private ArrayList _shareMethods;

		// Token: 0x040048DD RID: 18653
		private ArrayList _AdMethods;

		// Token: 0x040048DE RID: 18654
		private ArrayList _other;

		// Token: 0x040048DF RID: 18655
		private string _language;

		// Token: 0x040048E0 RID: 18656
		private string _contactInfo;

		// Token: 0x040048E1 RID: 18657
		private string _currencyDot;

		// Token: 0x040048E2 RID: 18658
		private string _appleCommentURL;

		// Token: 0x040048E3 RID: 18659
		private string _googleCommentURL;

		// Token: 0x040048E4 RID: 18660
		private string _facebookCommentURL;
	}

	// Token: 0x02001327 RID: 4903
	// (Invoke) Token: 0x060075B9 RID: 30137
	public delegate void LoginSucHandler(Hashtable htLogin);

	// Token: 0x02001328 RID: 4904
	// (Invoke) Token: 0x060075BD RID: 30141
	public delegate void LogoutHandler();
}
