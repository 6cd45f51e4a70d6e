/*
 * A field-less protobuf-net message that encodes to zero bytes; extensionObject keeps any fields
 * it receives but does not declare.
 */
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CBuyItem")]
    public partial class S2CBuyItem : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
