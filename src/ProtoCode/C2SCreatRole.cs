// Protocol message: request of protobuf_CreatRole (5004).
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SCreatRole")]
    public partial class C2SCreatRole : global::ProtoBuf.IExtensible
    {
        private int _accountId;
        private string _nickName;
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1 as a two's-complement varint; an id up to 127 fits in one byte, 128 needs two.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"accountId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int accountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }
        
        /// <summary>
        /// Tag 2 is written even when empty; an empty string encodes as the tag plus a zero length.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"nickName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickName
        {
            get { return _nickName; }
            set { _nickName = value; }
        }

        /// <summary>
        /// Lets protobuf-net keep and re-emit any field tags this class does not declare.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
