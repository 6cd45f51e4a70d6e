/// <summary>
/// Names where a Unity Ads placement is shown: store, game result or title.
/// </summary>
public enum EnumUnityADType
{
	Store,
	GameResult,
	Title
}
