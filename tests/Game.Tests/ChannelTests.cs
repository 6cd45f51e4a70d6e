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

	// Sends GetRoles on the socket and runs frames until MessageCenter hands on its reply (null: none came).
	static byte[] GetRoles(int accountId, float seconds = 10)
	{
		byte[] body = null;
		Callback_NetMessage_Handle handle = b => body = b;
		Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetRoles, handle);
		SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetRoles, new C2SGetRoles { accountId = accountId });
		Harness.Until(() => body != null, seconds);
		Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetRoles, handle);
		return body;
	}

	// A loopback port nothing listens on.
	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static int Logged(ErrorType type)
	{
		lock (Harness.Errors) return Harness.Errors.FindAll(e => e.Contains("[FCComm]") && e.Contains("\"" + type + "\"")).Count;
	}

	// J76 J77: a guest login over HTTP, then a GetRoles round trip on the socket at CurrIP/CurrPort.
	[Fact]
	public void LoginOverHttpThenGetRolesOverSocket()
	{
		Assert.True(Harness.BootToLogin(_server));
		int id = GuestLogin();
		SocketManager.Instance.Connect();
		byte[] body = GetRoles(id);
		Assert.NotNull(body);
		Assert.Empty(SocketManager.ProtoBuf_Deserialize<S2CGetRoles>(body).roleInfo);
		Assert.True(SocketManager.Instance.IsConnceted);
	}

	// J76: a server error text (the stand-in posts no GetRoles over HTTP) and a refused connection reach a
	// non-blocking command's callback as their ErrorType, logged once.
	[Theory]
	[InlineData(false, ErrorType.ser_not_find_cmd)]
	[InlineData(true, ErrorType.www_error)]
	public void HttpFailureReachesCallback(bool refused, ErrorType expected)
	{
		Assert.True(Harness.BootToLogin(_server));
		if (refused) SetUrl("http://127.0.0.1:" + FreePort() + "/game");
		NetResponse reply = Post(ProtocolCommand.protobuf_GetRoles, new C2SGetRoles { accountId = 1 });
		Assert.Equal((int)expected, reply.errorCode);
		Assert.False(reply.Succeeded);
		if (!refused) Assert.Equal("Logic not handle user cmd!", reply.errorMsg);
		Assert.Equal(1, Logged(expected));
		// a command without payload data fails the same way
		Assert.Equal((int)expected, Post(ProtocolCommand.protobuf_GetRoles, null).errorCode);
	}

	// J76 (UIWelcome's login): a request unanswered for 5 s ends as time_out, the next wait becomes 10 s, the
	// login callback shows the sign-in failure and its OK goes back to PreBoot.
	[Fact]
	public void LoginTimeoutShowsFailureDialog()
	{
		Assert.True(Harness.BootToLogin(_server));
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			SetUrl("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/game");
			UIMessageBox box = Singleton<UIMessageBox>.Instance;
			UnityEngine.Object.FindObjectOfType<UIWelcome>().OnClickFastLogin();
			Assert.True(box.loadingObj.activeSelf);
			Assert.True(Harness.Until(() => box.okText.text == "Sign-in failed", 20));
			Assert.False(box.loadingObj.activeSelf);
			Assert.Equal(1, Logged(ErrorType.time_out));
			Assert.Equal(10f, typeof(HttpManager).GetField("_currentTimeOut", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(HttpManager.Instance));
			box.OkOnClick();
			Assert.True(Harness.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PreBoot"));
		}
		finally
		{
			silent.Stop();
		}
	}

	// J76: a failed blocking command holds the queue, is retried three times while commandRetryError is set,
	// then reported; Retry after the server is back answers it and lets the queue go on.
	[Fact]
	public void BlockingFailureRetriesThenReportsAndRetryResumes()
	{
		Assert.True(Harness.BootToLogin(_server));
		HttpManager http = HttpManager.Instance;
		int reported = 0;
		http.commandRetryError = () => reported++;
		SetUrl("http://127.0.0.1:" + FreePort() + "/game");
		NetResponse first = null, second = null;
		http.SendMessage(ProtocolCommand.protobuf_GetRoles, new C2SGetRoles(), r => first = r, true);
		http.SendMessage(ProtocolCommand.protobuf_GetRoles, new C2SGetRoles(), r => second = r);
		Assert.True(Harness.Until(() => reported > 0), "no report; errors: " + string.Join(" | ", Harness.Errors));
		Harness.Until(() => false, 0.5f);
		Assert.Equal(1, reported);
		Assert.Equal(4, Logged(ErrorType.www_error));
		Assert.Null(first);
		Assert.Null(second);

		SetUrl(_server.WebRoot + "game");
		http.Retry();
		Assert.True(Harness.Until(() => second != null));
		Assert.Equal((int)ErrorType.ser_not_find_cmd, first.errorCode);
		Assert.Equal((int)ErrorType.ser_not_find_cmd, second.errorCode);
	}

	// J77: a refused socket request (GetRoles of an unknown account) comes back as the ErrorCode push, which
	// GameLogicManager shows as the error table's text.
	[Fact]
	public void SocketRefusalShowsErrorText()
	{
		Assert.True(Harness.BootToLogin(_server));
		SocketManager.Instance.Connect();
		UIMessageBox box = Singleton<UIMessageBox>.Instance;
		Assert.Null(GetRoles(999999, 3));
		Assert.Equal("No role on this account", box.okText.text);
	}

	// J77: when the server closes the connection, the receive thread notices and connects again by itself, and
	// GameLogicManager restarts the threads on the new connection.
	[Fact]
	public void ReconnectsWhenServerClosesConnection()
	{
		Assert.True(Harness.BootToLogin(_server));
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			SocketManager.Instance.CurrPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			SocketManager.Instance.Connect();
			Socket first = listener.AcceptSocket();
			Assert.True(Harness.Until(() => SocketManager.Instance.IsConnceted));
			first.Close();
			var again = listener.AcceptSocketAsync();
			Assert.True(Harness.Until(() => again.IsCompleted && SocketManager.Instance.IsConnceted));
			again.Result.Close();
		}
		finally
		{
			listener.Stop();
		}
	}

	// J77: after the server dies and a new one listens on the same port, sending again makes SocketManager
	// reconnect to CurrIP/CurrPort; only DoReconnectEvent (through GameLogicManager) restarts the threads.
	[Fact]
	public void ReconnectsToTheSamePortAfterServerRestart()
	{
		Assert.True(Harness.BootToLogin(_server));
		ServerProcess a = new ServerProcess();
		SetUrl(a.WebRoot + "game");
		int id = GuestLogin();
		SocketManager.Instance.CurrPort = a.TcpPort;
		SocketManager.Instance.Connect();
		Assert.NotNull(GetRoles(id));
		a.Dispose();
		using (ServerProcess b = new ServerProcess("--tcp", a.TcpPort.ToString()))
		{
			SetUrl(b.WebRoot + "game");
			id = GuestLogin();
			byte[] body = null;
			for (int i = 0; i < 8 && body == null; i++) body = GetRoles(id, 2);
			Assert.NotNull(body);
			Assert.True(SocketManager.Instance.IsConnceted);
		}
	}
}
