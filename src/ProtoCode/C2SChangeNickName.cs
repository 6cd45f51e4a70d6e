// Protocol message: request of protobuf_ChangeNickName (5017).
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SChangeNickName")]
    public partial class C2SChangeNickName : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Backing store of nickName; it stays null until it is set or read from the wire.
        /// </summary>
        private string _nickName;
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1 with IsRequired, so the field is written on every serialization; a string goes out
        /// length-delimited as UTF-8.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"nickName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickName
        {
            get { return _nickName; }
            set { _nickName = value; }
        }

        /// <summary>
        /// Hands protobuf-net the lazily created store for fields this class does not map.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
