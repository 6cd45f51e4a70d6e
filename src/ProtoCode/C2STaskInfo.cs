// Protocol message: request of protobuf_TaskInfo (5023): type 1 daily, other weekly/achievement.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2STaskInfo")]
    public partial class C2STaskInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// An unset request sends 0, which by the rule at the top of the file falls under the
        /// non-daily kinds.
        /// </summary>
        private int _type;
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1 as a two's-complement varint, written even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Store for unknown tags, created only when asked for.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
