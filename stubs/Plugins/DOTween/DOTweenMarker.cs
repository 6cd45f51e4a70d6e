// Plug-in stand-in: DOTween's DG.Tweening namespace, which the scripts only import.
namespace DG.Tweening
{
	internal static class DOTweenNamespaceMarker
	{
	}
}
