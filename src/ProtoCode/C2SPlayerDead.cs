/*
 * Declares two protobuf-net messages with the same five-field layout: three required varint
 * integers under tags 1 to 3, then two required strings under tags 4 and 5. Contract names are not
 * written to the wire and the tags and types match, so bytes written from C2SPlayerDead decode as
 * S2CPlayerDead and the reverse. Each class keeps any undeclared incoming fields in its own
 * extensionObject, so they survive a decode and re-encode.
 */
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SPlayerDead")]
    public partial class C2SPlayerDead : global::ProtoBuf.IExtensible
    {
        private int _playerIndex;
        private int _killerID;
        private int _skillID;
        /// <summary>
        /// These string fields have no initializer, so a newly constructed message holds null in
        /// hitSTR and killName until they are set.
        /// </summary>
        private string _hitSTR;
        private string _killName;
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag numbers, not property names, identify fields on the wire. Changing a tag here
        /// without the same change in S2CPlayerDead breaks decoding between the two, while renaming
        /// the property does not.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"killerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int killerID
        {
            get { return _killerID; }
            set { _killerID = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"skillID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int skillID
        {
            get { return _skillID; }
            set { _skillID = value; }
        }
        
        /// <summary>
        /// The Default format for a string writes a length prefix followed by UTF-8 bytes; the key
        /// byte for tag 4 is (4 &lt;&lt; 3) | 2 = 0x22.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"hitSTR", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string hitSTR
        {
            get { return _hitSTR; }
            set { _hitSTR = value; }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"killName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string killName
        {
            get { return _killName; }
            set { _killName = value; }
        }

        /// <summary>
        /// The explicit interface implementation keeps this method off the public surface.
        /// protobuf-net calls it when it meets unknown fields, and passing by ref lets the helper
        /// create and store the extension object on first use.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CPlayerDead")]
    public partial class S2CPlayerDead : global::ProtoBuf.IExtensible
    {
        private int _playerIndex;
        private int _killerID;
        private int _skillID;
        private string _hitSTR;
        private string _killName;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"killerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int killerID
        {
            get { return _killerID; }
            set { _killerID = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"skillID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int skillID
        {
            get { return _skillID; }
            set { _skillID = value; }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"hitSTR", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string hitSTR
        {
            get { return _hitSTR; }
            set { _hitSTR = value; }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"killName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string killName
        {
            get { return _killName; }
            set { _killName = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
