/*
 * Length prefix format for framed messages: none, varint, or fixed 32-bit in either byte order.
 */
namespace ProtoBuf
{
	public enum PrefixStyle
	{
		None,
		Base128,
		Fixed32,
		Fixed32BigEndian
	}
}
