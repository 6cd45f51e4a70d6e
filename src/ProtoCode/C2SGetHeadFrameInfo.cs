// Protocol message: request of protobuf_GetHeadFrameInfo (5021): no fields.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SGetHeadFrameInfo")]
    public partial class C2SGetHeadFrameInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This is the only member, so a fresh instance encodes to zero bytes unless unknown fields
        /// were read into this store.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Passes the store by ref so that it is created on first use.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
