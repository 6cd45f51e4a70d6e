// Plug-in stand-in: the Lockstep namespace, which the scripts only import.
namespace Lockstep
{
	internal static class LockstepNamespaceMarker
	{
	}
}
