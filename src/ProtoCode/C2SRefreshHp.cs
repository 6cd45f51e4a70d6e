/*
 * Declares two protobuf-net messages, C2SRefreshHp and S2CRefreshHp, that share one layout.
 * playerIndex, skillID and hp are required varints under tags 1 to 3, hitSTR is a required string
 * under tag 4, and isHit is a required bool under tag 5. With identical tags and types, bytes
 * written from either class decode as the other.
 */
using System;
using ProtoBuf;
namespace ProtoCode
{
    /// <remarks>
    /// 发送受击盒HP
    /// </remarks>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SRefreshHp")]
    public partial class C2SRefreshHp : global::ProtoBuf.IExtensible
    {
        private int _playerIndex;
        private int _skillID;
        /// <summary>
        /// hp is a signed int. A negative hp encodes as a ten-byte varint, while values from 0 to
        /// 127 take one byte.
        /// </summary>
        private int _hp;
        private string _hitSTR;
        /// <summary>
        /// Defaults to false; because the field is required, a false value is still written, as the
        /// two bytes 28 00.
        /// </summary>
        private bool _isHit;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"skillID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int skillID
        {
            get { return _skillID; }
            set { _skillID = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int hp
        {
            get { return _hp; }
            set { _hp = value; }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"hitSTR", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string hitSTR
        {
            get { return _hitSTR; }
            set { _hitSTR = value; }
        }
        
        /// <summary>
        /// A bool in the Default format goes out as a one-byte varint, either 0 or 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"isHit", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool isHit
        {
            get { return _isHit; }
            set { _isHit = value; }
        }

        /// <summary>
        /// Unknown fields read from the wire are stored in extensionObject through this method.
        /// They are written back out if the same instance is serialized again.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <remarks>
    /// 发送受击盒HP
    /// </remarks>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CRefreshHp")]
    public partial class S2CRefreshHp : global::ProtoBuf.IExtensible
    {
        private int _playerIndex;
        private int _skillID;
        private int _hp;
        private string _hitSTR;
        private bool _isHit;
        /// <summary>
        /// This extension store is separate from the one in C2SRefreshHp, so copying properties
        /// across does not carry unknown fields with them.
        /// </summary>
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"skillID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int skillID
        {
            get { return _skillID; }
            set { _skillID = value; }
        }
        
        /// <summary>
        /// Has the same tag, type and format as C2SRefreshHp.hp; keep the two in step when changing
        /// either.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int hp
        {
            get { return _hp; }
            set { _hp = value; }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"hitSTR", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string hitSTR
        {
            get { return _hitSTR; }
            set { _hitSTR = value; }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"isHit", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool isHit
        {
            get { return _isHit; }
            set { _isHit = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
