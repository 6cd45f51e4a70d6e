// Test support: the game's server stand-in run as its own process on free loopback ports.
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

public sealed class ServerProcess : IDisposable
{
	readonly Process _process;
	public readonly int HttpPort;
	public readonly int TcpPort;
	/// <summary>The lines the server printed after its first.</summary>
	public readonly System.Collections.Generic.List<string> Output = new System.Collections.Generic.List<string>();

	public ServerProcess(params string[] args)
	{
		_process = Process.Start(new ProcessStartInfo("mono", "GameServer.exe --http 0 --tcp 0 " + string.Join(" ", args))
		{
			WorkingDirectory = Harness.BinDir,
			UseShellExecute = false,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		});
		Match m = Regex.Match(_process.StandardOutput.ReadLine() ?? "", @"http=(\d+) tcp=(\d+)");
		HttpPort = int.Parse(m.Groups[1].Value);
		TcpPort = int.Parse(m.Groups[2].Value);
		// The first line was read synchronously, so the rest is read on a thread (mixing in BeginOutputReadLine throws).
		new System.Threading.Thread(() => { string line; while ((line = _process.StandardOutput.ReadLine()) != null) lock (Output) Output.Add(line); }) { IsBackground = true }.Start();
	}

	public string WebRoot { get { return "http://127.0.0.1:" + HttpPort + "/"; } }

	public void Dispose()
	{
		if (!_process.HasExited) _process.Kill();
		_process.WaitForExit();
	}
}

/// <summary>One server for the test classes of the collection "server".</summary>
[Xunit.CollectionDefinition("server")]
public class ServerCollection : Xunit.ICollectionFixture<ServerFixture> { }

public sealed class ServerFixture : IDisposable
{
	public readonly ServerProcess Server = new ServerProcess("--lobby-seconds", "2");
	public void Dispose()
	{
		SocketManager.Instance.Close();
		Server.Dispose();
	}
}
