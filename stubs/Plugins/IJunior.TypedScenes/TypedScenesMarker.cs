// Plug-in stand-in: the IJunior.TypedScenes namespace, which the scripts only import.
namespace IJunior.TypedScenes
{
	internal static class TypedScenesNamespaceMarker
	{
	}
}
