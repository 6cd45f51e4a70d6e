/*
 * Receive buffer of the game socket. AddBuffer appends the bytes of each read, and GetData cuts
 * one whole frame off the front: a 4-byte big-endian length that counts the 6-byte header too, a
 * 2-byte big-endian protocol command, then the body. A frame split over several reads waits until
 * it is complete, and several frames in one read come out one per call. The buffer grows as needed.
 */
using System;

public class DataBuffer
{
	byte[] _buff;
	// Bytes held, from the start of _buff.
	int _length;

	public DataBuffer(int capacity)
	{
		_buff = new byte[capacity];
	}

	public void AddBuffer(byte[] data, int count)
	{
		if (_length + count > _buff.Length)
		{
			byte[] bigger = new byte[Math.Max(_buff.Length * 2, _length + count)];
			Array.Copy(_buff, bigger, _length);
			_buff = bigger;
		}
		Array.Copy(data, 0, _buff, _length, count);
		_length += count;
	}

	public bool GetData(out SocketData socketData)
	{
		socketData = new SocketData();
		if (_length < Constants.HEAD_LEN)
		{
			return false;
		}
		int buffLength = BitConverterBigEndian.ToInt32(_buff, 0);
		if (_length < buffLength)
		{
			return false;
		}
		socketData._buffLength = buffLength;
		socketData._dataLength = buffLength - Constants.HEAD_LEN;
		socketData._protocallType = (ProtocolCommand)BitConverterBigEndian.ToInt16(_buff, Constants.HEAD_DATA_LEN);
		socketData._data = new byte[socketData._dataLength];
		Array.Copy(_buff, Constants.HEAD_LEN, socketData._data, 0, socketData._dataLength);

		// Moves the bytes after this frame to the front.
		_length -= buffLength;
		Array.Copy(_buff, buffLength, _buff, 0, _length);
		return true;
	}
}
