// Protocol message: request of protobuf_GetReward (5024): type 1 liveness box, 2 task.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SGetReward")]
    public partial class C2SGetReward : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Backing fields of the two required tags; both default to 0 and are sent as 0 when unset.
        /// </summary>
        private int _type;
        private int _id;
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1, the reward kind, as a two's-complement varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        
        /// <summary>
        /// Tag 2, the id to claim; with the kinds named at the top of the file, type 1 makes it a
        /// box id and type 2 a task id.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Unmapped fields survive a decode and re-encode through this store.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
