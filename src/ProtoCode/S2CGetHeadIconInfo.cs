// Protocol message: reply of protobuf_GetHeadIconInfo (5019): the unlocked head icons.
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CGetHeadIconInfo")]
    public partial class S2CGetHeadIconInfo : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        
        /// <summary>
        /// Readonly and never null; a reply with no icons decodes to Count 0.
        /// </summary>
        private readonly List<HeadIconState> _headIconInfos = new List<HeadIconState>();
        /// <summary>
        /// Tag 1 repeats once per HeadIconState, each a length-prefixed sub-message with its itemID
        /// and state.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"headIconInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<HeadIconState> headIconInfos
        {
            get { return _headIconInfos; }
        }

        /// <summary>
        /// Unmapped tags are kept here for round trips.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
