/*
 * Carries one required integer, errorCode, under tag 1, written even when it is 0. For example, an
 * errorCode of 5 encodes as 08 05, and a negative code takes eleven bytes in total.
 */
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CErrorCode")]
    public partial class S2CErrorCode : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
