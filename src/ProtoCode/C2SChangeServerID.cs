// Protocol message: request of protobuf_ChangePhotonServer (5025): serverID is an EnumPhotonRegion.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SChangeServerID")]
    public partial class C2SChangeServerID : global::ProtoBuf.IExtensible
    {
        private int _serverID;
        private string _photonStr;
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1 as a two's-complement varint: a small non-negative id takes one byte after the
        /// tag, a negative value takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"serverID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int serverID
        {
            get { return _serverID; }
            set { _serverID = value; }
        }
        
        /// <summary>
        /// Tag 2 is required like serverID, so both fields go out on every send; the string is
        /// length-delimited UTF-8.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"photonStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string photonStr
        {
            get { return _photonStr; }
            set { _photonStr = value; }
        }

        /// <summary>
        /// Unknown tags read on decode are kept here and written back when the message is encoded
        /// again.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
