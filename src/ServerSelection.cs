/*
 * Lets the player pick a game server region from an NGUI popup list. Awake sizes the region sprite
 * for the device language. Start fills the list with localized region names. GetValue sends a change
 * request only when the chosen region differs from the current one, and listens for that reply only
 * (the title's dropdown asks for other regions with the same command). The reply stores the new app
 * id and region, saves the region in PlayerPrefs and disconnects Photon. curRegion carries the choice
 * from the request to the reply.
 */
using UnityEngine;
using ProtoCode;
using ProtoBuf;

public class ServerSelection : MonoBehaviour
{
    public UILabel curServerName;
    public UIPopupList popList;
    public UISprite serverSpr;
    private string[] serverList = { "IDS_NAME_SEVER_EU", "IDS_NAME_SEVER_AMERICA", "IDS_NAME_SEVER_ASIA" };

    EnumPhotonRegion curRegion;

    void Awake()
    {
		// The default width is 284. Portuguese or Spanish uses 324, and Chinese uses 120 and also
		// moves this object 100 units left.
		int sprW = 284;
		string language = Utils.GetSystemLanguge();
		transform.localPosition = Vector3.zero;

		if (language == "Portuguese" || language == "Spanish") {
			sprW = 324;
		} else if (language == "Vietnamese") {
			sprW = 306;
		} else if (language == "Chinese" || language == "ChineseTraditional") {
			sprW = 120;
			transform.localPosition = new Vector3 (-100, transform.localPosition.y, transform.localPosition.z);
		} else if (language == "Thai") {
			sprW = 264;
		}
		serverSpr.width = sprW;
		serverSpr.height = 50;
    }
    void Start()
    {
        popList.items.Clear();
        foreach (string s in serverList)
        {
            popList.items.Add(EldaTec.Localization.Get(s));
        }
        // The current region's enum value is used as an index into the localized list, so
        // serverList order must match the EnumPhotonRegion values.
        curServerName.text = popList.items[(int)PlayerData.Instance.photonRegion];
    }
    void CallBack_ChangePhotonServer(byte[] _msgData)
    {
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangePhotonServer, CallBack_ChangePhotonServer);
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();

        S2CChangeServerID msgData = SocketManager.ProtoBuf_Deserialize<S2CChangeServerID>(_msgData);
        PlayerData.Instance.photonAppId = msgData.photonStr;
        PlayerData.Instance.photonRegion = curRegion;
        PlayerPrefs.SetInt(PrefsKey.photonRegion, (int)PlayerData.Instance.photonRegion);
        PhotonNetwork.Disconnect();
    }
    public void GetValue()
    {
        curRegion = (EnumPhotonRegion)GetIndex(popList.value);
        if (curRegion == PlayerData.Instance.photonRegion)
        {
            return;
        }
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangePhotonServer, CallBack_ChangePhotonServer);
        C2SChangeServerID msgData = new C2SChangeServerID();
        msgData.serverID = (int)curRegion;
        msgData.photonStr = PlayerData.Instance.photonAppId;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_ChangePhotonServer, msgData);
    }
    /// <summary>
    /// Does a linear search for the label text. If nothing matches, the result equals
    /// popList.items.Count.
    /// </summary>
    int GetIndex(string curItem)
    {
        int index = 0;
        foreach (string s in popList.items)
        {
            if (curItem == s)
            {
                return index;
            }
            index++;
        }
        return index;
    }
    void OnDestroy()
    {
        // Removal is skipped when the MessageCenter singleton no longer exists.
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangePhotonServer, CallBack_ChangePhotonServer);
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
}
