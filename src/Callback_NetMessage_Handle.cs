/// <summary>
/// Observer of one socket command in MessageCenter; receives the frame body (protobuf bytes).
/// </summary>
public delegate void Callback_NetMessage_Handle(byte[] _msgData);
