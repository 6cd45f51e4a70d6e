// Protocol message: element of S2CGetHeadIconInfo.headIconInfos; state 1 = in use.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"HeadIconState")]
    public partial class HeadIconState : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Icon item id, sent as a string.
        /// </summary>
        private string _itemID;
        /// <summary>
        /// Plain int; no enum backs it here, unlike the state of HeadFrameState.
        /// </summary>
        private int _state;
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1, required, length-delimited UTF-8.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"itemID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string itemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }
        
        /// <summary>
        /// Tag 2 as a two's-complement varint; a state of 1 encodes in one byte after the tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Store of unmapped fields for round trips.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
