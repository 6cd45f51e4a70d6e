/*
 * Declares two protobuf-net messages, C2SPlayerRoll and S2CPlayerRoll, with the same five required
 * fields. playerIndex and rollRange are varints, rollTime is a fixed four-byte float, and startPos
 * and dir are nested Vector3New values. Because the tags and formats match, bytes written from one
 * class decode as the other. The numeric fields are written even when they are zero.
 */
using System;
using ProtoBuf;
namespace ProtoCode
{
    /// <remarks>
    /// 发送玩家翻滚
    /// </remarks>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SPlayerRoll")]
    public partial class C2SPlayerRoll : global::ProtoBuf.IExtensible
    {
        private int _playerIndex;
        private int _rollRange;
        private float _rollTime;
        /// <summary>
        /// Vector3New is serialized through its own contract and nested under tags 4 and 5. Changes
        /// to that type therefore change the bytes of both roll messages.
        /// </summary>
        private Vector3New _startPos;
        private Vector3New _dir;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }
        
        /// <summary>
        /// rollRange is an int, so fractional ranges cannot be carried. As a varint, a value of 300
        /// takes two bytes, AC 02, after the key byte 0x10.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"rollRange", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rollRange
        {
            get { return _rollRange; }
            set { _rollRange = value; }
        }

        /// <summary>
        /// FixedSize stores the float as exactly four little-endian bytes after the key byte (3
        /// &lt;&lt; 3) | 5 = 0x1D, so rollTime always costs five bytes. For example, 0.5f is
        /// written as 1D 00 00 00 3F.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"rollTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float rollTime
        {
            get { return _rollTime; }
            set { _rollTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"startPos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Vector3New startPos
        {
            get { return _startPos; }
            set { _startPos = value; }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Vector3New dir
        {
            get { return _dir; }
            set { _dir = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <remarks>
    /// 玩家翻滚广播
    /// </remarks>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CPlayerRoll")]
    public partial class S2CPlayerRoll : global::ProtoBuf.IExtensible
    {
        private int _playerIndex;
        private int _rollRange;
        private float _rollTime;
        private Vector3New _startPos;
        private Vector3New _dir;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"rollRange", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rollRange
        {
            get { return _rollRange; }
            set { _rollRange = value; }
        }

        /// <summary>
        /// Must stay FixedSize to match C2SPlayerRoll. A different format on one side changes the
        /// wire type, and the other side can no longer read the field.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"rollTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float rollTime
        {
            get { return _rollTime; }
            set { _rollTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"startPos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Vector3New startPos
        {
            get { return _startPos; }
            set { _startPos = value; }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"dir", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Vector3New dir
        {
            get { return _dir; }
            set { _dir = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
