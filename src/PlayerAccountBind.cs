/*
 * Lets a guest player attach an account name and password to their game. OnClickBindButton
 * validates the three fields and sends the current account with the new credentials over HTTP.
 * CallBack_Protobuf_AccountBind handles the reply: on success it rewrites the saved last-login
 * record so later logins use the new credentials, then returns to the settings screen and hides
 * this panel.
 */
using System.Collections;
using ProtoCode;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
public class PlayerAccountBind : MonoBehaviour
{
    public InputField accountInput;
    public Text accountPlaceHolder;
    public Text accountError;
    public InputField passwordInput;
    public Text passwordInputPlaceHolder;
    public Text passwordError;
    public InputField confirmPasswordInput;
    public Text confirmPasswordPlaceHolder;
    public Text confirmPasswordError;
    //绑定回调
    private void CallBack_Protobuf_AccountBind(HttpCommand.NetResponse msg)
    {
        // Both branches stop the loading message that OnClickBindButton shows; msg.Succeeded
        // covers the transport, while reply.errorCode below carries the server's own rejection.
        if (msg.Succeeded)
        {
            Singleton<UIMessageBox>.Instance.StopLoadingMessage();
            ProtoCode.S2CAccountBind reply = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CAccountBind>(msg.msgData);
            if (reply.errorCode > 0)
            {
                Singleton<UIMessageBox>.Instance.ShowMessageContent(Utils.GetErrorIDS(reply.errorCode), MB_TYPE.MB_SCALE_TEXT);
            }
            else
            {
                //正常情况
                Singleton<UIMessageBox>.Instance.ShowMessageContent(EldaTec.Localization.Get("IDS_DES_BOUND_SUCCESS"), MB_TYPE.MB_SCALE_TEXT);
                // The stored record is JSON; only username, password and loginMethod are replaced,
                // so any other keys in it survive the rewrite.
                string lastLoginInfo = PlayerPrefs.GetString(PrefsKey.LastLoginInfo);
                Hashtable parameters = EvroLio.Utils.FCJson.jsonDecode(lastLoginInfo) as Hashtable;
                parameters["username"] = accountInput.text.ToString();
                parameters["password"] = passwordInput.text;
                parameters["loginMethod"] = U8SDKInterface.LoginMethod.Account_EvroLio_UI.ToString();
                string value = EvroLio.Utils.FCJson.jsonEncode(parameters);
                PlayerPrefs.SetString(PrefsKey.LastLoginInfo, value);
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.Setting);
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            Singleton<UIMessageBox>.Instance.StopLoadingMessage();
            Singleton<UIMessageBox>.Instance.ShowMessageContent(msg.errorCode.ToString(), MB_TYPE.MB_SCALE_TEXT);
        }
    }

    //用户名密码点击绑定按钮
    public void OnClickBindButton()
    {
        // && short-circuits, so the confirm-password check and its error text run only after
        // account and password pass their own checks.
        if (UILogin.IsValidAccount(accountInput, accountError) && UILogin.IsValidPassword(passwordInput, passwordError) && IsValidConfirmPassword())
        {
            Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
            C2SAccountBind request = new C2SAccountBind();
            // PlayerData's current account is sent as the guest account that the new credentials
            // are bound to.
            request.guestAccount = PlayerData.Instance.userAccount;
            request.account = accountInput.text;
            request.pwd = passwordInput.text;
            HttpManager.Instance.SendMessage(ProtocolCommand.protobuf_AccountBind, request, CallBack_Protobuf_AccountBind, false);
        }
    }

    /// <summary>
    /// 检查再次输入的密码是否相同
    /// </summary>
    /// <returns></returns>
    private bool IsValidConfirmPassword()
    {
        // Exact, case-sensitive string comparison; two empty fields count as matching.
        if (confirmPasswordInput.text == passwordInput.text)
        {
            return true;
        }
        confirmPasswordError.text = EldaTec.Localization.Get("Confirm password");
        return false;
    }

    //关闭绑定界面
    public void OnClickCloseButton()
    {
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.Setting);
    }
}
