/*
 * Holds eight required integers under tags 1 to 8, each encoded as a plain varint and written even
 * when zero. The smallest possible message is therefore sixteen bytes: one key byte and one zero
 * byte per field.
 */
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CPoisonRing")]
    public partial class S2CPoisonRing : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The backing fields are reached only through the tagged properties below. Each property's
        /// tag number, not its position in the class, fixes its identity and order on the wire.
        /// </summary>
        private int _total;
        private int _id;
        private int _motionlessTime;
        private int _mobileTime;
        /// <summary>
        /// A negative time or value costs ten bytes after its key, compared with one to five bytes
        /// for a non-negative one.
        /// </summary>
        private int _hurtTime;
        private int _hurtValue;
        /// <summary>
        /// radius and nextRadius are whole numbers. A radius of 1000 is sent as the key 0x38
        /// followed by E8 07.
        /// </summary>
        private int _radius;
        private int _nextRadius;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"total", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int total
        {
            get { return _total; }
            set { _total = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"motionlessTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int motionlessTime
        {
            get { return _motionlessTime; }
            set { _motionlessTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"mobileTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mobileTime
        {
            get { return _mobileTime; }
            set { _mobileTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"hurtTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int hurtTime
        {
            get { return _hurtTime; }
            set { _hurtTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"hurtValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int hurtValue
        {
            get { return _hurtValue; }
            set { _hurtValue = value; }
        }
        
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"radius", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int radius
        {
            get { return _radius; }
            set { _radius = value; }
        }
        
        /// <summary>
        /// Tag 8 is the highest tag in use. Reusing any of tags 1 to 8 for a new field would
        /// collide with an existing one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"nextRadius", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int nextRadius
        {
            get { return _nextRadius; }
            set { _nextRadius = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
