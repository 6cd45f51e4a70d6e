// Protocol message: reply of protobuf_ChangePhotonServer (5025): the Photon app id to use.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CChangeServerID")]
    public partial class S2CChangeServerID : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null until decoded; this is the reply's single required string.
        /// </summary>
        private string _photonStr;
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1 here but tag 2 in C2SChangeServerID, so the request and reply layouts differ even
        /// for the field of the same name.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"photonStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string photonStr
        {
            get { return _photonStr; }
            set { _photonStr = value; }
        }

        /// <summary>
        /// Keeps unmapped fields for re-encoding.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
