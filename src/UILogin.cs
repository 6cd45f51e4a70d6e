/*
 * Login panel. It checks that the account is an email and the password is non-empty, then hands
 * the credentials to U8SDKInterface.LoginCustom as a Hashtable. Its two static validators are
 * shared with the registration panel, and enabling the panel fills in stored credentials.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Umeng;
using HttpCommand;
using ProtoCode;

public class UILogin : MonoBehaviour
{
    public InputField accountInput;
    public Text accountPlaceHolder;
    public Text accountError;

    public InputField passwordInput;
    public Text passwordPlaceHolder;
    public Text passwordError;

    public GameObject RegistPanel;

    const int k_accountMin = 4;
    const int k_accountMax = 30;
    void Awake()
    {
    }

    public void OnClosePanel()
    {
        // Moves analytics page tracking back to the welcome page before hiding.
        AnalyticsWrapper.Instance.ClosePage("UILogin");
        AnalyticsWrapper.Instance.OpenPage("UIWelcome");
        this.gameObject.SetActive(false);
    }

    public void ToRegistPanel()
    {
        AnalyticsWrapper.Instance.ClosePage("UILogin");
        this.gameObject.SetActive(false);
        RegistPanel.SetActive(true);
    }

    public void OnClickLoginButton()
    {
        //客户端验证
        if (IsValidAccount(accountInput, accountError) && IsValidPassword(passwordInput, passwordError))
        {
            // isRegister 0 marks a login; the registration panel sends the same keys with 1 and no
            // token.
            Hashtable ht = new Hashtable();
            ht["username"] = accountInput.text;
            ht["password"] = passwordInput.text;
            ht["token"] = string.Empty;
            ht["loginMethod"] = U8SDKInterface.LoginMethod.Account_EvroLio_UI.ToString();
            ht["channel"] = U8SDKInterface.Instance.channelID;
            ht["isRegister"] = 0;

            U8SDKInterface.Instance.LoginCustom(ht);
        }

    }

    /// <summary>
    /// Returns false and writes a localized error into the given label when the text fails
    /// Utils.IsMail. Success does not clear the label; OnEditAccount does that.
    /// </summary>
    public static bool IsValidAccount(InputField accountInput, Text accountError)
    {
        string account = accountInput.text;
        if (Utils.IsMail(account))
        {
            return true;
        }
        else
        {
            accountError.text = EldaTec.Localization.Get("Please input email");
            return false;
        }
    }

    /// <summary>
    /// Only a null or empty password is rejected here.
    /// </summary>
    public static bool IsValidPassword(InputField passwordInput, Text passwordError)
    {
        string password = passwordInput.text;
        if (!string.IsNullOrEmpty(password))
        {
            return true;
        }
        else
        {
            passwordError.text = EldaTec.Localization.Get("At lease 6 characters");
            return false;
        }
    }

    /// <summary>
    /// Bound to edits, so a shown error disappears once the user types again.
    /// </summary>
    public void OnEditAccount()
    {
        accountError.text = string.Empty;
    }

    public void OnEditPassword()
    {
        passwordError.text = string.Empty;
    }

    public void OnEnable()
    {
        AnalyticsWrapper.Instance.OpenPage("UILogin");
        // Stored credentials are reused only when a previous login exists and the username does
        // not start with #; otherwise both fields are cleared.
        if (U8SDKInterface.Instance.htLogin != null && !U8SDKInterface.Instance.Username.StartsWith("#"))
        {
            accountInput.text = U8SDKInterface.Instance.Username;
            passwordInput.text = U8SDKInterface.Instance.Password;
        }
        else
        {
            accountInput.text = string.Empty;
            passwordInput.text = string.Empty;
        }
    }

    void TestHttp()
    {
    }

    public void TestHttpServerCallback(NetResponse msg)
    {
    }
}
