/*
 * Defines the request and response types used by the HTTP layer, and an attribute that tags
 * classes with a command id and name. NetResponse carries either an error code and message or the
 * decoded payload and protocol type, and Succeeded tests for ErrorType.none. The string helpers
 * write and read a 2-byte length followed by UTF-8 bytes.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

namespace HttpCommand
{
    /// <summary>
    /// HTTP指令参数，指令中包含实际参数，协议编号
    /// </summary>
    public abstract class NetRequest
    {
        public ushort dataSize;

        public abstract void Encode(BinaryWriter writer);

        public static void WriteString(BinaryWriter writer, string text)
        {
            // The prefix is the UTF-8 byte count, not the character count, cast to short, so text
            // over 32767 bytes wraps to a negative length.
            byte[] textBytes = Encoding.UTF8.GetBytes(text);
            short textLength = (short)textBytes.Length;
            writer.Write(textLength);
            writer.Write(textBytes);
        }


    }
    /// <summary>
    /// HTTP返回结果，编码错误，或者网络有误（超时、错误），或响应结果
    /// </summary>
    public class NetResponse
    {

        public int errorCode;
        //客户端自己添加的错误信息
        public string errorMsg;

        //ProtoBuff解码数据
        public byte[] msgData;
        //消息协议
        public ProtocolCommand protocalType;

        public bool Succeeded
        {
            get
            {
                return errorCode == (int)ErrorType.none;
            }
        }

        public virtual void Decode(BinaryReader reader)
        { }

        public static string ReadString(BinaryReader reader)
        {
            // Mirrors WriteString: the prefix must be the byte count, read as BinaryReader's
            // little-endian Int16.
            short textLength = reader.ReadInt16();
            byte[] textBytes = reader.ReadBytes(textLength);
            return Encoding.UTF8.GetString(textBytes);
        }
    }

    /// <summary>
    /// 通讯协议命令属性等
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class NetCmdIDAttribute : System.Attribute
    {
        public int id;
        public string name;
        public NetCmdIDAttribute(int id, string cmdName)
        {
            this.id = id;
            this.name = cmdName;
        }

        public static int GetNetCmdID(System.Type type)
        {
            NetCmdIDAttribute attr = (NetCmdIDAttribute)Attribute.GetCustomAttribute(type, typeof(NetCmdIDAttribute));
            if (attr != null)
            {
                return attr.id;
            }
            // Returned when the type carries no NetCmdIDAttribute.
            return -1;
        }
    }
}
