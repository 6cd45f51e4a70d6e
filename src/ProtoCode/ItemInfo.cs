// Protocol message: an owned item (S2CEnterGame.item); itemType 1 = in use, 0 = owned.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ItemInfo")]
    public partial class ItemInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Item id as a string, the same type that HeadIconState and HeadFrameState use for itemID.
        /// </summary>
        private string _itemID;
        /// <summary>
        /// Flag held as an int; the file's comment names only the values 1 and 0.
        /// </summary>
        private int _itemType;
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1, length-delimited UTF-8, always written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"itemID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string itemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }
        
        /// <summary>
        /// Tag 2 as a two's-complement varint; 0 is still written because the member is required.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"itemType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int itemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }

        /// <summary>
        /// Keeps unknown fields read from the wire.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
