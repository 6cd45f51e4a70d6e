/*
 * Wire encodings a serialized member can use, such as zigzag, fixed-size or group.
 */
namespace ProtoBuf
{
	public enum DataFormat
	{
		Default,
		ZigZag,
		TwosComplement,
		FixedSize,
		Group
	}
}
