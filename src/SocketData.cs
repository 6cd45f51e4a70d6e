/*
 * Serializable socket record that pairs a byte buffer with its protocol command and two lengths.
 */
using System;

[Serializable]
public struct SocketData
{
	public byte[] _data;

	public ProtocolCommand _protocallType;

	public int _buffLength;

	public int _dataLength;
}
