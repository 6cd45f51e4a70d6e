// Protocol message: a player's role (PlayerData.role_mine); props = level, exp, gold, slot 3.
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RoleInfo")]
    public partial class RoleInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Backing fields of the five required scalar tags 1 to 5; the strings stay null until they
        /// are set or decoded.
        /// </summary>
        private int _roleID;
        private string _nickName;
        /// <summary>
        /// Model, head icon and head frame are string ids, the same type as itemID in ItemInfo,
        /// HeadIconState and HeadFrameState.
        /// </summary>
        private string _modelID;
        private string _headIcon;
        private string _headFrame;
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"roleID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int roleID
        {
            get { return _roleID; }
            set { _roleID = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"nickName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickName
        {
            get { return _nickName; }
            set { _nickName = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"modelID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string modelID
        {
            get { return _modelID; }
            set { _modelID = value; }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"headIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string headIcon
        {
            get { return _headIcon; }
            set { _headIcon = value; }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"headFrame", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string headFrame
        {
            get { return _headFrame; }
            set { _headFrame = value; }
        }
        
        /// <summary>
        /// Readonly and created up front, so props is never null; an empty list writes no tag 6 at
        /// all.
        /// </summary>
        private readonly List<int> _props = new List<int>();
        /// <summary>
        /// Tag 6 is repeated and not packed, so each int goes out with its own tag: four props cost
        /// four tag bytes plus one varint each, and a gold value of 300 takes two bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name = @"props", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> props
        {
            // Getter only: protobuf-net appends decoded values to this list instead of replacing
            // it, so decoding into a reused instance adds to what is already there.
            get { return _props; }
        }

        /// <summary>
        /// Unknown tags, such as ones above 6, are kept here.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
