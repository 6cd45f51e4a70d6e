/*
 * Declares the protobuf-net message classes exchanged with the game server: login, account
 * binding, lobby entry and exit, battle start and end, room creation and a map error code. Each
 * class maps its properties to fixed field tags through ProtoMember.
 * SocketManager.ProtoBuf_Serializer and ProtoBuf_Deserialize turn these objects into and out of
 * the byte payloads it frames. Every class is partial, so further members can be declared in other
 * files, and each implements IExtensible, so fields in incoming data that no member maps are kept
 * rather than dropped.
 */
using System;
using System.ComponentModel;
namespace ProtoCode
{
    // C2SLogin
    [global::ProtoBuf.ProtoContract(Name = @"C2SLogin")]
    [Serializable]
    public partial class C2SLogin : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The public parameterless constructor lets protobuf-net create the instance before it
        /// fills the fields.
        /// </summary>
        public C2SLogin() { }

        /// <summary>
        /// Backing field for tag 1; it stays null until assigned.
        /// </summary>
        private string _LoginInfo;
        /// <summary>
        /// IsRequired makes protobuf-net write the field even when it holds its default value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"LoginInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string LoginInfo
        {
            get { return _LoginInfo; }
            set { _LoginInfo = value; }
        }
        /// <summary>
        /// Holds fields that were present in incoming data but have no member here; it is created
        /// on demand through GetExtensionObject.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface member that protobuf-net calls to reach the extension store; with
        /// createIfMissing false it can return null when nothing has been stored.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // S2CLogin
    [global::ProtoBuf.ProtoContract(Name = @"S2CLogin")]
    [Serializable]
    public partial class S2CLogin : global::ProtoBuf.IExtensible
    {
        public S2CLogin() { }

        /// <summary>
        /// Optional with DefaultValue 0: protobuf-net leaves the field out of the output when it is
        /// 0, and a message without it reads back as 0, so a missing code and a zero code look the
        /// same.
        /// </summary>
        private int _errCode = default(int);
        /// <summary>
        /// TwosComplement stores the int as a plain varint, so negative codes take the full
        /// ten-byte form on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"errCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int errCode
        {
            get { return _errCode; }
            set { _errCode = value; }
        }
        private int _accountId;
        /// <summary>
        /// Tag 2 follows the optional tag 1; the tags, not the declaration order, identify fields
        /// on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"accountId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int accountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // C2SAccountBind
    [global::ProtoBuf.ProtoContract(Name = @"C2SAccountBind")]
    [Serializable]
    public partial class C2SAccountBind : global::ProtoBuf.IExtensible
    {
        public C2SAccountBind() { }

        /// <summary>
        /// C2SAccountBind carries three required strings under tags 1 to 3, each null until
        /// assigned.
        /// </summary>
        private string _guestAccount;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"guestAccount", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string guestAccount
        {
            get { return _guestAccount; }
            set { _guestAccount = value; }
        }

        private string _account;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"account", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string account
        {
            get { return _account; }
            set { _account = value; }
        }

        /// <summary>
        /// Tag 3; like every protobuf string, it is written as length-prefixed UTF-8 bytes.
        /// </summary>
        private string _pwd;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"pwd", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string pwd
        {
            get { return _pwd; }
            set { _pwd = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // S2CAccountBind
    [global::ProtoBuf.ProtoContract(Name = @"S2CAccountBind")]
    [Serializable]
    public partial class S2CAccountBind : global::ProtoBuf.IExtensible
    {
        public S2CAccountBind() { }

        /// <summary>
        /// Unlike S2CLogin.errCode this code is required, so a zero value is still written.
        /// </summary>
        private int _errorCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // C2SEnterLobby
    [global::ProtoBuf.ProtoContract(Name = @"C2SEnterLobby")]
    [Serializable]
    public partial class C2SEnterLobby : global::ProtoBuf.IExtensible
    {
        public C2SEnterLobby() { }

        /// <summary>
        /// serverID and photonStr are required. C2SLeaveLobby uses the same tags and types, so the
        /// bytes of either message also decode as the other.
        /// </summary>
        private int _serverID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"serverID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int serverID
        {
            get { return _serverID; }
            set { _serverID = value; }
        }

        private string _photonStr;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"photonStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string photonStr
        {
            get { return _photonStr; }
            set { _photonStr = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // S2CEnterLobby
    [global::ProtoBuf.ProtoContract(Name = @"S2CEnterLobby")]
    [Serializable]
    public partial class S2CEnterLobby : global::ProtoBuf.IExtensible
    {
        public S2CEnterLobby() { }

        /// <summary>
        /// A single required int under tag 1, written even when 0.
        /// </summary>
        private int _matchWillTime;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"matchWillTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int matchWillTime
        {
            get { return _matchWillTime; }
            set { _matchWillTime = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // C2SLeaveLobby
    [global::ProtoBuf.ProtoContract(Name = @"C2SLeaveLobby")]
    [Serializable]
    public partial class C2SLeaveLobby : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Same field layout as C2SEnterLobby: a required int under tag 1 and a required string
        /// under tag 2.
        /// </summary>
        public C2SLeaveLobby() { }

        private int _serverID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"serverID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int serverID
        {
            get { return _serverID; }
            set { _serverID = value; }
        }

        private string _photonStr;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"photonStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string photonStr
        {
            get { return _photonStr; }
            set { _photonStr = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // S2CLeaveLobby
    [global::ProtoBuf.ProtoContract(Name = @"S2CLeaveLobby")]
    [Serializable]
    public partial class S2CLeaveLobby : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// No fields: an instance serializes to zero bytes, so only the frame around it marks its
        /// arrival.
        /// </summary>
        public S2CLeaveLobby() { }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // S2CBattleBegin
    [global::ProtoBuf.ProtoContract(Name = @"S2CBattleBegin")]
    [Serializable]
    public partial class S2CBattleBegin : global::ProtoBuf.IExtensible
    {
        public S2CBattleBegin() { }

        /// <summary>
        /// Tags 1 to 5 are required and always written; winNum and gameSumNum, under tags 6 and 7,
        /// are optional and default to 0.
        /// </summary>
        private int _roomID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"roomID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int roomID
        {
            get { return _roomID; }
            set { _roomID = value; }
        }

        /// <summary>
        /// Required int under tag 2, written even when 0.
        /// </summary>
        private int _pos;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"pos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pos
        {
            get { return _pos; }
            set { _pos = value; }
        }

        private int _roomPersonCount;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"roomPersonCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int roomPersonCount
        {
            get { return _roomPersonCount; }
            set { _roomPersonCount = value; }
        }

        /// <summary>
        /// Required int under tag 4, so a zero value is still sent.
        /// </summary>
        private int _randomSeed;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"randomSeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int randomSeed
        {
            get { return _randomSeed; }
            set { _randomSeed = value; }
        }

        private int _robotCountNum;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"robotCountNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int robotCountNum
        {
            get { return _robotCountNum; }
            set { _robotCountNum = value; }
        }

        /// <summary>
        /// Optional with DefaultValue 0: a zero value is omitted when written, and an absent tag 6
        /// reads back as 0.
        /// </summary>
        private int _winNum = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"winNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int winNum
        {
            get { return _winNum; }
            set { _winNum = value; }
        }

        /// <summary>
        /// Handled the same way as winNum, under tag 7.
        /// </summary>
        private int _gameSumNum = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"gameSumNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int gameSumNum
        {
            get { return _gameSumNum; }
            set { _gameSumNum = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // C2SBattleEnd
    [global::ProtoBuf.ProtoContract(Name = @"C2SBattleEnd")]
    [Serializable]
    public partial class C2SBattleEnd : global::ProtoBuf.IExtensible
    {
        public C2SBattleEnd() { }

        /// <summary>
        /// rank and killNum are both required ints, under tags 1 and 2.
        /// </summary>
        private int _rank;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }

        private int _killNum;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"killNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int killNum
        {
            get { return _killNum; }
            set { _killNum = value; }
        }

        /// <summary>
        /// Starts as string.Empty and is marked DefaultValue(""), so an empty value is not written
        /// and an absent tag 3 reads back as empty rather than null.
        /// </summary>
        private string _taskParams = string.Empty;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"taskParams", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string taskParams
        {
            get { return _taskParams; }
            set { _taskParams = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // S2CBattleEnd
    [global::ProtoBuf.ProtoContract(Name = @"S2CBattleEnd")]
    [Serializable]
    public partial class S2CBattleEnd : global::ProtoBuf.IExtensible
    {
        public S2CBattleEnd() { }

        /// <summary>
        /// A single required int under tag 1.
        /// </summary>
        private int _sc;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"sc", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sc
        {
            get { return _sc; }
            set { _sc = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // C2SCreateRoom
    [global::ProtoBuf.ProtoContract(Name = @"C2SCreateRoom")]
    [Serializable]
    public partial class C2SCreateRoom : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// No fields: an instance serializes to zero bytes.
        /// </summary>
        public C2SCreateRoom() { }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // S2CCreateRoom
    [global::ProtoBuf.ProtoContract(Name = @"S2CCreateRoom")]
    [Serializable]
    public partial class S2CCreateRoom : global::ProtoBuf.IExtensible
    {
        public S2CCreateRoom() { }

        /// <summary>
        /// Required int under tag 1, written even when 0.
        /// </summary>
        private int _roomID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"roomID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int roomID
        {
            get { return _roomID; }
            set { _roomID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    // S2CMapErrorCode
    [global::ProtoBuf.ProtoContract(Name = @"S2CMapErrorCode")]
    [Serializable]
    public partial class S2CMapErrorCode : global::ProtoBuf.IExtensible
    {
        public S2CMapErrorCode() { }

        /// <summary>
        /// Required int under tag 1; unlike S2CLogin.errCode, a zero code is still written.
        /// </summary>
        private int _errorCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
