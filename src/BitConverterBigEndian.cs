/*
 * Converts the socket frame header numbers to and from network byte order (most significant byte
 * first), whatever the byte order of the machine.
 */

public static class BitConverterBigEndian
{
	public static byte[] GetBytes(int value)
	{
		return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
	}

	public static byte[] GetBytes(short value)
	{
		return new byte[] { (byte)(value >> 8), (byte)value };
	}

	public static int ToInt32(byte[] bytes, int startIndex)
	{
		return (bytes[startIndex] << 24) | (bytes[startIndex + 1] << 16) | (bytes[startIndex + 2] << 8) | bytes[startIndex + 3];
	}

	public static short ToInt16(byte[] bytes, int startIndex)
	{
		return (short)((bytes[startIndex] << 8) | bytes[startIndex + 1]);
	}
}
