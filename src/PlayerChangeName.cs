/*
 * Drives a rename dialog: shows the current nickname and the gold cost from global config, asks
 * for confirmation, sends the new name over the socket and applies it when the server answers.
 * Start registers CallBack_Protobuf_ChangePlayerName with the message centre for the
 * change-nickname command and OnDestroy removes it, so replies reach the handler only while this
 * object exists. The expected order is OnClickConfirmButton, then OnClickChangeButton, then the
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using ProtoCode;
using EldaTec;

public class PlayerChangeName : MonoBehaviour
{
  public string CallBackNewName;
  public GameObject MainPlane;
  public GameObject Inputfield;
  public GameObject SettingBackButton;
  public GameObject PlayerName;
  public GameObject NewPlayerName;
  public GameObject Confirmpanel;
  public Text Confirmpaneltext;
  public Text GoldText;
  public GameObject ChangeBackButton;
  public Text PlayerSettingName;
  private string Gold;
  private string PlayerNewNickName;
  private string PlayerCurrentNickName;

  private void Start()
  {
     PlayerCurrentNickName = PlayerData.Instance.role_mine.nickName;
     // Kept as text because it is only shown and formatted into the confirmation message.
     Gold = Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("fix_name_need_gold").ToString();
     PlayerName.GetComponent<Text>().text = PlayerCurrentNickName;
     GoldText.text = Gold;
     Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangeNickName, CallBack_Protobuf_ChangePlayerName);
  }

  public void SetPlayerName(string NewName)
  {
     Singleton<UIMessageBox>.Instance.ShowLoadingMessage();

     C2SChangeNickName nameData = new C2SChangeNickName();

     nameData.nickName = NewName;

     SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_ChangeNickName, nameData);
  }

  private void Update()
  {

  }

  void OnDestroy()
  {
     if (Singleton<MessageCenter>.Instance != null)
     {
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangeNickName, CallBack_Protobuf_ChangePlayerName);
     }
  }

  private void CallBack_Protobuf_ChangePlayerName(byte[] _msgData)
  {
     // The new name is read from the NewPlayerName label at reply time, not from the reply, so the
     // applied name is whatever that label holds when the reply arrives.
     CallBackNewName = NewPlayerName.GetComponent<Text>().text;
     PlayerCurrentNickName = CallBackNewName;
     PlayerSettingName.text = CallBackNewName;
     PlayerName.GetComponent<Text>().text = CallBackNewName;
     Singleton<UIMessageBox>.Instance.StopLoadingMessage();

     ProtoCode.S2CChangeNickName resultData = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CChangeNickName>(_msgData);
     Inputfield.GetComponent<InputField>().text = string.Empty;
     Confirmpanel.SetActive(false);
     // Undoes the lock set by OnClickConfirmButton.
     ChangeBackButton.GetComponent<Button>().interactable = true;
     // Both PlayerData copies of the nickname are updated so they agree.
     PlayerData.Instance.role_mine.nickName = CallBackNewName;
     PlayerData.Instance.nickName = PlayerData.Instance.role_mine.nickName;

     Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_NEW_NICK_SUCCEED"), MB_TYPE.MB_SCALE_TEXT);
     AnalyticsWrapper.Instance.UseItem("changeName", 1, (int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("fix_name_need_gold"));
  }

  public void BackButton()
  {
     MainPlane.SetActive(false);
     SettingBackButton.GetComponent<Button>().interactable = true;
    }

  public void OnClickConfirmButton()
  {
     PlayerNewNickName = NewPlayerName.GetComponent<Text>().text;
     if (Utils.ValidateNewplayerName(PlayerNewNickName))
     {
        Confirmpanel.SetActive(true);
        // Format arguments 0, 1 and 2 are the cost, the old name and the new name.
        Confirmpaneltext.text = string.Format(Localization.Get("IDS_DES_CHANGE_NAME"), Gold, PlayerCurrentNickName, PlayerNewNickName);
        // Back stays disabled while the confirm panel is open; cancel or a server reply re-enables
        // it.
        ChangeBackButton.GetComponent<Button>().interactable = false;
        }
    }

  public void OnClickChangeButton()
  {
     SetPlayerName(NewPlayerName.GetComponent<Text>().text);
  }

  public void OnClickCancelButton()
  {
     Confirmpanel.SetActive(false);
     ChangeBackButton.GetComponent<Button>().interactable = true;
  }
}
