// Test helpers: a fresh engine stand-in and save file for each test, the remote settings server on
// 127.0.0.1, and the Shell scene's objects as the start creates them.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
	static Process server;

	public static string RepoRoot
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}

	// A new world and an empty save file.
	public static void Fresh()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt"));
		EngineHost.echoLogs = false;
		EngineHost.Reset();
		EngineHost.platform = RuntimePlatform.LinuxPlayer;
		typeof(Config).GetField("INSTANCE", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}

	// Serves the given folder (stubs/remote by default) and points config.example at it.
	public static void ServeSettings(string folder = null)
	{
		if (server != null) { server.Kill(); server.WaitForExit(); }
		TcpListener l = new TcpListener(System.Net.IPAddress.Loopback, 0);
		l.Start();
		int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		ProcessStartInfo info = new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1 --directory \"" + (folder ?? Path.Combine(RepoRoot, "stubs", "remote")) + "\"");
		info.RedirectStandardError = info.RedirectStandardOutput = true;
		server = Process.Start(info);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(); } catch { } };
		for (int i = 0; i < 100; i++)
		{
			try { using (new TcpClient("127.0.0.1", port)) break; }
			catch (SocketException) { System.Threading.Thread.Sleep(50); }
		}
		Environment.SetEnvironmentVariable("CONFIG_EXAMPLE_HOST", "127.0.0.1:" + port);
	}

	// The Shell scene as the start builds it; it wakes at once.
	public static JWGameShell BootShell()
	{
		return Program.BuildShell();
	}
}
