// Protocol message: reply of protobuf_GetCurrentRank (5027): four ranks, 0 = unranked.
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CGetCurrentRank")]
    public partial class S2CGetCurrentRank : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The rank type of the reply, sent as a required varint.
        /// </summary>
        private int _type;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        
        /// <summary>
        /// Created up front and readonly, so rank is never null; its Count is whatever was on the
        /// wire, so check it before reading index 3.
        /// </summary>
        private readonly List<int> _rank = new List<int>();
        /// <summary>
        /// Tag 2 is repeated and unpacked, so each entry carries its own tag: [0, 5, 0, 12] costs
        /// eight bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> rank
        {
            get { return _rank; }
        }

        /// <summary>
        /// Store for tags other than 1 and 2.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
