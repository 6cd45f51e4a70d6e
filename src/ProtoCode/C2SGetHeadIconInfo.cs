// Protocol message: request of protobuf_GetHeadIconInfo (5019): no fields.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SGetHeadIconInfo")]
    public partial class C2SGetHeadIconInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// No fields are declared, so a fresh instance serializes to an empty payload; only unknown
        /// fields kept here would add bytes.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// With createIfMissing false the store stays null when nothing was stored.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
