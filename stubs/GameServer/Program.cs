// Stand-in for the game's servers: the program that runs them all on 127.0.0.1 (web, game, town,
// chat and raid), with the ports of Settings.
using System;
using System.Threading;
using GameServerStandIn;

/// <summary>Starts and stops every server in this process (tests may run it in-process).</summary>
public static class GameServerHost
{
	private static readonly object _Lock = new object();
	private static WebServer _Web;
	private static GameServer _Game;
	private static TownServer _Town;
	private static ChatServer _Chat;
	private static RaidServer _Raid;

	/// <summary>Starts every server on background threads and returns once all are listening.</summary>
	public static void Start()
	{
		lock (_Lock)
		{
			if (_Game != null)
				return;
			_Web = new WebServer();
			_Web.Start();
			_Game = new GameServer();
			_Game.Start(Settings.GamePort);
			_Town = new TownServer();
			_Town.Start(Settings.TownPort);
			_Chat = new ChatServer();
			_Chat.Start(Settings.ChatPort);
			_Raid = new RaidServer();
			_Raid.Start(Settings.RaidPort);
		}
	}

	public static void Stop()
	{
		lock (_Lock)
		{
			if (_Game == null)
				return;
			_Web.Stop();
			_Game.Stop();
			_Town.Stop();
			_Chat.Stop();
			_Raid.Stop();
			_Web = null;
			_Game = null;
			_Town = null;
			_Chat = null;
			_Raid = null;
		}
	}
}

public static class Program
{
	/// <summary>Runs the servers until stdin closes or Ctrl+C.</summary>
	public static void Main(string[] args)
	{
		GameServerHost.Start();
		Console.WriteLine(string.Format("game server stand-in: http {0}:{1}, game {2}, town {3}, chat {4}, raid {5}; assets {6}",
			Settings.Host, Settings.HttpPort, Settings.GamePort, Settings.TownPort, Settings.ChatPort, Settings.RaidPort, Settings.Assets));
		ManualResetEvent done = new ManualResetEvent(false);
		Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
		Thread reader = new Thread(() =>
		{
			while (Console.In.ReadLine() != null)
			{
			}
			done.Set();
		});
		reader.IsBackground = true;
		reader.Start();
		done.WaitOne();
		GameServerHost.Stop();
	}
}
