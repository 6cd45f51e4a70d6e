// Protocol message: reply of protobuf_GetReward (5024).
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CGetReward")]
    public partial class S2CGetReward : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The only field of the reply, a required int that uses the same tag 1 and type as
        /// C2SGetReward.type.
        /// </summary>
        private int _type;
        private IExtension extensionObject;
        
        /// <summary>
        /// Two's-complement varint, written even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Holds any further tags the reply carries.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
