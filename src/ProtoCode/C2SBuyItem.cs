/*
 * Carries a single item identifier, serialized by protobuf-net under the contract name C2SBuyItem.
 * Its one field goes out as a varint under tag 1, so an itemID of 150 is encoded as the bytes 08
 * 96 01.
 */
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SBuyItem")]
    public partial class C2SBuyItem : global::ProtoBuf.IExtensible
    {
        private int _itemID;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"itemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int itemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
