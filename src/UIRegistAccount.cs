/*
 * Registration panel. It validates email, password and retype, using UILogin's shared checks for
 * the first two. It then sends the credentials as JSON inside a C2SLogin over HTTP, with
 * isRegister set to 1. A successful reply stores the account id, logs it, and passes the same
 * credentials to UIWelcome to log in at once. Disabling the panel clears all three inputs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ProtoCode;

/// <summary>
/// 用户注册账号
/// </summary>

public class UIRegistAccount : MonoBehaviour
{
    public InputField accountInput;
    public Text accountError;
    public Text accountPlaceHolder;

    public InputField passwordInput;
    public Text passwordPlaceHolder;
    public Text passwordError;

    public InputField retypeInput;
    public Text retypePlaceHolder;
    public Text retypeError;

    public GameObject LoginPanel;

    public UIWelcome uiWelcome;

    public int accountMin;
    public int accountMax;
    public int passwordMinCount;
    public int passwordMaxCount;

    public void OnClickButtonRegister()
    {
        // && stops at the first failing check, so only that field's error label is set.
        if (UILogin.IsValidAccount(accountInput, accountError) && UILogin.IsValidPassword(passwordInput, passwordError) && IsValidRetypePassword())
        {
            Hashtable ht = new Hashtable();
            ht["username"] = accountInput.text;
            ht["password"] = passwordInput.text;
            ht["loginMethod"] = U8SDKInterface.LoginMethod.Account_EvroLio_UI.ToString();
            ht["channel"] = U8SDKInterface.Instance.channelID;
            ht["isRegister"] = 1;

            C2SLogin msgSend = new C2SLogin();
            // The Hashtable is JSON-encoded into LoginInfo, and the same protobuf_Login command
            // carries it with isRegister set to 1.
            string json = EvroLio.Utils.FCJson.jsonEncode(ht);
            msgSend.LoginInfo = json;

            AnalyticsWrapper.Instance.LogEventOnce("RegisterNewAccount");
            Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
            // Sent through HttpManager rather than the socket; the loading box is closed in
            // CallBack_Protobuf_Register.
            HttpManager.Instance.SendMessage(ProtocolCommand.protobuf_Login, msgSend, CallBack_Protobuf_Register, false);
        }
    }

    private bool IsValidRetypePassword()
    {
        if (retypeInput.text == passwordInput.text)
        {
            return true;
        }
        retypeError.text = EldaTec.Localization.Get("Retype password");
        return false;
    }

    //register回调
    public void CallBack_Protobuf_Register(HttpCommand.NetResponse msg)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        // When the request itself fails, only the loading box is closed and no message is shown.
        if (msg.Succeeded)
        {
            S2CLogin outputMsg = SocketManager.ProtoBuf_Deserialize<S2CLogin>(msg.msgData);
            // A positive errCode is shown through UIMessageBox; zero or less counts as success.
            if (outputMsg.errCode > 0)
            {
                Debug.LogError(string.Format("Register new account failed. Error = {0}", outputMsg.errCode));

                Singleton<UIMessageBox>.Instance.ShowErrorMessage(outputMsg.errCode);
            }
            else
            {
                PlayerData.Instance.uid = outputMsg.accountId;

                Dictionary<string, object> param = new Dictionary<string, object>();
                param["uid"] = outputMsg.accountId;
                AnalyticsWrapper.Instance.LogEvent("RegisterAccount", param);

                // Credentials are read straight from the inputs, which are still filled because
                // the panel has not been disabled yet.
                uiWelcome.UpdateLoginInfo(accountInput.text,passwordInput.text,U8SDKInterface.LoginMethod.Account_EvroLio_UI);
                uiWelcome.OnClickLoginButton();
            }

        }
    }

    public void OnEnable()
    {
        AnalyticsWrapper.Instance.OpenPage("UIRegister");
    }

    /// <summary>
    /// Clearing on disable means that reopening the panel always starts with empty fields.
    /// </summary>
    public void OnDisable()
    {
        accountInput.text = string.Empty;
        passwordInput.text = string.Empty;
        retypeInput.text = string.Empty;
        AnalyticsWrapper.Instance.ClosePage("UIRegister");
    }

    /// <summary>
    /// Going back shows the login panel again, while CloseWindow only hides this one.
    /// </summary>
    public void OnClickToCloseWindow()
    {
        this.gameObject.SetActive(false);
        LoginPanel.SetActive(true);
    }


    public void CloseWindow()
    {
        this.gameObject.SetActive(false);
    }
}
