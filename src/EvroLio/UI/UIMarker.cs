/*
 * Marks the EvroLio.UI namespace, which Utils imports while using nothing from it; C# needs a type
 * in a namespace for its using to compile.
 */
namespace EvroLio.UI
{
	internal static class UIMarker
	{
	}
}
