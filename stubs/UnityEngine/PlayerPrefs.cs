// Stand-in for the Unity engine: PlayerPrefs, kept as "key=value" lines in a plain text file beside the
// program (PlayerPrefs.FilePath; a test may point it elsewhere). Every change is written at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string s_Path;
		static Dictionary<string, string> s_Values;

		/// <summary>The file (not an engine member); default PlayerPrefs.txt in the program's folder.</summary>
		public static string FilePath
		{
			get { return s_Path ?? (s_Path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")); }
			set
			{
				s_Path = value;
				s_Values = null;
			}
		}

		static Dictionary<string, string> _Values
		{
			get
			{
				if (s_Values != null)
					return s_Values;
				s_Values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
					{
						int eq = line.IndexOf('=');
						if (eq > 0)
							s_Values[_Unescape(line.Substring(0, eq))] = _Unescape(line.Substring(eq + 1));
					}
				}
				return s_Values;
			}
		}

		static string _Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
		}

		static string _Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}

		static void _Set(string key, string value)
		{
			_Values[key] = value;
			Save();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in _Values)
				lines.Add(_Escape(pair.Key) + "=" + _Escape(pair.Value));
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(FilePath, lines, new UTF8Encoding(false));
		}

		public static bool HasKey(string key) { return _Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (_Values.Remove(key))
				Save();
		}

		public static void DeleteAll()
		{
			_Values.Clear();
			Save();
		}

		public static void SetInt(string key, int value) { _Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { _Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { _Set(key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, ""); }

		/// <summary>
		/// Values are kept as text whichever setter stored them, so GetInt reads a SetString value
		/// of "5" as 5 and GetString returns the text of any stored number; Unity keeps each
		/// value's type and returns the default value when the getter's type does not match.
		/// </summary>
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int n;
			return _Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			float f;
			return _Values.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return _Values.TryGetValue(key, out v) ? v : defaultValue;
		}
	}
}
