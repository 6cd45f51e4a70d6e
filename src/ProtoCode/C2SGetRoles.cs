// Protocol message: request of protobuf_GetRoles (5003): the roles of an account.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SGetRoles")]
    public partial class C2SGetRoles : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Zero until set, so a request built without it sends accountId 0.
        /// </summary>
        private int _accountId;
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1, required, as a two's-complement varint; ids above 127 take more than one byte and
        /// negative ids take ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"accountId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int accountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }

        /// <summary>
        /// Returns the lazily made store for fields this class does not declare.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
