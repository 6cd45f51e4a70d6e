/*
 * Lets a message expose its extension storage, creating it only when asked.
 */
namespace ProtoBuf
{
	public interface IExtensible
	{
		IExtension GetExtensionObject(bool createIfMissing);
	}
}
