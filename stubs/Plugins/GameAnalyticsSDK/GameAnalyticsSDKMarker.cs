// Plug-in stand-in: the GameAnalyticsSDK namespace, which the scripts only import.
namespace GameAnalyticsSDK
{
	internal static class GameAnalyticsSDKNamespaceMarker
	{
	}
}
