// Stand-in for the game's servers: the addresses and ports, from environment variables
// (defaults as agreed with the localization data, all on 127.0.0.1).
using System;
using System.IO;

namespace GameServerStandIn
{
	public static class Settings
	{
		public static string Host { get { return _Text("GAME_HOST", "127.0.0.1"); } }
		public static int HttpPort { get { return _Number("GAME_HTTP_PORT", 18080); } }
		public static int GamePort { get { return _Number("GAME_GAME_PORT", 18101); } }
		public static int TownPort { get { return _Number("GAME_TOWN_PORT", 18102); } }
		public static int ChatPort { get { return _Number("GAME_CHAT_PORT", 18103); } }
		public static int RaidPort { get { return _Number("GAME_RAID_PORT", 18104); } }

		/// <summary>The Assets folder: GAME_ASSETS, else the first ancestor of the working dir or of the program dir that holds one.</summary>
		public static string Assets
		{
			get
			{
				string value = Environment.GetEnvironmentVariable("GAME_ASSETS");
				if (!string.IsNullOrEmpty(value))
					return value;
				string found = _FindAssets(Directory.GetCurrentDirectory());
				if (found == null)
					found = _FindAssets(AppContext.BaseDirectory);
				return found;
			}
		}

		private static string _FindAssets(string dir)
		{
			while (!string.IsNullOrEmpty(dir))
			{
				string path = Path.Combine(dir, "Assets");
				if (Directory.Exists(path))
					return path;
				dir = Path.GetDirectoryName(dir);
			}
			return null;
		}

		private static string _Text(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		private static int _Number(string name, int fallback)
		{
			int value;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out value) ? value : fallback;
		}
	}
}
