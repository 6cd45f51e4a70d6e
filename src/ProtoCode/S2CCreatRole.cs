// Protocol message: reply of protobuf_CreatRole (5004): the new role.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CCreatRole")]
    public partial class S2CCreatRole : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Nested message; null until it is decoded or assigned.
        /// </summary>
        private RoleInfo _roleInfo;
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1 with DataFormat.Default: the RoleInfo is written as a length-prefixed sub-message
        /// that holds its own tags 1 to 6.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"roleInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public RoleInfo roleInfo
        {
            get { return _roleInfo; }
            set { _roleInfo = value; }
        }

        /// <summary>
        /// Holds unknown tags of the reply itself, not of the nested RoleInfo, which has its own
        /// store.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
