/// <summary>
/// Pairs a game logic event kind with an untyped payload that the receiver must cast.
/// </summary>
public struct Event_GameLogicData
{
	public GameLogicEventType _eventType;

	public object _eventData;
}
