/// <summary>
/// Callback signature that receives a server reply as an HttpCommand.NetResponse.
/// </summary>
public delegate void ServerCallbackDelegate(HttpCommand.NetResponse msg);
