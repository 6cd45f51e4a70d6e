/*
 * Holds two required integers and an optional string, serialized by protobuf-net under the
 * contract name C2SEnterGame. roleId and serverID are always written as varints under tags 1 and
 * 2, even when zero. version is written only when it differs from its declared default.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SEnterGame")]
    public partial class C2SEnterGame : global::ProtoBuf.IExtensible
    {
        private int _roleId;
        private int _serverID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"roleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int roleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"serverID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int serverID
        {
            get { return _serverID; }
            set { _serverID = value; }
        }

        /// <summary>
        /// Starts as the empty string, so a message read without tag 3 still yields "" rather than
        /// null. Together with DefaultValue(""), an empty value is left off the wire.
        /// </summary>
        private string _version = string.Empty;

        [DefaultValue("")]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string version
        {
            get { return _version; }
            set { _version = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
