/*
 * Reads and writes primitive values in network byte order over a MemoryStream, producing payloads
 * that SocketManager.SendMessage can send. One constructor opens the stream for writing and the
 * other wraps received bytes for reading, so each instance works in only one direction. Byte
 * arrays and strings carry a short length prefix and are stored reversed, and the read methods
 * undo each step, so values are read back in the same order they were written.
 */
using System.IO;
using System.Text;
using System.Net;

// 流包辅助类，用于对基本类型的网络序列化封装
// 支持int，short，long，byte[]等类型的序列化
public class StreamBuffer
{
    //定义一个内存流
    MemoryStream mStream;
    // 写数据使用
    BinaryWriter bWriter;
    //读数据使用
    BinaryReader bReader;

    //构造函数
    public StreamBuffer()
    {
        mStream = new MemoryStream();
        bWriter = new BinaryWriter(mStream);
    }
    /// <summary>
    /// 如果是接收数据包，一定要使用这个构造
    /// </summary>
    /// <param name="_data"></param>
    public StreamBuffer(byte[] _data)
    {
        mStream = new MemoryStream(_data);
        // Only the reader is created, so calling a Write method on this instance throws because
        // bWriter is null.
        bReader = new BinaryReader(mStream);
    }

    #region 序列化部分 Write

    /// <summary>
    /// 写字节
    /// </summary>
    public void WriteByte(byte _value)
    {
        bWriter.Write(_value);
    }
    /// <summary>
    /// 写字节数组
    /// </summary>
    public void WriteBytes(byte[] _value)
    {
        // The length prefix is a short, so an array must stay within 32767 bytes for the prefix to
        // hold its size.
        WriteShort((short)_value.Length);
        // The array is cloned before reversing, so the caller's array is left unchanged.
        _value = (byte[])_value.Clone();
        System.Array.Reverse(_value);
        bWriter.Write(_value);
    }
    /// <summary>
    /// 写整数
    /// </summary>
    public void WriteInt(int _value)
    {
        // NetworkToHostOrder swaps bytes on little-endian hosts and is its own inverse, so on
        // those hosts the written bytes end up big-endian; ReadInt applies it again to restore the
        // value.
        int _tmpValue = IPAddress.NetworkToHostOrder(_value);
        bWriter.Write(_tmpValue);
    }
    /// <summary>
    /// 写短整数
    /// </summary>
    public void WriteShort(short _value)
    {
        short _tmpValue = IPAddress.NetworkToHostOrder(_value);
        bWriter.Write(_tmpValue);
    }
    /// <summary>
    /// 写长整数
    /// </summary>
    public void WriteLong(long _value)
    {
        long _tmpValue = IPAddress.NetworkToHostOrder(_value);
        bWriter.Write(_tmpValue);
    }
    /// <summary>
    /// 写布尔值
    /// </summary>
    public void WriteBool(bool _value)
    {
        bWriter.Write(_value);
    }
    /// <summary>
    /// 写UTF字符串
    /// </summary>
    public void WriteUTFString(string _value)
    {
        WriteBytes(Encoding.UTF8.GetBytes(_value));
    }
    #endregion

    #region [反序列部分] R
    /// <summary>
    /// 读字节
    /// </summary>
    public byte ReadByte()
    {
        byte _value = bReader.ReadByte();
        return _value;
    }
    /// <summary>
    /// 读字节数组
    /// </summary>
    public byte[] ReadBytes()
    {
        short _length = ReadShort();
        byte[] _value = bReader.ReadBytes(_length);
        // Undoes the reversal that WriteBytes applied.
        System.Array.Reverse(_value);
        return _value;
    }
    /// <summary>
    /// 读整数
    /// </summary>
    public int ReadInt()
    {
        int _value = bReader.ReadInt32();
        int _tmpValue = IPAddress.NetworkToHostOrder(_value);
        return _tmpValue;
    }
    /// <summary>
    /// 读短整数
    /// </summary>
    public short ReadShort()
    {
        short _value = bReader.ReadInt16();
        short _tmpValue = IPAddress.NetworkToHostOrder(_value);
        return _tmpValue;
    }
    /// <summary>
    /// 读长整数
    /// </summary>
    public long ReadLong()
    {
        long _value = bReader.ReadInt64();
        long _tmpValue = IPAddress.NetworkToHostOrder(_value);
        return _tmpValue;
    }
    /// <summary>
    /// 读UTF字符串
    /// </summary>
    public string ReadUTFString()
    {
        byte[] _value = ReadBytes();
        return Encoding.UTF8.GetString(_value);
    }
    #endregion
    /// <summary>
    /// 释放到内存
    /// </summary>
    public byte[] ToArray()
    {
        // Returns the whole stream contents regardless of the current position.
        mStream.Flush();
        return mStream.ToArray();
    }
    /// <summary>
    /// 关闭流
    /// </summary>
    public void Close()
    {
        // After Close every other method throws, because the stream and its reader or writer are
        // set to null.
        if (mStream != null)
        {
            mStream.Close();
            mStream = null;
        }
        if (bWriter != null)
        {
            bWriter.Close();
            bWriter = null;
        }
        if (bReader != null)
        {
            bReader.Close();
            bReader = null;
        }
    }
}
