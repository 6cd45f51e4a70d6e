/*
 * Declares the protobuf-net message contracts for room entry and exit, loading, fight results and
 * per-player sync of position, rotation, actions, properties, items, weapon display, muzzle
 * effects, shots and durability. Each class only holds data: its properties map to numbered
 * protobuf fields, and it has no logic beyond get and set. Most sync messages come in C2S/S2C
 * pairs that declare the same types under the same tag numbers, so one payload decodes as either
 * class of a pair. Only tag numbers and wire types reach the wire, so properties can be renamed
 * freely but tags and types must match on both peers. Each class also keeps an extension store so
 * that fields it does not declare survive a decode and re-encode.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Lockstep;

namespace ProtoCode
{
    /// <summary>
    /// [Serializable] affects only the .NET runtime serializers, while protobuf-net builds the wire
    /// format from ProtoContract and ProtoMember. This request carries three required fields, and
    /// its reply S2CEnterRoom declares a different field set that also starts with an int at tag 1.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"C2SEnterRoom")]
    public class C2SEnterRoom : IExtensible
    {
        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor while decoding, so
        /// fields start at 0 or null until their tags are read.
        /// </summary>
        public C2SEnterRoom() { }

        private int _roomID;
        /// <summary>
        /// IsRequired makes protobuf-net write the field even when it is 0. Under TwosComplement a
        /// roomID of 300 encodes as key 0x08 followed by the varint bytes 0xAC 0x02, and any
        /// negative value takes ten varint bytes because it is sign-extended to 64 bits.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"roomID", DataFormat = DataFormat.TwosComplement)]
        public int roomID
        {
            get { return _roomID; }
            set { _roomID = value; }
        }

        private int _playerID;
        /// <summary>
        /// Tag 2 as a varint gives the key byte 0x10. Decoding matches fields by tag, so the order
        /// of fields in a payload does not matter.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"playerID", DataFormat = DataFormat.TwosComplement)]
        public int playerID
        {
            get { return _playerID; }
            set { _playerID = value; }
        }

        private RoleInfo _playerInfo;
        /// <summary>
        /// DataFormat.Default writes the RoleInfo as an embedded, length-prefixed message: key 0x1A
        /// (tag 3, wire type 2), then its byte length, then its own fields.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"playerInfo", DataFormat = DataFormat.Default)]
        public RoleInfo playerInfo
        {
            get { return _playerInfo; }
            set { _playerInfo = value; }
        }

        /// <summary>
        /// Starts null. protobuf-net asks for it with createIfMissing set when it meets a tag this
        /// class does not declare, keeps those bytes here and writes them back on the next
        /// serialize.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Explicit interface implementation, so the extension store is reachable only through an
        /// IExtensible reference and stays off the public surface. Extensible.GetExtensionObject
        /// returns the existing store, or creates it lazily when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply to room entry with a single required int. Because C2SEnterRoom also puts an int at tag
    /// 1, decoding one as the other fails silently: roomID would land in matchWillTime and the rest
    /// would go to the extension store.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2CEnterRoom")]
    public class S2CEnterRoom : IExtensible
    {
        public S2CEnterRoom() { }

        private int _matchWillTime;
        /// <summary>
        /// Always written, so a value of 0 still costs two bytes (key 0x08, value 0x00) and reaches
        /// the peer as an explicit zero rather than an absent field.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"matchWillTime", DataFormat = DataFormat.TwosComplement)]
        public int matchWillTime
        {
            get { return _matchWillTime; }
            set { _matchWillTime = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Declares no fields, so a new instance encodes to zero bytes. Only extension data captured
    /// during an earlier decode can make its payload non-empty.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"C2SLeaveRoom")]
    public class C2SLeaveRoom : IExtensible
    {
        public C2SLeaveRoom() { }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Has the same empty shape as C2SLeaveRoom, so an empty payload decodes as either class.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2CLeaveRoom")]
    public class S2CLeaveRoom : IExtensible
    {
        public S2CLeaveRoom() { }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// No C2S counterpart is declared. One message bundles a list of RoleInfo, a player index, a
    /// robot count and a random seed.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2CLoadBegin")]
    public class S2CLoadBegin : IExtensible
    {
        public S2CLoadBegin() { }

        /// <summary>
        /// Readonly and created along with the instance, so it is never null. With no setter,
        /// protobuf-net fills it through the getter while decoding and appends one RoleInfo for
        /// each tag-1 entry it reads.
        /// </summary>
        private readonly List<RoleInfo> _playerInfo = new List<RoleInfo>();
        /// <summary>
        /// Repeated field: each element is written as its own tag-1 length-prefixed entry, with key
        /// 0x0A before each. With no IsRequired, an empty list writes nothing and decodes back to
        /// an empty list.
        /// </summary>
        [ProtoMember(1, Name = @"playerInfo", DataFormat = DataFormat.Default)]
        public List<RoleInfo> playerInfo
        {
            get { return _playerInfo; }
        }

        private int _playerIndex;
        /// <summary>
        /// Required varint at tag 2, written even when it is 0. Index 0 therefore still arrives
        /// explicitly and is not confused with an absent field.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _roomRobotCount;
        /// <summary>
        /// Required varint at tag 3 (key 0x18). A count below 128 costs one value byte.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"roomRobotCount", DataFormat = DataFormat.TwosComplement)]
        public int roomRobotCount
        {
            get { return _roomRobotCount; }
            set { _roomRobotCount = value; }
        }

        private int _randomSeed;
        /// <summary>
        /// Sent as a plain varint under TwosComplement. A negative seed such as -5 costs ten bytes,
        /// while a non-negative seed below 128 costs one. The full int range round-trips unchanged,
        /// so both sides read the same seed value.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"randomSeed", DataFormat = DataFormat.TwosComplement)]
        public int randomSeed
        {
            get { return _randomSeed; }
            set { _randomSeed = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


    /// <summary>
    /// Result summary with three required ints and no C2S counterpart declared.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2CFightEnd")]
    public class S2CFightEnd : IExtensible
    {
        public S2CFightEnd() { }

        private int _rank;
        /// <summary>
        /// All three ints are written even at zero, so an encoded instance is never shorter than
        /// six bytes: one key byte and at least one value byte per field.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"rank", DataFormat = DataFormat.TwosComplement)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }

        private int _gold;
        [ProtoMember(2, IsRequired = true, Name = @"gold", DataFormat = DataFormat.TwosComplement)]
        public int gold
        {
            get { return _gold; }
            set { _gold = value; }
        }

        private int _killCount;
        [ProtoMember(3, IsRequired = true, Name = @"killCount", DataFormat = DataFormat.TwosComplement)]
        public int killCount
        {
            get { return _killCount; }
            set { _killCount = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #region 位置同步
    /// <summary>
    /// Position sync. This class and S2CPlayerPos share tags 1 and 2 with the same types, so the
    /// same bytes decode as either one.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"C2SPlayerPos")]
    public class C2SPlayerPos : IExtensible
    {
        public C2SPlayerPos() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private Vector3New _playerPos;
        /// <summary>
        /// Vector3New goes out as a nested length-prefixed message under key 0x12, and its internal
        /// layout comes from its own contract.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"playerPos", DataFormat = DataFormat.Default)]
        public Vector3New playerPos
        {
            get { return _playerPos; }
            set { _playerPos = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Matches C2SPlayerPos field for field, including tag numbers and data formats. A change to
    /// either class needs the same change in the other, or the two stop decoding each other's
    /// payloads.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2CPlayerPos")]
    public class S2CPlayerPos : IExtensible
    {
        public S2CPlayerPos() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private Vector3New _playerPos;
        [ProtoMember(2, IsRequired = true, Name = @"playerPos", DataFormat = DataFormat.Default)]
        public Vector3New playerPos
        {
            get { return _playerPos; }
            set { _playerPos = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #endregion

    #region 旋转同步
    /// <summary>
    /// Rotation sync, with the same two-field shape as the position pair: a varint index at tag 1
    /// and a nested message at tag 2.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"C2SPlayerRotation")]
    public class C2SPlayerRotation : IExtensible
    {
        public C2SPlayerRotation() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private QuaternionNew _playerRot;
        /// <summary>
        /// QuaternionNew is encoded as an embedded length-prefixed message, so its size depends on
        /// its own fields rather than on this class.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"playerRot", DataFormat = DataFormat.Default)]
        public QuaternionNew playerRot
        {
            get { return _playerRot; }
            set { _playerRot = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Matches C2SPlayerRotation tag for tag, so the bytes decode either way.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2CPlayerRotation")]
    public class S2CPlayerRotation : IExtensible
    {
        public S2CPlayerRotation() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private QuaternionNew _playerRot;
        [ProtoMember(2, IsRequired = true, Name = @"playerRot", DataFormat = DataFormat.Default)]
        public QuaternionNew playerRot
        {
            get { return _playerRot; }
            set { _playerRot = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion

    #region 动作同步
    /// <summary>
    /// Action sync. actionID is an opaque int here: the contract puts no range on it, so any int
    /// round-trips, and negative values cost ten bytes.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"C2SPlayerAction")]
    public class C2SPlayerAction : IExtensible
    {
        public C2SPlayerAction() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _actionID;
        [ProtoMember(2, IsRequired = true, Name = @"actionID", DataFormat = DataFormat.TwosComplement)]
        public int actionID
        {
            get { return _actionID; }
            set { _actionID = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Matches C2SPlayerAction field for field under the same tags.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2CPlayerAction")]
    public class S2CPlayerAction : IExtensible
    {
        public S2CPlayerAction() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _actionID;
        [ProtoMember(2, IsRequired = true, Name = @"actionID", DataFormat = DataFormat.TwosComplement)]
        public int actionID
        {
            get { return _actionID; }
            set { _actionID = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion

    #region 属性同步 通用
    /// <summary>
    /// Carries one key/value pair per message, so updating several properties takes one message
    /// each. The key and the value are both required varints.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"C2SPlayerProp")]
    public class C2SPlayerProp : IExtensible
    {
        public C2SPlayerProp() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _propKey;
        [ProtoMember(2, IsRequired = true, Name = @"propKey", DataFormat = DataFormat.TwosComplement)]
        public int propKey
        {
            get { return _propKey; }
            set { _propKey = value; }
        }

        private int _propValue;
        /// <summary>
        /// Negative values are allowed but take ten bytes under TwosComplement. For example, -1
        /// encodes as nine 0xFF bytes followed by 0x01.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"propValue", DataFormat = DataFormat.TwosComplement)]
        public int propValue
        {
            get { return _propValue; }
            set { _propValue = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Matches C2SPlayerProp at tags 1 to 3, so the same three-varint payload decodes as either
    /// class.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2CPlayerProp")]
    public class S2CPlayerProp : IExtensible
    {
        public S2CPlayerProp() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _propKey;
        [ProtoMember(2, IsRequired = true, Name = @"propKey", DataFormat = DataFormat.TwosComplement)]
        public int propKey
        {
            get { return _propKey; }
            set { _propKey = value; }
        }

        private int _propValue;
        [ProtoMember(3, IsRequired = true, Name = @"propValue", DataFormat = DataFormat.TwosComplement)]
        public int propValue
        {
            get { return _propValue; }
            set { _propValue = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion

    #region 物品同步
    /// <summary>
    /// Six required fields that cover the varint, length-prefixed and nested-message encodings. The
    /// key bytes are 0x08, 0x10, 0x1A, 0x22, 0x28 and 0x30 for tags 1 to 6.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"C2SPutItem")]
    public class C2SPutItem : IExtensible
    {
        public C2SPutItem() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _id;
        /// <summary>
        /// An int identifier kept apart from the string itemId. C2SRemoveItem carries only
        /// playerIndex and this id, not itemId.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _itemId;
        /// <summary>
        /// Encoded as length-prefixed UTF-8 under key 0x1A. An empty string still writes the key
        /// and a zero length byte.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"itemId", DataFormat = DataFormat.Default)]
        public string itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        private Vector3New _itemPos;
        /// <summary>
        /// Nested Vector3New under tag 4 (key 0x22), written as an embedded length-prefixed
        /// message.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"itemPos", DataFormat = DataFormat.Default)]
        public Vector3New itemPos
        {
            get { return _itemPos; }
            set { _itemPos = value; }
        }

        private int _num;
        [ProtoMember(5, IsRequired = true, Name = @"num", DataFormat = DataFormat.TwosComplement)]
        public int num
        {
            get { return _num; }
            set { _num = value; }
        }

        private bool _isDropItem;
        /// <summary>
        /// A bool travels as a varint 0 or 1 under key 0x30. Because the field is required, false
        /// is written too rather than left out.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"isDropItem", DataFormat = DataFormat.Default)]
        public bool isDropItem
        {
            get { return _isDropItem; }
            set { _isDropItem = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Matches C2SPutItem across all six tags, so the payloads decode either way.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2CPutItem")]
    public class S2CPutItem : IExtensible
    {
        public S2CPutItem() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _id;
        [ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _itemId;
        [ProtoMember(3, IsRequired = true, Name = @"itemId", DataFormat = DataFormat.Default)]
        public string itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        private Vector3New _itemPos;
        [ProtoMember(4, IsRequired = true, Name = @"itemPos", DataFormat = DataFormat.Default)]
        public Vector3New itemPos
        {
            get { return _itemPos; }
            set { _itemPos = value; }
        }

        private int _num;
        [ProtoMember(5, IsRequired = true, Name = @"num", DataFormat = DataFormat.TwosComplement)]
        public int num
        {
            get { return _num; }
            set { _num = value; }
        }

        private bool _isDropItem;
        [ProtoMember(6, IsRequired = true, Name = @"isDropItem", DataFormat = DataFormat.Default)]
        public bool isDropItem
        {
            get { return _isDropItem; }
            set { _isDropItem = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The smallest item message: two required ints, so an encoded instance is at least four bytes.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"C2SRemoveItem")]
    public class C2SRemoveItem : IExtensible
    {
        public C2SRemoveItem() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _id;
        [ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Matches C2SRemoveItem at tags 1 and 2.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2CRemoveItem")]
    public class S2CRemoveItem : IExtensible
    {
        public S2CRemoveItem() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _id;
        [ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion

    /// <summary>
    /// Combines a string item identifier with sex as an int. The contract puts no range on sex, so
    /// any int round-trips.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"C2SShowCurWeaponModel")]
    public class C2SShowCurWeaponModel : IExtensible
    {
        public C2SShowCurWeaponModel() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private string _itemId;
        /// <summary>
        /// Length-prefixed UTF-8 at tag 2 (key 0x12). The same itemId field sits at tag 3 in the
        /// put-item messages, so the tag numbers of these two message kinds are not
        /// interchangeable.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"itemId", DataFormat = DataFormat.Default)]
        public string itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        private int _sex;
        [ProtoMember(3, IsRequired = true, Name = @"sex", DataFormat = DataFormat.TwosComplement)]
        public int sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Matches C2SShowCurWeaponModel at tags 1 to 3.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2CShowCurWeaponModel")]
    public class S2CShowCurWeaponModel : IExtensible
    {
        public S2CShowCurWeaponModel() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private string _itemId;
        [ProtoMember(2, IsRequired = true, Name = @"itemId", DataFormat = DataFormat.Default)]
        public string itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        private int _sex;
        [ProtoMember(3, IsRequired = true, Name = @"sex", DataFormat = DataFormat.TwosComplement)]
        public int sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Two required varints, an index and a skill id, which is at least four bytes once encoded.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"C2SOpenMuzzleEffect")]
    public class C2SOpenMuzzleEffect : IExtensible
    {
        public C2SOpenMuzzleEffect() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _skillID;
        [ProtoMember(2, IsRequired = true, Name = @"skillID", DataFormat = DataFormat.TwosComplement)]
        public int skillID
        {
            get { return _skillID; }
            set { _skillID = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Matches C2SOpenMuzzleEffect tag for tag.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2COpenMuzzleEffect")]
    public class S2COpenMuzzleEffect : IExtensible
    {
        public S2COpenMuzzleEffect() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _skillID;
        [ProtoMember(2, IsRequired = true, Name = @"skillID", DataFormat = DataFormat.TwosComplement)]
        public int skillID
        {
            get { return _skillID; }
            set { _skillID = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The only pair in the file with a float field. The direction and scope position are nested
    /// Vector3New messages at tags 3 and 4 (keys 0x1A and 0x22).
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"C2SShootBullet")]
    public class C2SShootBullet : IExtensible
    {
        public C2SShootBullet() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _bulletID;
        [ProtoMember(2, IsRequired = true, Name = @"bulletID", DataFormat = DataFormat.TwosComplement)]
        public int bulletID
        {
            get { return _bulletID; }
            set { _bulletID = value; }
        }

        private Vector3New _bulletDir;
        [ProtoMember(3, IsRequired = true, Name = @"bulletDir", DataFormat = DataFormat.Default)]
        public Vector3New bulletDir
        {
            get { return _bulletDir; }
            set { _bulletDir = value; }
        }

        private Vector3New _scopePos;
        [ProtoMember(4, IsRequired = true, Name = @"scopePos", DataFormat = DataFormat.Default)]
        public Vector3New scopePos
        {
            get { return _scopePos; }
            set { _scopePos = value; }
        }

        private float _sniperRange;
        /// <summary>
        /// FixedSize writes the float as wire type 5 under key 0x2D, followed by four little-endian
        /// bytes. Both 0.5f and 1000f therefore cost five bytes, and because the field is required,
        /// 0f is still sent.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"sniperRange", DataFormat = DataFormat.FixedSize)]
        public float sniperRange
        {
            get { return _sniperRange; }
            set { _sniperRange = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Matches C2SShootBullet, including FixedSize on sniperRange; both sides must keep that
    /// format, since a varint-encoded float would not decode here.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"S2CShootBullet")]
    public class S2CShootBullet : IExtensible
    {
        public S2CShootBullet() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private int _bulletID;
        [ProtoMember(2, IsRequired = true, Name = @"bulletID", DataFormat = DataFormat.TwosComplement)]
        public int bulletID
        {
            get { return _bulletID; }
            set { _bulletID = value; }
        }

        private Vector3New _bulletDir;
        [ProtoMember(3, IsRequired = true, Name = @"bulletDir", DataFormat = DataFormat.Default)]
        public Vector3New bulletDir
        {
            get { return _bulletDir; }
            set { _bulletDir = value; }
        }

        private Vector3New _scopePos;
        [ProtoMember(4, IsRequired = true, Name = @"scopePos", DataFormat = DataFormat.Default)]
        public Vector3New scopePos
        {
            get { return _scopePos; }
            set { _scopePos = value; }
        }

        private float _sniperRange;
        [ProtoMember(5, IsRequired = true, Name = @"sniperRange", DataFormat = DataFormat.FixedSize)]
        public float sniperRange
        {
            get { return _sniperRange; }
            set { _sniperRange = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// No S2C counterpart is declared. It reports one int durability together with a player index
    /// and a string item identifier.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"C2SRefreshDurability")]
    public class C2SRefreshDurability : IExtensible
    {
        public C2SRefreshDurability() { }

        private int _playerIndex;
        [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        private string _itemId;
        [ProtoMember(2, IsRequired = true, Name = @"itemId", DataFormat = DataFormat.Default)]
        public string itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        private int _durability;
        /// <summary>
        /// Required varint at tag 3 (key 0x18), so a durability of 0 is sent explicitly, and
        /// negative values cost ten bytes.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"durability", DataFormat = DataFormat.TwosComplement)]
        public int durability
        {
            get { return _durability; }
            set { _durability = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
