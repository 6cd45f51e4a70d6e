// Stand-in of the game's servers: the entry point and the two transports, on 127.0.0.1 only.
// HTTP: GET .../serverconfig.json (the launcher's server settings), POST .../log (DebugManager's log
// upload), any other POST = one framed HTTP command (Login, AccountBind). TCP: framed socket commands.
// Usage: mono GameServer.exe [--http 8080] [--tcp 8081] [--lobby-seconds 3] [--seats 10]
// (port 0 = a free port); the first line printed is "GameServer http=H tcp=T". Runs until killed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EvroLio.Utils;

static class Program
{
	static Logic _logic;
	static int _httpPort;
	static int _tcpPort;
	static int _logCount;

	static void Main(string[] args)
	{
		int httpPort = 8080, tcpPort = 8081, lobbySeconds = 3, seats = 10;
		for (int i = 0; i < args.Length; i += 2)
		{
			int value = int.Parse(args[i + 1]);
			switch (args[i])
			{
				case "--http": httpPort = value; break;
				case "--tcp": tcpPort = value; break;
				case "--lobby-seconds": lobbySeconds = value; break;
				case "--seats": seats = value; break;
				default: throw new ArgumentException("unknown option " + args[i]);
			}
		}
		TcpListener http = new TcpListener(IPAddress.Loopback, httpPort);
		TcpListener tcp = new TcpListener(IPAddress.Loopback, tcpPort);
		http.Start();
		tcp.Start();
		_httpPort = ((IPEndPoint)http.LocalEndpoint).Port;
		_tcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;

		Tables.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/Data/Raw"));
		_logic = new Logic(lobbySeconds, seats);
		Console.WriteLine("GameServer http={0} tcp={1}", _httpPort, _tcpPort);

		StartAcceptLoop(http, ServeHttp);
		StartAcceptLoop(tcp, ServeTcp);
		while (true)
		{
			Thread.Sleep(100);
			_logic.Tick();
		}
	}

	static void StartAcceptLoop(TcpListener listener, Action<TcpClient> serve)
	{
		Thread accept = new Thread(() =>
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				Thread t = new Thread(() => serve(client));
				t.IsBackground = true;
				t.Start();
			}
		});
		accept.IsBackground = true;
		accept.Start();
	}

	/// <summary>
	/// One frame as the client reads it: 4-byte big-endian length including the 6-byte header,
	/// 2-byte big-endian command, protobuf body (empty when msg is null).
	/// </summary>
	public static byte[] Frame(ProtocolCommand cmd, ProtoBuf.IExtensible msg)
	{
		byte[] body = msg == null ? new byte[0] : SocketManager.ProtoBuf_Serializer(msg);
		byte[] frame = new byte[Constants.HEAD_LEN + body.Length];
		Array.Copy(BitConverterBigEndian.GetBytes(frame.Length), 0, frame, 0, Constants.HEAD_DATA_LEN);
		Array.Copy(BitConverterBigEndian.GetBytes((short)cmd), 0, frame, Constants.HEAD_DATA_LEN, Constants.HEAD_TYPE_LEN);
		Array.Copy(body, 0, frame, Constants.HEAD_LEN, body.Length);
		return frame;
	}

	static void ServeTcp(TcpClient client)
	{
		Session session = new Session(client.GetStream());
		DataBuffer buffer = new DataBuffer(1024);
		byte[] received = new byte[4096];
		SocketData data;
		try
		{
			int count;
			while ((count = session.stream.Read(received, 0, received.Length)) > 0)
			{
				buffer.AddBuffer(received, count);
				while (buffer.GetData(out data))
				{
					_logic.Handle(session, data._protocallType, data._data);
				}
			}
		}
		catch (IOException)
		{
		}
		finally
		{
			_logic.Drop(session);
			client.Close();
		}
	}

	static void ServeHttp(TcpClient client)
	{
		using (client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				string[] lines = ReadHead(stream).Split(new[] { "\r\n" }, StringSplitOptions.None);
				string[] request = lines[0].Split(' ');
				Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				for (int i = 1; i < lines.Length; i++)
				{
					int colon = lines[i].IndexOf(':');
					if (colon > 0)
					{
						headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
					}
				}
				string value;
				if (headers.TryGetValue("Expect", out value) && value.ToLowerInvariant() == "100-continue")
				{
					Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
				}
				byte[] body = new byte[headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0];
				for (int read = 0, n; read < body.Length; read += n)
				{
					if ((n = stream.Read(body, read, body.Length - read)) <= 0)
					{
						return;
					}
				}

				string path = request[1].Split('?')[0];
				string contentType = "text/plain";
				byte[] reply;
				if (request[0] == "GET" && path.EndsWith("serverconfig.json"))
				{
					contentType = "application/json";
					reply = Encoding.UTF8.GetBytes(FCJson.jsonEncode(ServerConfig()));
				}
				else if (request[0] == "POST" && path.EndsWith("/log"))
				{
					reply = Encoding.UTF8.GetBytes(KeepLog(headers.TryGetValue("Content-Type", out value) ? value : "", body));
				}
				else if (request[0] == "POST")
				{
					reply = _logic.HandleHttp(body, out contentType);
				}
				else
				{
					Respond(stream, "404 Not Found", contentType, Encoding.UTF8.GetBytes("not found"));
					return;
				}
				Respond(stream, "200 OK", contentType, reply);
			}
			catch (Exception e)
			{
				Console.WriteLine("[http] " + e.Message);
			}
		}
	}

	static string ReadHead(Stream stream)
	{
		StringBuilder head = new StringBuilder();
		int b;
		while ((b = stream.ReadByte()) >= 0)
		{
			head.Append((char)b);
			if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
			{
				break;
			}
		}
		return head.ToString().TrimEnd();
	}

	static void Respond(Stream stream, string status, string contentType, byte[] body)
	{
		string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
		Write(stream, Encoding.ASCII.GetBytes(head));
		Write(stream, body);
	}

	static void Write(Stream stream, byte[] bytes)
	{
		stream.Write(bytes, 0, bytes.Length);
		stream.Flush();
	}

	/// <summary>
	/// The launcher's server settings: ServerManager's static field names, plus where HttpManager
	/// posts (HttpUrl) and where SocketManager connects (SocketIP, SocketPort).
	/// </summary>
	static Hashtable ServerConfig()
	{
		string root = "http://127.0.0.1:" + _httpPort + "/";
		Hashtable ht = new Hashtable();
		ht["s_needForceUpdate"] = 0;
		ht["s_forceUpdateUrl"] = "";
		ht["showNotice"] = false;
		ht["serverNoticeTitle"] = "";
		ht["serverNoticeContent"] = "";
		ht["s_logServerUrl"] = root + "log";
		ht["s_google_admob_app_id"] = "";
		ht["s_google_admob_gamereslut_video_id"] = "";
		ht["s_gAdGameID"] = "";
		ht["s_adIsOpen"] = true;
		ht["s_adGameNum"] = 3;
		ht["s_videoADtime"] = Logic.AdCooldown;
		ht["s_videoADtimeGameResult"] = Logic.AdCooldown;
		ht["s_videoADTitleTime"] = Logic.AdCooldown;
		ht["s_videoADGoldStoreS"] = Logic.AdGoldBefore[0];
		ht["s_videoADGoldStoreE"] = Logic.AdGoldAfter[0];
		ht["s_videoADGoldGameReslutS"] = Logic.AdGoldBefore[1];
		ht["s_videoADGoldGameReslutE"] = Logic.AdGoldAfter[1];
		ht["s_videoADTitleS"] = Logic.AdGoldBefore[2];
		ht["s_videoADTitleE"] = Logic.AdGoldAfter[2];
		ht["HttpUrl"] = root + "game";
		ht["SocketIP"] = "127.0.0.1";
		ht["SocketPort"] = _tcpPort;
		return ht;
	}

	/// <summary>
	/// Keeps a log upload (a form with filename and content): prints one line and counts it.
	/// </summary>
	static string KeepLog(string contentType, byte[] body)
	{
		string text = Encoding.UTF8.GetString(body);
		string filename = "?";
		int length = body.Length;
		if (contentType.Contains("urlencoded"))
		{
			foreach (string pair in text.Split('&'))
			{
				string[] kv = pair.Split(new[] { '=' }, 2);
				string v = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
				if (kv[0] == "filename") filename = v;
				if (kv[0] == "content") length = v.Length;
			}
		}
		int count = Interlocked.Increment(ref _logCount);
		Console.WriteLine("[log] #{0} {1} ({2} chars)", count, filename, length);
		return "ok";
	}
}
