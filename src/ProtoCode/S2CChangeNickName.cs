// Protocol message: reply of protobuf_ChangeNickName (5017): no fields.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CChangeNickName")]
    public partial class S2CChangeNickName : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The reply declares no fields, so every tag it brings is kept in this store.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// The store is made only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
