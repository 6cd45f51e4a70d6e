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

public abstract class U8SDKInterface
{
	protected U8SDKInterface()
	{
	}

	public string Username
	{
		get
		{
			// Before any login htLogin is null and this returns null. A Hashtable indexer gives
			// null for a missing key, and the as cast gives null for a non-string value, so a
			// table holding username 42 also yields null instead of throwing.
			return (this.htLogin == null) ? null : (this.htLogin["username"] as string);
		}
	}

	public string Password
	{
		get
		{
			// Same rules as Username: null when there is no login table, when the password key is
			// missing or when its value is not a string.
			return (this.htLogin == null) ? null : (this.htLogin["password"] as string);
		}
	}

	public string token
	{
		get
		{
			// The key read is exactly "token", and string keys in a default Hashtable compare
			// case-sensitively, so a table keyed "Token" gives null here.
			return (this.htLogin == null) ? null : (this.htLogin["token"] as string);
		}
	}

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

	public string channelID
	{
		get
		{
			// channelID is stored as an int and turned into a string on each call; before Parse
			// the struct holds its default 0, so this returns "0" rather than null.
			return this._channelInfo.channelID.ToString();
		}
	}

	public string channelName
	{
		get
		{
			// Null before Parse, or when ChannelName was missing or not a string in the JSON.
			return this._channelInfo.channelName;
		}
	}

	public object GetChannelValueByKey(string key)
	{
		// Returns the raw decoded JSON value for any key, so its runtime type is whatever the
		// decoder produced and callers must cast it. A missing key gives null; before Parse the
		// table is null and this throws NullReferenceException.
		return this._channelInfo.GetValue(key);
	}

	public bool SupportLogin_Fast
	{
		get
		{
			// Like the payment, share, ad and Other checks, the login checks return false when the
			// channel JSON has no LoginMethods list.
			return this._channelInfo.SupportLogin_Fast;
		}
	}

	public bool SupportLogin_Account_EvroLio_UI
	{
		get
		{
			return this._channelInfo.SupportLogin_Account_EvroLio_UI;
		}
	}

	public bool SupportLogin_Account_3rd_UI
	{
		get
		{
			return this._channelInfo.SupportLogin_Account_3rd_UI;
		}
	}

	public bool SupportLogin_Facebook
	{
		get
		{
			return this._channelInfo.SupportLogin_Facebook;
		}
	}

	public bool SupportLogin_QQ
	{
		get
		{
			return this._channelInfo.SupportLogin_QQ;
		}
	}

	public bool SupportLogin_WeChat
	{
		get
		{
			return this._channelInfo.SupportLogin_WeChat;
		}
	}

	public bool SupportLogin_Google
	{
		get
		{
			return this._channelInfo.SupportLogin_Google;
		}
	}

	public bool SupportPay_GooglePlay
	{
		get
		{
			// True only when PaymentMethods holds the exact string "Google", a literal inside
			// ChannelInfo that is not taken from LoginMethod.Google.
			return this._channelInfo.SupportPay_GooglePlay;
		}
	}

	public bool SupportPay_ChannelSpecific
	{
		get
		{
			// Matches the entry "3rdParty" in PaymentMethods; false when that list is absent.
			return this._channelInfo.SupportPay_ChannelSpecific;
		}
	}

	public bool SupportPay_YingyongbaoPlay
	{
		get
		{
			// The entry checked is "YingyongbaoPay", which is spelled differently from this
			// property's name, so the JSON must use the entry's spelling.
			return this._channelInfo.SupportPay_YingyongbaoPlay;
		}
	}

	public bool SupportAppsFlyer
	{
		get
		{
			// Looked up in AdMethods for "AppsFlyer", not in the Other list.
			return this._channelInfo.SupportAppsFlyer;
		}
	}

	public bool SupportIAPBuyInSDK
	{
		get
		{
			// True only for the exact entry "StoreIap-HideTabButton-ShowSingleButton" in Other; a
			// partial or differently cased string does not match.
			return this._channelInfo.SupportIAPBuyInSDK;
		}
	}

	public bool SupportSDKAutoLogin
	{
		get
		{
			// Looks for "SDKAutoLogin" in the Other list; false when Other is absent.
			return this._channelInfo.SupportSDKAutoLogin;
		}
	}

	public bool SupportFeature(string feature)
	{
		// Checks the Other list for any name, so features without a property of their own can be
		// tested by string. ArrayList.Contains uses Equals, so the match is exact and
		// case-sensitive, and a missing list gives false.
		return this._channelInfo.SupportFeature(feature);
	}

	public bool SupportShare(string platform)
	{
		// Same exact-match rule against ShareMethods: SupportShare("Facebook") is true only if
		// that exact string is listed.
		return this._channelInfo.SupportShare(platform);
	}

	public string Language
	{
		get
		{
			// Passed through from the channel JSON as is; null when absent, and no default
			// language is supplied here.
			return this._channelInfo.Language;
		}
	}

	public string ContactInfo
	{
		get
		{
			// Null when the channel JSON has no ContactInfo string.
			return this._channelInfo.ContactInfo;
		}
	}

	public string CurrencyDot
	{
		get
		{
			// Null when the channel JSON has no CurrencyDot string.
			return this._channelInfo.CurrencyDot;
		}
	}

	public string SavedLoginJson { get; set; }

	public static U8SDKInterface Instance
	{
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

	public abstract void Init();

	public abstract void SetChannelInfo(string jsonStr);

	public abstract void Reset();

	public abstract void Login();

	public abstract void SetAuthResult(string jsonStr);

	public abstract void RegisterCustom(Hashtable ht);

	public abstract void BindEmail(Hashtable ht);

	public abstract void BindFacebook(Hashtable ht);

	public abstract void LoginCustom(Hashtable ht);

	public abstract void SwitchLogin();

	public abstract string GetCreatePlayerExtraData();

	public abstract bool Logout();

	public abstract bool ShowAccountCenter();

	public abstract void ShowFloatingWindow(bool show);

	public abstract void SubmitGameData(int dataType);

	public abstract bool SDKExit();

	public abstract void Pay(U8PayParams data);

	public abstract void Share(U8ShareParams shareParams);

	public abstract bool IsSupportExit();

	public abstract bool IsSupportAccountCenter();

	public abstract bool IsSupportShowFloatingWindow();

	public abstract bool IsSupportLogout();

	public abstract bool IsSupportLogoutConfirm();

	public abstract bool IsSupportShare();

	public abstract void SendInfoToAppsFlyer(string jsonData);

	public abstract void OnGameStateChange(int oldState, int newState);

	public abstract void LogEvent(Hashtable ht);

	public abstract void CommonMethod_string(string jsonStr);

	private static U8SDKInterface _instance;

	protected const float k_logging_in_timeout = 2f;

	public U8SDKInterface.LoginSucHandler OnLoginSuc;

	public U8SDKInterface.LogoutHandler OnLogout;

	public Hashtable htLogin;

	public bool IsFacebookBind;

	public bool IsEmailBind;

	private U8SDKInterface.LoginState _loginState;

	protected U8SDKInterface.ChannelInfo _channelInfo;

	public short serverID;

	public string loginSucJsonStr;

	public enum LoginMethod
	{
		None = -1,
		Fast,
		Account_EvroLio_UI,
		Account_3rd_UI,
		Facebook,
		QQ,
		WeChat,
		Google
	}

	public enum LoginState
	{
		loggedOut,
		loggingIn,
		sdkLoggedIn,
		loggedIn,
		loggingOut
	}

	protected struct ChannelInfo
	{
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

		public object GetValue(string key)
		{
			// Reads the stored table directly, so values not copied into fields above are still
			// reachable by key.
			return this._ht[key];
		}

		public string ContactInfo
		{
			get
			{
				return this._contactInfo;
			}
		}

		public string Language
		{
			get
			{
				return this._language;
			}
		}

		public string CurrencyDot
		{
			get
			{
				return this._currencyDot;
			}
		}

		public bool SupportLogin_Fast
		{
			get
			{
				// The string sought is the enum member's name from ToString, here "Fast", so the
				// JSON must list login methods by these exact names. Renaming a LoginMethod member
				// changes which entry matches, and None has no check.
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.Fast.ToString());
			}
		}

		public bool SupportLogin_Account_EvroLio_UI
		{
			get
			{
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.Account_EvroLio_UI.ToString());
			}
		}

		public bool SupportLogin_Account_3rd_UI
		{
			get
			{
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.Account_3rd_UI.ToString());
			}
		}

		public bool SupportLogin_Facebook
		{
			get
			{
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.Facebook.ToString());
			}
		}

		public bool SupportLogin_QQ
		{
			get
			{
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.QQ.ToString());
			}
		}

		public bool SupportLogin_WeChat
		{
			get
			{
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.WeChat.ToString());
			}
		}

		public bool SupportLogin_Google
		{
			get
			{
				return this._loginMethods != null && this._loginMethods.Contains(U8SDKInterface.LoginMethod.Google.ToString());
			}
		}

		public bool SupportPay_GooglePlay
		{
			get
			{
				// Payment uses literal entries, not enum names; "Google" here is independent of
				// LoginMethod.Google even though the text is the same.
				return this._paymentMethods != null && this._paymentMethods.Contains("Google");
			}
		}

		public bool SupportPay_ChannelSpecific
		{
			get
			{
				return this._paymentMethods != null && this._paymentMethods.Contains("3rdParty");
			}
		}

		public bool Support_CreatePlayerExtraData
		{
			get
			{
				// Tested against the Other list for the entry "CreatePlayerExtraData"; a missing
				// list gives false.
				return this._other != null && this._other.Contains("CreatePlayerExtraData");
			}
		}

		public bool SupportPay_YingyongbaoPlay
		{
			get
			{
				return this._paymentMethods != null && this._paymentMethods.Contains("YingyongbaoPay");
			}
		}

		public bool SupportFeature(string feature)
		{
			// Other holds both the entries with their own properties and free-form feature names,
			// all found by exact string match.
			return this._other != null && this._other.Contains(feature);
		}

		public bool SupportShare(string platform)
		{
			return this._shareMethods != null && this._shareMethods.Contains(platform);
		}

		public bool SupportAppsFlyer
		{
			get
			{
				return this._AdMethods != null && this._AdMethods.Contains("AppsFlyer");
			}
		}

		public bool SupportIAPBuyInSDK
		{
			get
			{
				return this._other != null && this._other.Contains("StoreIap-HideTabButton-ShowSingleButton");
			}
		}

		public bool SupportSDKAutoLogin
		{
			get
			{
				// Uses the same Other list as SupportFeature, so SupportFeature("SDKAutoLogin")
				// gives the same answer.
				return this._other != null && this._other.Contains("SDKAutoLogin");
			}
		}

		private Hashtable _ht;

		public int channelID;

		public string channelName;

		private ArrayList _loginMethods;

		private ArrayList _paymentMethods;

		private ArrayList _shareMethods;

		private ArrayList _AdMethods;

		private ArrayList _other;

		private string _language;

		private string _contactInfo;

		private string _currencyDot;

		private string _appleCommentURL;

		private string _googleCommentURL;

		private string _facebookCommentURL;
	}

	public delegate void LoginSucHandler(Hashtable htLogin);

	public delegate void LogoutHandler();
}
