// Protocol message: a task's state (S2CTaskInfo.taskInfos); state 0 running, 1 claimable, 2 claimed.
using System;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TaskInfo")]
    public partial class TaskInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Three required ints, so every encoded TaskInfo carries tags 1, 2 and 3 even when they
        /// are 0.
        /// </summary>
        private int _id;
        /// <summary>
        /// No enum is declared for the state, so values other than 0, 1 and 2 decode as plain ints.
        /// </summary>
        private int _state;
        /// <summary>
        /// Progress so far; the message carries no target count.
        /// </summary>
        private int _curCount;
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1; id 1001, for example, takes two varint bytes after the tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"curCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int curCount
        {
            get { return _curCount; }
            set { _curCount = value; }
        }

        /// <summary>
        /// Unknown tags survive a round trip here.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
