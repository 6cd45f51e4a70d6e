// Protocol message: reply of protobuf_GetRoles (5003): empty list when the account has no role yet.
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CGetRoles")]
    public partial class S2CGetRoles : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        
        /// <summary>
        /// Created up front, so roleInfo is never null; a reply without roles shows up as Count 0,
        /// not as null.
        /// </summary>
        private readonly List<RoleInfo> _roleInfo = new List<RoleInfo>();
        /// <summary>
        /// Tag 1 is repeated: one length-prefixed RoleInfo per role, appended in wire order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"roleInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<RoleInfo> roleInfo
        {
            get { return _roleInfo; }
        }

        /// <summary>
        /// Unknown tags of the list message itself.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
