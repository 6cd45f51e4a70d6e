/*
 * Lets the player create a role: fills a name field with a generated nickname, sends a create-role
 * request with the typed name, then on the server reply stores the role data and enters the game.
 * Start registers the reply handler and OnDestroy removes it, so replies are only handled while
 * this component exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using ProtoCode;

public class UISelectRole : MonoBehaviour
{
	public InputField playerName;
	public UIWelcome welcome;
	// Use this for initialization

	void Start()
	{
		RefreshNameOnClick();
		Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_CreatRole, CreateRoleCallBack);
	}

	void OnDestroy()
	{
		Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_CreatRole, CreateRoleCallBack);
	}

	public void RefreshNameOnClick()
	{
		playerName.text = Singleton<DataManager>.Instance.nickNameDataList.GetNickName();
	}

	public void PlayOnClick()
	{
		AnalyticsWrapper.Instance.LogEvent("CreateRole");
		string nick = playerName.text;
		// A name that fails validation sends nothing and shows no loading message.
		if (Utils.ValidateNewplayerName(nick))
		{
			Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
			C2SCreatRole msg = new C2SCreatRole();
			msg.accountId = PlayerData.Instance.uid;
			msg.nickName = nick;
			SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_CreatRole, msg);
		}
	}



	void CreateRoleCallBack(byte[] msgData)
	{
		Singleton<UIMessageBox>.Instance.StopLoadingMessage();
		S2CCreatRole msg = SocketManager.ProtoBuf_Deserialize<S2CCreatRole>(msgData);
		PlayerData.Instance.role_mine = msg.roleInfo;
		// The name is read from the field again when the reply arrives, not kept from the request.
		PlayerData.Instance.nickName = playerName.text;
		PlayerData.Instance.diamonds = 0;
        AnalyticsWrapper.Instance.LogEvent("CreatRoleSuccess");
		welcome.EnterGame();
	}


}
