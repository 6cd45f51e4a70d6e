// Protocol message: a Vector3 on the wire (the old battle messages).
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Vector3New")]
    public partial class Vector3New : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The three float components default to 0, so an unset instance is the origin.
        /// </summary>
        private float _x;
        private float _y;
        private float _z;
        private IExtension extensionObject;
        
        /// <summary>
        /// FixedSize floats: each component is a one-byte tag plus four bytes, 15 bytes for the
        /// whole vector when no unknown fields are kept.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float x
        {
            get { return _x; }
            set { _x = value; }
        }
        
        /// <summary>
        /// There is no range check: NaN and infinities encode like any other float.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float y
        {
            get { return _y; }
            set { _y = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"z", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float z
        {
            get { return _z; }
            set { _z = value; }
        }

        /// <summary>
        /// Store for tags past 3, kept across round trips.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
