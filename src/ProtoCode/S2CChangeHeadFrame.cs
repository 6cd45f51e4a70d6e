// Protocol message: reply of protobuf_ChangeHeadFrame (5022): no fields (UIChangeHeadFrame decodes it as S2CGetHeadFrameInfo).
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CChangeHeadFrame")]
    public partial class S2CChangeHeadFrame : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
