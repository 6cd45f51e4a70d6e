/*
 * Declares four protobuf-net messages that have no fields: C2SPlayerLoaded, S2CFightBegin,
 * C2SPlayerPing and S2CPlayerPing. Each encodes to zero bytes, so nothing in their content tells
 * them apart. Each holds an extensionObject, so fields it receives but does not declare are kept
 * rather than dropped when read.
 */
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SPlayerLoaded")]
    public partial class C2SPlayerLoaded : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CFightBegin")]
    public partial class S2CFightBegin : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        /// <summary>
        /// Has the same shape as the other field-less messages here. A member added later needs a
        /// tag number of 1 or higher.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SPlayerPing")]
    public partial class C2SPlayerPing : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CPlayerPing")]
    public partial class S2CPlayerPing : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
