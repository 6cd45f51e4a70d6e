/*
 * Marks the EvroLio.Crypto namespace, which Utils imports while using nothing from it; C# needs a
 * type in a namespace for its using to compile.
 */
namespace EvroLio.Crypto
{
	internal static class CryptoMarker
	{
	}
}
