/*
 * Holds three required fields: playerIndex as a varint under tag 1, itemId as a length-prefixed
 * string under tag 2, and durability as a varint under tag 3.
 */
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CRefreshDurability")]
    public partial class S2CRefreshDurability : global::ProtoBuf.IExtensible
    {
        private int _playerIndex;
        /// <summary>
        /// Spelled itemId here rather than itemID as in the other messages. Only the tag reaches
        /// the wire, so the spelling matters to C# callers alone.
        /// </summary>
        private string _itemId;
        /// <summary>
        /// A durability of 0 is still sent, as 18 00, because the field is required.
        /// </summary>
        private int _durability;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"itemId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"durability", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int durability
        {
            get { return _durability; }
            set { _durability = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
