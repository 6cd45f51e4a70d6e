/*
 * Holds a required string, photonStr, under tag 1 and a repeated list of ItemInfo under tag 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CEnterGame")]
    public partial class S2CEnterGame : global::ProtoBuf.IExtensible
    {
        private string _photonStr;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"photonStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string photonStr
        {
            get { return _photonStr; }
            set { _photonStr = value; }
        }
        
        /// <summary>
        /// The list is read-only and created at construction, so item is never null. protobuf-net
        /// adds decoded entries to it through the getter, each written as its own tag-2 entry, and
        /// an empty list writes nothing.
        /// </summary>
        private readonly List<ItemInfo> _item = new List<ItemInfo>();
        [global::ProtoBuf.ProtoMember(2, Name = @"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ItemInfo> item
        {
            get { return _item; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
