// Protocol message: one player prop of S2CUpProps, in the order level, exp, gold, slot 3 (tag 1 left for a key).
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Prop")]
    public partial class Prop : global::ProtoBuf.IExtensible
    {
        private int _value;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int value
        {
            get { return _value; }
            set { _value = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
