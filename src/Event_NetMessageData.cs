/// <summary>
/// Pairs a protocol command with the message body as raw bytes.
/// </summary>
public struct Event_NetMessageData
{
	public ProtocolCommand _eventType;

	public byte[] _eventData;
}
