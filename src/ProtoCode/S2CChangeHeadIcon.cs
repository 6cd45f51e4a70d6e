// Protocol message: reply of protobuf_ChangeHeadIcon (5020): no fields.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CChangeHeadIcon")]
    public partial class S2CChangeHeadIcon : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Sole member: no fields are declared, so any tags in the reply end up in this store.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Created on demand; passing false returns null when the reply had no extra tags.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
