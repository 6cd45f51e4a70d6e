// Protocol message: reply of protobuf_TaskInfo (5023): liveness, claimed boxes and task states.
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"S2CTaskInfo")]
    public partial class S2CTaskInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Liveness points, a required varint that is sent even when 0; it is the only scalar of
        /// the reply.
        /// </summary>
        private int _activityCount;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"activityCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int activityCount
        {
            get { return _activityCount; }
            set { _activityCount = value; }
        }
        
        /// <summary>
        /// Readonly, so boxIDs is never null; it stays empty when the reply had no tag 2.
        /// </summary>
        private readonly List<int> _boxIDs = new List<int>();
        /// <summary>
        /// Tag 2 holds unpacked repeated ints: boxes 1 and 3 go out as four bytes, a tag and a
        /// value for each.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"boxIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> boxIDs
        {
            get { return _boxIDs; }
        }
        
        /// <summary>
        /// Task states as nested TaskInfo messages, one tag 3 entry each, appended in wire order.
        /// </summary>
        private readonly List<TaskInfo> _taskInfos = new List<TaskInfo>();
        [global::ProtoBuf.ProtoMember(3, Name = @"taskInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<TaskInfo> taskInfos
        {
            get { return _taskInfos; }
        }

        /// <summary>
        /// Store for tags beyond 1 to 3.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
