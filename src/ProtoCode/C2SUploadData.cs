/*
 * Holds five required fields under protobuf-net. roleId, gold, shopID and useType are varints, and
 * itemID is a length-prefixed string under tag 4. The numeric fields are written even when they
 * are zero.
 */
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SUploadData")]
    public partial class C2SUploadData : global::ProtoBuf.IExtensible
    {
        private int _roleId;
        private int _gold;
        private int _shopID;
        /// <summary>
        /// itemID is a string here, whereas C2SBuyItem carries its itemID as an int. Values cannot
        /// be moved between the two messages without a conversion.
        /// </summary>
        private string _itemID;
        private int _useType;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"roleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int roleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }
        
        /// <summary>
        /// gold is a signed 32-bit int, so its largest value is 2147483647. A negative gold encodes
        /// as a ten-byte varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gold
        {
            get { return _gold; }
            set { _gold = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"shopID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int shopID
        {
            get { return _shopID; }
            set { _shopID = value; }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"itemID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string itemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"useType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int useType
        {
            get { return _useType; }
            set { _useType = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
