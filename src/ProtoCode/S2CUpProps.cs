/*
 * Its only content is a repeated list of Prop under tag 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CUpProps")]
    public partial class S2CUpProps : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        
        /// <summary>
        /// The list is never null and has no setter. Merging into an instance that already holds
        /// entries appends each incoming tag-1 entry after the existing ones.
        /// </summary>
        private readonly List<Prop> _prop = new List<Prop>();
        [global::ProtoBuf.ProtoMember(1, Name = @"prop", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Prop> prop
        {
            get { return _prop; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
