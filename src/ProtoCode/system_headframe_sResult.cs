// Protocol enum: the state of a head frame in S2CGetHeadFrameInfo (UseAble = the frame in use).
using ProtoBuf;
namespace ProtoCode
{
    [global::ProtoBuf.ProtoContract(Name = @"system_headframe_sResult")]
    public enum system_headframe_sResult
    {
        [global::ProtoBuf.ProtoEnum(Name = @"UseAble")]
        UseAble = 1
    }

}
