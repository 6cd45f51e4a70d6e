/// <summary>
/// Numbers the server request and response kinds. Login stands alone at 1000, and the rest count up
/// one by one from ErrorCode at 5000, so Ping is 5001 and RedDot is 5028. Inserting a member
/// mid-list renumbers every later command.
/// </summary>
public enum ProtocolCommand
{
	protobuf_Login = 1000,
	protobuf_ErrorCode = 5000,
	protobuf_Ping,
	protobuf_UpProps,
	protobuf_GetRoles,
	protobuf_CreatRole,
	protobuf_EnterGame,
	protobuf_EnterLobby,
	protobuf_LeaveLobby,
	protobuf_BattleBegin,
	protobuf_BattleEnd,
	protobuf_UnityAD,
	protobuf_UploadData,
	protobuf_BuyItem,
	protobuf_UseItem,
	protobuf_UnityADFinish,
	protobuf_QueryRank,
	protobuf_GetRankAward,
	protobuf_ChangeNickName,
	protobuf_GetPlayerBattlesInfo,
	protobuf_GetHeadIconInfo,
	protobuf_ChangeHeadIcon,
	protobuf_GetHeadFrameInfo,
	protobuf_ChangeHeadFrame,
	protobuf_TaskInfo,
	protobuf_GetReward,
	protobuf_ChangePhotonServer,
	protobuf_AccountBind,
	protobuf_GetCurrentRank,
	protobuf_RedDot
}
