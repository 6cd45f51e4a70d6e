// Stand-in of the game's servers: the in-memory state (accounts, roles, owned items, head icons and
// frames, tasks, lobby queue) and the reply to every command, computed from the request, the state
// and the config tables. One lock (this object) guards all state. Refusals are pushed as ErrorCode
// instead of the reply; every prop change is pushed as UpProps [level, exp, gold, diamonds].
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvroLio.Utils;
using ProtoCode;

/// <summary>
/// Codes pushed in S2CErrorCode and returned in S2CLogin.errCode / S2CAccountBind.errorCode; the
/// client's error table (error.json) maps them to texts.
/// </summary>
static class ErrorCodes
{
	public const int AccountTaken = 1;
	// also an unknown account name
	public const int WrongPassword = 2;
	public const int GoldShort = 3;
	public const int NickNameTaken = 4;
	public const int NameNotAllowed = 5;
	public const int AlreadyOwned = 6;
	public const int NotOwned = 7;
	public const int NoRole = 8;
	public const int NotClaimable = 9;
	public const int BadRequest = 10;
}

/// <summary>
/// One TCP connection; bound to a role by GetRoles/CreatRole/EnterGame (or, after a client
/// reconnect, to the role whose connection dropped last).
/// </summary>
class Session
{
	public readonly Stream stream;
	public Account account;
	public Role role;

	public Session(Stream stream)
	{
		this.stream = stream;
	}

	public void Send(ProtocolCommand cmd, ProtoBuf.IExtensible msg)
	{
		byte[] frame = Program.Frame(cmd, msg);
		lock (this)
		{
			try
			{
				stream.Write(frame, 0, frame.Length);
			}
			catch (Exception e)
			{
				Console.WriteLine("[tcp] send {0} failed: {1}", cmd, e.Message);
			}
		}
	}
}

class Account
{
	public int id;
	public string username;
	public string password;
	public string loginMethod;
	public Role role;
}

class Role
{
	public int roleID;
	public Account account;
	public string nickName;
	public string modelID = "normal_man";
	public string headIcon;
	public string headFrame;
	public int level = 1;
	public int exp;
	public int gold;
	public int diamonds;
	public int region;
	public List<string> items = new List<string> { "normal_man" };
	public int winNum;
	public int gameSumNum;
	public Session session;
	public DateTime lobbyTime;
	// daily: task counters by task kind (TaskData.type), claimed tasks and boxes, activity, day stats
	public DateTime day;
	public Dictionary<int, int> taskCount = new Dictionary<int, int>();
	public List<int> claimedTasks = new List<int>();
	public List<int> claimedBoxes = new List<int>();
	public int activity;
	public int dayWins;
	public int dayKills;
	public DateTime week;
	public int weekWins;
	public int weekKills;

	public ProtoCode.RoleInfo Info()
	{
		ProtoCode.RoleInfo info = new ProtoCode.RoleInfo();
		info.roleID = roleID;
		info.nickName = nickName;
		info.modelID = modelID;
		info.headIcon = headIcon;
		info.headFrame = headFrame;
		info.props.Add(level);
		info.props.Add(exp);
		info.props.Add(gold);
		info.props.Add(diamonds);
		return info;
	}

	/// <summary>
	/// Starts a new day (tasks, boxes, activity, day stats) or week (week stats) when it has come.
	/// </summary>
	public void Renew()
	{
		DateTime today = DateTime.Today;
		if (day != today)
		{
			day = today;
			taskCount.Clear();
			claimedTasks.Clear();
			claimedBoxes.Clear();
			activity = dayWins = dayKills = 0;
		}
		DateTime weekStart = today.AddDays(-(int)today.DayOfWeek);
		if (week != weekStart)
		{
			week = weekStart;
			weekWins = weekKills = 0;
		}
	}
}

class Logic
{
	// gold granted for a rewarded video by C2SSeeUnityAd.type (0 store, 1 game result, 2 title):
	// before the video (UnityAD) and after it (UnityADFinish); served as ServerManager's s_videoAD*
	public static readonly int[] AdGoldBefore = { 50, 50, 50 };
	public static readonly int[] AdGoldAfter = { 100, 100, 100 };
	public const int AdCooldown = 300;
	// the Photon app id handed out; the Photon stand-in accepts any
	const string PhotonAppId = "local";

	readonly int _lobbySeconds;
	readonly int _seats;
	readonly Dictionary<int, Account> _accounts = new Dictionary<int, Account>();
	readonly Dictionary<string, Account> _accountsByName = new Dictionary<string, Account>();
	readonly Dictionary<int, Role> _roles = new Dictionary<int, Role>();
	readonly List<Role> _lobby = new List<Role>();
	readonly Random _random = new Random();
	Role _orphan;
	int _roomCount;

	public Logic(int lobbySeconds, int seats)
	{
		_lobbySeconds = lobbySeconds;
		_seats = seats;
	}

	static T Read<T>(byte[] body)
	{
		return SocketManager.ProtoBuf_Deserialize<T>(body);
	}

	#region HTTP commands

	/// <summary>
	/// One framed HTTP command in, one framed reply out (application/octet-stream), or a server error
	/// text (text/plain) that HttpManager maps to an ErrorType.
	/// </summary>
	public byte[] HandleHttp(byte[] body, out string contentType)
	{
		contentType = "text/plain";
		DataBuffer buffer = new DataBuffer(Math.Max(body.Length, 6));
		buffer.AddBuffer(body, body.Length);
		SocketData data;
		if (!buffer.GetData(out data))
		{
			return System.Text.Encoding.UTF8.GetBytes("Client Error:decode_error");
		}
		lock (this)
		{
			ProtoBuf.IExtensible reply;
			try
			{
				if (data._protocallType == ProtocolCommand.protobuf_Login)
				{
					reply = Login(Read<C2SLogin>(data._data));
				}
				else if (data._protocallType == ProtocolCommand.protobuf_AccountBind)
				{
					reply = AccountBind(Read<C2SAccountBind>(data._data));
				}
				else
				{
					return System.Text.Encoding.UTF8.GetBytes("Logic not handle user cmd!");
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("[http] {0}: {1}", data._protocallType, e.Message);
				return System.Text.Encoding.UTF8.GetBytes("Client Error:decode_error");
			}
			contentType = "application/octet-stream";
			return Program.Frame(data._protocallType, reply);
		}
	}

	/// <summary>
	/// isRegister 1: new account (refused if the name is taken). Account logins: known name and same
	/// password. Fast ("#" guest) and platform logins (the channel SDK's own UI too): found or created.
	/// </summary>
	S2CLogin Login(C2SLogin req)
	{
		Hashtable ht = FCJson.jsonDecode(req.LoginInfo) as Hashtable;
		string method = ht["loginMethod"] as string ?? "";
		string username = ht["username"] as string ?? "";
		string password = ht["password"] as string ?? "";
		bool register = ht["isRegister"] is int && (int)ht["isRegister"] == 1;
		bool accountLogin = method == "Account_EvroLio_UI";
		if (!accountLogin && !register && !username.StartsWith("#"))
		{
			// platform sign-in: the SDK's user (or token) names the account
			username = method + ":" + (username != "" ? username : ht["token"] as string);
		}
		S2CLogin reply = new S2CLogin();
		Account account;
		_accountsByName.TryGetValue(username, out account);
		if (register)
		{
			if (account != null)
			{
				reply.errCode = ErrorCodes.AccountTaken;
				return reply;
			}
			account = NewAccount(username, password, method);
		}
		else if (account == null)
		{
			if (accountLogin)
			{
				reply.errCode = ErrorCodes.WrongPassword;
				return reply;
			}
			account = NewAccount(username, password, method);
		}
		else if (account.password != password)
		{
			reply.errCode = ErrorCodes.WrongPassword;
			return reply;
		}
		reply.accountId = account.id;
		return reply;
	}

	Account NewAccount(string username, string password, string method)
	{
		Account account = new Account { id = _accounts.Count + 1, username = username, password = password, loginMethod = method };
		_accounts[account.id] = account;
		_accountsByName[username] = account;
		return account;
	}

	/// <summary>
	/// Turns the guest account into account/pwd; refused if the guest is unknown or the name taken.
	/// </summary>
	S2CAccountBind AccountBind(C2SAccountBind req)
	{
		S2CAccountBind reply = new S2CAccountBind();
		Account account;
		if (req.guestAccount == null || !_accountsByName.TryGetValue(req.guestAccount, out account))
		{
			reply.errorCode = ErrorCodes.WrongPassword;
		}
		else if (_accountsByName.ContainsKey(req.account))
		{
			reply.errorCode = ErrorCodes.AccountTaken;
		}
		else
		{
			_accountsByName.Remove(account.username);
			account.username = req.account;
			account.password = req.pwd;
			account.loginMethod = "Account_EvroLio_UI";
			_accountsByName[account.username] = account;
		}
		return reply;
	}

	#endregion

	#region TCP commands

	public void Handle(Session s, ProtocolCommand cmd, byte[] body)
	{
		lock (this)
		{
			try
			{
				Dispatch(s, cmd, body);
			}
			catch (Exception e)
			{
				Console.WriteLine("[tcp] {0} failed: {1}", cmd, e);
				Refuse(s, ErrorCodes.BadRequest);
			}
		}
	}

	void Refuse(Session s, int code)
	{
		Console.WriteLine("[tcp] refused: error {0}", code);
		S2CErrorCode msg = new S2CErrorCode();
		msg.errorCode = code;
		s.Send(ProtocolCommand.protobuf_ErrorCode, msg);
	}

	void Bind(Session s, Role role)
	{
		s.role = role;
		s.account = role.account;
		role.session = s;
	}

	/// <summary>
	/// The role of this connection; a fresh connection after a client reconnect takes the role whose
	/// connection dropped last. Refuses (and gives null) when there is none.
	/// </summary>
	Role Need(Session s)
	{
		if (s.role == null && _orphan != null && _orphan.session == null)
		{
			Bind(s, _orphan);
			_orphan = null;
		}
		if (s.role == null)
		{
			Refuse(s, ErrorCodes.NoRole);
			return null;
		}
		s.role.Renew();
		return s.role;
	}

	public void Drop(Session s)
	{
		lock (this)
		{
			if (s.role != null && s.role.session == s)
			{
				s.role.session = null;
				_lobby.Remove(s.role);
				_orphan = s.role;
			}
		}
	}

	void PushProps(Role role)
	{
		S2CUpProps msg = new S2CUpProps();
		foreach (int value in new[] { role.level, role.exp, role.gold, role.diamonds })
		{
			Prop prop = new Prop();
			prop.value = value;
			msg.prop.Add(prop);
		}
		if (role.session != null)
		{
			role.session.Send(ProtocolCommand.protobuf_UpProps, msg);
		}
	}

	/// <summary>
	/// Adds exp and levels up while the level table's expMax for the level is reached (exp is kept
	/// within the level, as the result screens read it).
	/// </summary>
	static void AddExp(Role role, int exp)
	{
		role.exp += exp;
		PlayerLevelData row;
		while (Tables.levels.dataDict.TryGetValue(role.level, out row) && row.expMax > 0 && role.exp >= row.expMax
			&& Tables.levels.dataDict.ContainsKey(role.level + 1))
		{
			role.exp -= row.expMax;
			role.level++;
		}
	}

	void Dispatch(Session s, ProtocolCommand cmd, byte[] body)
	{
		Role role;
		switch (cmd)
		{
			case ProtocolCommand.protobuf_Ping:
				s.Send(cmd, null);
				break;

			case ProtocolCommand.protobuf_GetRoles:
			{
				Account account;
				if (!_accounts.TryGetValue(Read<C2SGetRoles>(body).accountId, out account))
				{
					Refuse(s, ErrorCodes.NoRole);
					break;
				}
				s.account = account;
				S2CGetRoles reply = new S2CGetRoles();
				if (account.role != null)
				{
					Bind(s, account.role);
					reply.roleInfo.Add(account.role.Info());
				}
				s.Send(cmd, reply);
				break;
			}

			case ProtocolCommand.protobuf_CreatRole:
			{
				C2SCreatRole req = Read<C2SCreatRole>(body);
				Account account;
				if (!_accounts.TryGetValue(req.accountId, out account))
				{
					Refuse(s, ErrorCodes.NoRole);
					break;
				}
				if (account.role == null)
				{
					if (string.IsNullOrEmpty(req.nickName))
					{
						Refuse(s, ErrorCodes.NameNotAllowed);
						break;
					}
					if (_roles.Values.Any(r => r.nickName == req.nickName))
					{
						Refuse(s, ErrorCodes.NickNameTaken);
						break;
					}
					role = new Role { roleID = _roles.Count + 1, account = account, nickName = req.nickName };
					role.headIcon = FirstHead(role, 1);
					role.headFrame = FirstHead(role, 2);
					_roles[role.roleID] = role;
					account.role = role;
				}
				Bind(s, account.role);
				S2CCreatRole reply = new S2CCreatRole();
				reply.roleInfo = account.role.Info();
				s.Send(cmd, reply);
				break;
			}

			case ProtocolCommand.protobuf_EnterGame:
			{
				C2SEnterGame req = Read<C2SEnterGame>(body);
				if (!_roles.TryGetValue(req.roleId, out role) || (s.account != null && role.account != s.account))
				{
					Refuse(s, ErrorCodes.NoRole);
					break;
				}
				Bind(s, role);
				role.region = req.serverID;
				S2CEnterGame reply = new S2CEnterGame();
				reply.photonStr = PhotonAppId;
				foreach (string itemID in role.items)
				{
					ItemInfo item = new ItemInfo();
					item.itemID = itemID;
					item.itemType = itemID == role.modelID ? 1 : 0;
					reply.item.Add(item);
				}
				s.Send(cmd, reply);
				break;
			}

			case ProtocolCommand.protobuf_EnterLobby:
			{
				if ((role = Need(s)) == null) break;
				C2SEnterLobby req = Read<C2SEnterLobby>(body);
				role.region = req.serverID;
				if (!_lobby.Contains(role))
				{
					role.lobbyTime = DateTime.Now;
					_lobby.Add(role);
				}
				Role first = _lobby.First(r => r.region == role.region);
				S2CEnterLobby reply = new S2CEnterLobby();
				reply.matchWillTime = Math.Max(0, (int)Math.Ceiling(_lobbySeconds - (DateTime.Now - first.lobbyTime).TotalSeconds));
				s.Send(cmd, reply);
				break;
			}

			case ProtocolCommand.protobuf_LeaveLobby:
				if ((role = Need(s)) == null) break;
				_lobby.Remove(role);
				s.Send(cmd, new S2CLeaveLobby());
				break;

			case ProtocolCommand.protobuf_BattleEnd:
			{
				if ((role = Need(s)) == null) break;
				C2SBattleEnd req = Read<C2SBattleEnd>(body);
				bool win = req.rank == 1;
				int sc = Tables.rankRewards.GetRankRrwardGold(req.rank);
				role.gold += sc;
				AddExp(role, 20 + 10 * req.killNum);
				role.gameSumNum++;
				role.winNum += win ? 1 : 0;
				role.dayWins += win ? 1 : 0;
				role.weekWins += win ? 1 : 0;
				role.dayKills += req.killNum;
				role.weekKills += req.killNum;
				// daily task counters by task kind (TaskData.type) from taskParams "kind:value|..."
				foreach (string pair in (req.taskParams ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] kv = pair.Split(':');
					CountTask(role, int.Parse(kv[0]), int.Parse(kv[1]));
				}
				PushProps(role);
				S2CBattleEnd reply = new S2CBattleEnd();
				reply.sc = sc;
				s.Send(cmd, reply);
				break;
			}

			case ProtocolCommand.protobuf_UnityAD:
			case ProtocolCommand.protobuf_UnityADFinish:
			{
				if ((role = Need(s)) == null) break;
				bool finish = cmd == ProtocolCommand.protobuf_UnityADFinish;
				int type = finish ? Read<C2SSeeUnityAdFinish>(body).type : Read<C2SSeeUnityAd>(body).type;
				int[] amounts = finish ? AdGoldAfter : AdGoldBefore;
				role.gold += type >= 0 && type < amounts.Length ? amounts[type] : 0;
				PushProps(role);
				s.Send(cmd, finish ? (ProtoBuf.IExtensible)new S2CSeeUnityAdFinish() : new S2CSeeUnityAd());
				break;
			}

			case ProtocolCommand.protobuf_UploadData:
			{
				if ((role = Need(s)) == null) break;
				C2SUploadData req = Read<C2SUploadData>(body);
				role.gold = req.gold;
				if (!string.IsNullOrEmpty(req.itemID) && !role.items.Contains(req.itemID))
				{
					role.items.Add(req.itemID);
				}
				if (req.useType == 1 && !string.IsNullOrEmpty(req.itemID))
				{
					role.modelID = req.itemID;
				}
				PushProps(role);
				s.Send(cmd, new S2CUploadData());
				break;
			}

			case ProtocolCommand.protobuf_BuyItem:
			{
				if ((role = Need(s)) == null) break;
				int shopID = Read<C2SBuyItem>(body).itemID;
				ShopInfoData row = Tables.shop.dataList.FirstOrDefault(r => r.id == shopID);
				if (row == null)
				{
					Refuse(s, ErrorCodes.NotOwned);
					break;
				}
				if (role.items.Contains(row.itemID))
				{
					Refuse(s, ErrorCodes.AlreadyOwned);
					break;
				}
				if (role.gold < row.price)
				{
					Refuse(s, ErrorCodes.GoldShort);
					break;
				}
				role.gold -= row.price;
				role.items.Add(row.itemID);
				role.modelID = row.itemID;
				PushProps(role);
				s.Send(cmd, new S2CBuyItem());
				break;
			}

			case ProtocolCommand.protobuf_UseItem:
			{
				if ((role = Need(s)) == null) break;
				string itemID = Read<C2SUseItem>(body).itemID;
				if (!role.items.Contains(itemID))
				{
					Refuse(s, ErrorCodes.NotOwned);
					break;
				}
				role.modelID = itemID;
				s.Send(cmd, new S2CUseItem());
				break;
			}

			case ProtocolCommand.protobuf_ChangeNickName:
			{
				if ((role = Need(s)) == null) break;
				string nickName = Read<C2SChangeNickName>(body).nickName;
				int cost = Tables.ConfigInt("fix_name_need_gold", 0);
				if (string.IsNullOrEmpty(nickName))
				{
					Refuse(s, ErrorCodes.NameNotAllowed);
					break;
				}
				if (_roles.Values.Any(r => r != role && r.nickName == nickName))
				{
					Refuse(s, ErrorCodes.NickNameTaken);
					break;
				}
				if (role.gold < cost)
				{
					Refuse(s, ErrorCodes.GoldShort);
					break;
				}
				role.gold -= cost;
				role.nickName = nickName;
				PushProps(role);
				s.Send(cmd, new S2CChangeNickName());
				break;
			}

			case ProtocolCommand.protobuf_GetHeadIconInfo:
			{
				if ((role = Need(s)) == null) break;
				S2CGetHeadIconInfo reply = new S2CGetHeadIconInfo();
				foreach (PortraitData p in OwnedHeads(role, 1))
				{
					HeadIconState head = new HeadIconState();
					head.itemID = p.itemID;
					head.state = p.itemID == role.headIcon ? 1 : 0;
					reply.headIconInfos.Add(head);
				}
				s.Send(cmd, reply);
				break;
			}

			case ProtocolCommand.protobuf_ChangeHeadIcon:
			{
				if ((role = Need(s)) == null) break;
				string itemID = Read<C2SChangeHeadIcon>(body).itemID;
				if (!OwnedHeads(role, 1).Any(p => p.itemID == itemID))
				{
					Refuse(s, ErrorCodes.NotOwned);
					break;
				}
				role.headIcon = itemID;
				s.Send(cmd, new S2CChangeHeadIcon());
				break;
			}

			case ProtocolCommand.protobuf_GetHeadFrameInfo:
			{
				if ((role = Need(s)) == null) break;
				S2CGetHeadFrameInfo reply = new S2CGetHeadFrameInfo();
				foreach (PortraitData p in OwnedHeads(role, 2))
				{
					HeadFrameState head = new HeadFrameState();
					head.itemID = p.itemID;
					head.state = p.itemID == role.headFrame ? (int)system_headframe_sResult.UseAble : 0;
					reply.headFrameInfos.Add(head);
				}
				s.Send(cmd, reply);
				break;
			}

			case ProtocolCommand.protobuf_ChangeHeadFrame:
			{
				if ((role = Need(s)) == null) break;
				string itemID = Read<C2SChangeHeadFrame>(body).itemID;
				if (!OwnedHeads(role, 2).Any(p => p.itemID == itemID))
				{
					Refuse(s, ErrorCodes.NotOwned);
					break;
				}
				role.headFrame = itemID;
				// empty: the client also decodes this reply as S2CGetHeadFrameInfo
				s.Send(cmd, null);
				break;
			}

			case ProtocolCommand.protobuf_TaskInfo:
			{
				if ((role = Need(s)) == null) break;
				S2CTaskInfo reply = new S2CTaskInfo();
				reply.activityCount = role.activity;
				reply.boxIDs.AddRange(role.claimedBoxes);
				foreach (TaskData task in Tables.tasks.GetTaskList(Read<C2STaskInfo>(body).type))
				{
					ProtoCode.TaskInfo info = new ProtoCode.TaskInfo();
					info.id = task.id;
					info.curCount = Math.Min(TaskCount(role, task.type), task.count);
					info.state = TaskState(role, task);
					reply.taskInfos.Add(info);
				}
				s.Send(cmd, reply);
				break;
			}

			case ProtocolCommand.protobuf_GetReward:
			{
				if ((role = Need(s)) == null) break;
				C2SGetReward req = Read<C2SGetReward>(body);
				if (req.type == 1)
				{
					LivenessData box = Tables.liveness.dataList.FirstOrDefault(b => b.id == req.id);
					if (box == null || role.claimedBoxes.Contains(box.id) || role.activity < box.activeValue)
					{
						Refuse(s, ErrorCodes.NotClaimable);
						break;
					}
					role.claimedBoxes.Add(box.id);
					foreach (AwardData award in box.awardList)
					{
						Award(role, award.itemID, award.amount);
					}
				}
				else
				{
					TaskData task = Tables.tasks.dataList.FirstOrDefault(t => t.id == req.id);
					if (task == null || TaskState(role, task) != 1)
					{
						Refuse(s, ErrorCodes.NotClaimable);
						break;
					}
					role.claimedTasks.Add(task.id);
					role.activity += task.activeValue;
					role.gold += task.money;
					role.diamonds += task.diamond;
					AddExp(role, task.exp);
				}
				PushProps(role);
				S2CGetReward reply = new S2CGetReward();
				reply.type = req.type;
				s.Send(cmd, reply);
				break;
			}

			case ProtocolCommand.protobuf_ChangePhotonServer:
			{
				if ((role = Need(s)) == null) break;
				role.region = Read<C2SChangeServerID>(body).serverID;
				S2CChangeServerID reply = new S2CChangeServerID();
				reply.photonStr = PhotonAppId;
				s.Send(cmd, reply);
				break;
			}

			case ProtocolCommand.protobuf_GetCurrentRank:
			{
				if ((role = Need(s)) == null) break;
				S2CGetCurrentRank reply = new S2CGetCurrentRank();
				reply.type = Read<C2SGetCurrentRank>(body).type;
				// today wins, today kills, week wins, week kills: place among all roles, 0 = unranked
				reply.rank.Add(Place(role, r => r.dayWins));
				reply.rank.Add(Place(role, r => r.dayKills));
				reply.rank.Add(Place(role, r => r.weekWins));
				reply.rank.Add(Place(role, r => r.weekKills));
				s.Send(cmd, reply);
				break;
			}

			default:
				// commands with no content (QueryRank and the unused ones): an empty reply
				s.Send(cmd, null);
				break;
		}
	}

	#endregion

	#region Rules

	/// <summary>
	/// Head icons (type 1) or frames (type 2) of portrait.json the role owns: getway 0 = from the
	/// start, getway 1 = from the level in getWayVar; and the one in use.
	/// </summary>
	static IEnumerable<PortraitData> OwnedHeads(Role role, int type)
	{
		int level;
		return Tables.portraits.dataList.Where(p => p.type == type
			&& (p.getway == 0 || (p.getway == 1 && int.TryParse(p.getWayVar, out level) && role.level >= level)
				|| p.itemID == (type == 1 ? role.headIcon : role.headFrame)))
			.OrderBy(p => p.order);
	}

	/// <summary>
	/// A new role's head icon or frame: the first owned by order, else the first of that type.
	/// </summary>
	static string FirstHead(Role role, int type)
	{
		PortraitData p = OwnedHeads(role, type).FirstOrDefault()
			?? Tables.portraits.dataList.Where(d => d.type == type).OrderBy(d => d.order).FirstOrDefault();
		return p == null ? "" : p.itemID;
	}

	static void CountTask(Role role, int kind, int amount)
	{
		role.taskCount[kind] = TaskCount(role, kind) + amount;
	}

	static int TaskCount(Role role, int kind)
	{
		int count;
		return role.taskCount.TryGetValue(kind, out count) ? count : 0;
	}

	/// <summary>
	/// 0 running, 1 claimable, 2 claimed.
	/// </summary>
	static int TaskState(Role role, TaskData task)
	{
		return role.claimedTasks.Contains(task.id) ? 2 : TaskCount(role, task.type) >= task.count ? 1 : 0;
	}

	/// <summary>
	/// An active-box award entry by its item id: jin-bi gold, youqitong exp, zuanshi diamonds,
	/// dian activity.
	/// </summary>
	static void Award(Role role, string itemID, int amount)
	{
		switch (itemID)
		{
			case "jin-bi": role.gold += amount; break;
			case "youqitong": AddExp(role, amount); break;
			case "zuanshi": role.diamonds += amount; break;
			case "dian": role.activity += amount; break;
		}
	}

	int Place(Role role, Func<Role, int> stat)
	{
		foreach (Role r in _roles.Values)
		{
			r.Renew();
		}
		int mine = stat(role);
		return mine == 0 ? 0 : 1 + _roles.Values.Count(r => stat(r) > mine);
	}

	/// <summary>
	/// Every 100 ms: when the first waiting player of a region has waited the lobby countdown, the
	/// waiting players of that region (up to the seats) get BattleBegin for one room, with robots
	/// filling the other seats.
	/// </summary>
	public void Tick()
	{
		lock (this)
		{
			Role first = _lobby.FirstOrDefault();
			if (first == null || (DateTime.Now - first.lobbyTime).TotalSeconds < _lobbySeconds)
			{
				return;
			}
			List<Role> players = _lobby.Where(r => r.region == first.region).Take(_seats).ToList();
			int roomID = ++_roomCount;
			int seed = _random.Next();
			for (int i = 0; i < players.Count; i++)
			{
				Role role = players[i];
				_lobby.Remove(role);
				S2CBattleBegin msg = new S2CBattleBegin();
				msg.roomID = roomID;
				msg.pos = i;
				msg.roomPersonCount = players.Count;
				msg.randomSeed = seed;
				msg.robotCountNum = Math.Max(_seats, players.Count);
				msg.winNum = role.winNum;
				msg.gameSumNum = role.gameSumNum;
				Console.WriteLine("[lobby] room {0}: {1} pos {2}/{3}", roomID, role.nickName, i, players.Count);
				role.session.Send(ProtocolCommand.protobuf_BattleBegin, msg);
			}
		}
	}

	#endregion
}
