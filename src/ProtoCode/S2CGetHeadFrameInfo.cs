// Protocol message: reply of protobuf_GetHeadFrameInfo (5021): the unlocked head frames.
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CGetHeadFrameInfo")]
    public partial class S2CGetHeadFrameInfo : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        
        /// <summary>
        /// Never null; an empty reply leaves it empty, and decoding appends HeadFrameState entries
        /// in wire order.
        /// </summary>
        private readonly List<HeadFrameState> _headFrameInfos = new List<HeadFrameState>();
        /// <summary>
        /// Tag 1 holds repeated sub-messages: each HeadFrameState goes out as its own tag plus a
        /// length prefix.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"headFrameInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<HeadFrameState> headFrameInfos
        {
            get { return _headFrameInfos; }
        }

        /// <summary>
        /// Store for tags other than 1.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
