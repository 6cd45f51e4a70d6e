// The two command channels against the server stand-in: HttpManager (J76) and SocketManager with
// MessageCenter's dispatch (J77), as the GameLaunch scene joins them (Harness.BootToLogin).
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using EvroLio.Utils;
using HttpCommand;
using ProtoCode;
using UnityEngine;
using Xunit;

[Collection("server")]
public class ChannelTests
{
	readonly ServerProcess _server;

	public ChannelTests(ServerFixture fixture)
	{
		_server = fixture.Server;
	}

	static void SetUrl(string url)
	{
		HttpManager.Instance.serverUrl = url;
	}

	// Posts one command through the HTTP queue and runs frames until its callback has the reply.
	static NetResponse Post(ProtocolCommand cmd, ProtoBuf.IExtensible request)
	{
		NetResponse reply = null;
		HttpManager.Instance.SendMessage(cmd, request, r => reply = r);
		Assert.True(Harness.Until(() => reply != null, 20), "no HTTP reply to " + cmd);
		return reply;
	}

	// A guest login over HTTP as the fast login makes it; gives the new account's id.
	static int GuestLogin()
	{
		Hashtable ht = new Hashtable();
		ht["username"] = "#" + Guid.NewGuid();
		ht["password"] = "x";
		ht["loginMethod"] = "Fast";
		ht["isRegister"] = 0;
		NetResponse reply = Post(ProtocolCommand.protobuf_Login, new C2SLogin { LoginInfo = FCJson.jsonEncode(ht) });
		Assert.True(reply.Succeeded, reply.errorMsg);
		Assert.Equal(ProtocolCommand.protobuf_Login, reply.protocalType);
		S2CLogin login = SocketManager.ProtoBuf_Deserialize<S2CLogin>(reply.msgData);
		Assert.Equal(0, login.errCode);
		return login.accountId;
	}

	// Sends GetRoles on the socket and runs frames until MessageCenter hands on the answer (reply or refusal).
	static byte[] GetRoles(int accountId)
	{
		byte[] body = null;
		Callback_NetMessage_Handle handle = b => body = b;
		Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetRoles, handle);
		SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetRoles, new C2SGetRoles { accountId = accountId });
		Harness.Until(() => body != null, 10);
		Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetRoles, handle);
		return body;
	}

	// J76 J77: a guest login over HTTP, then a GetRoles round trip on the socket at CurrIP/CurrPort.
	[Fact]
	public void LoginOverHttpThenGetRolesOverSocket()
	{
		Assert.True(Harness.BootToLogin(_server));
		int id = GuestLogin();
		SocketManager.Instance.Connect();
		Assert.True(SocketManager.Instance.IsConnceted);
		byte[] body = GetRoles(id);
		Assert.NotNull(body);
		Assert.Empty(SocketManager.ProtoBuf_Deserialize<S2CGetRoles>(body).roleInfo);
	}

	[Fact]
	public void ReconnectProbe()
	{
		Assert.True(Harness.BootToLogin(_server));
		int id = GuestLogin();
		ServerProcess a = new ServerProcess();
		SocketManager.Instance.CurrPort = a.TcpPort;
		SocketManager.Instance.Connect();
		Assert.NotNull(GetRoles(id));
		a.Dispose();
		Harness.Until(() => false, 2);
		Console.WriteLine("connected=" + SocketManager.Instance.IsConnceted + " neterr=" + SocketManager.Instance._isNetError + " errors=" + string.Join("|", Harness.Errors));
		ServerProcess b = new ServerProcess("--tcp", a.TcpPort.ToString());
		Console.WriteLine("b port " + b.TcpPort);
		Harness.Until(() => false, 2);
		Console.WriteLine("connected=" + SocketManager.Instance.IsConnceted + " neterr=" + SocketManager.Instance._isNetError + " recon=" + SocketManager.Instance.isReConnectSucessful + " errors=" + string.Join("|", Harness.Errors));
		byte[] body = GetRoles(id);
		Console.WriteLine("body " + (body == null ? "null" : body.Length.ToString()));
		Harness.Until(() => false, 2);
		Console.WriteLine("connected=" + SocketManager.Instance.IsConnceted + " neterr=" + SocketManager.Instance._isNetError + " recon=" + SocketManager.Instance.isReConnectSucessful + " errors=" + string.Join("|", Harness.Errors));
		b.Dispose();
	}
}
