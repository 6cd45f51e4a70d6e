// Protocol message: request of protobuf_ChangeHeadIcon (5020).
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"C2SChangeHeadIcon")]
    public partial class C2SChangeHeadIcon : global::ProtoBuf.IExtensible
    {
        private string _itemID;
        /// <summary>
        /// Keeps wire fields this class does not declare; GetExtensionObject creates it only when
        /// createIfMissing is true.
        /// </summary>
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1 identifies itemID on the wire and has to agree with the server's definition;
        /// strings travel as length-prefixed UTF-8.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"itemID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string itemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
