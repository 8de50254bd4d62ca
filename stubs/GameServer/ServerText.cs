// Stand-in for the game's servers: the ban-word list (the same local_profanity data the client
// loads) and the time the servers tell the client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServerStandIn
{
	public static class ServerText
	{
		private static List<string> _Words;

		/// <summary>Seconds since 1970-01-01 in local time, computed as Util.GetTotalSeconds does on the client.</summary>
		public static double TotalSeconds()
		{
			return (DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
		}

		/// <summary>True if text holds a word of Assets/AssetBundles/force/local_profanity_EN.bytes ([int32 length][UTF-8] per word), any letter case.</summary>
		public static bool HasBanWord(string text)
		{
			if (_Words == null)
				_Words = _LoadWords();
			foreach (string word in _Words)
			{
				if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
					return true;
			}
			return false;
		}

		private static List<string> _LoadWords()
		{
			List<string> words = new List<string>();
			string assets = Settings.Assets;
			if (assets == null)
				return words;
			string path = Path.Combine(assets, "AssetBundles", "force", "local_profanity_EN.bytes");
			if (!File.Exists(path))
				return words;
			byte[] data = File.ReadAllBytes(path);
			int offset = 0;
			while (offset + 4 <= data.Length)
			{
				int length = BitConverter.ToInt32(data, offset);
				offset += 4;
				string word = Encoding.UTF8.GetString(data, offset, length).Trim();
				offset += length;
				if (word.Length > 0)
					words.Add(word);
			}
			return words;
		}
	}
}
