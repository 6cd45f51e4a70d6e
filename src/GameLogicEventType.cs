/// <summary>
/// Kinds of game logic event; NoticeInfo is the only one defined.
/// </summary>
public enum GameLogicEventType
{
	NoticeInfo
}
