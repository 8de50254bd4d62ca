// Stand-in for the game's servers: the servers' read of the game data tables, the same files the
// client loads (Assets/AssetBundles/force/game_formats.xml and game_data.bytes), read as
// DataUtil.GetInfo reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace GameServerStandIn
{
	public static class GameData
	{
		private class Table
		{
			public int StartOffset;
			public int Count;
			public int RowSize;
			public List<int> OffsetSizes = new List<int>();
		}

		private static Dictionary<int, Table> _Tables;
		private static byte[] _Data;

		private static void _Load()
		{
			if (_Tables != null)
				return;
			_Tables = new Dictionary<int, Table>();
			_Data = new byte[0];
			string assets = Settings.Assets;
			if (assets == null)
				return;
			string dir = Path.Combine(assets, "AssetBundles", "force");
			string formats = Path.Combine(dir, "game_formats.xml");
			string data = Path.Combine(dir, "game_data.bytes");
			if (!File.Exists(formats) || !File.Exists(data))
				return;
			_Data = File.ReadAllBytes(data);
			XmlDocument doc = new XmlDocument();
			doc.Load(formats);
			foreach (XmlNode node in doc.SelectNodes("/DataFormats/Formats/DataFormat"))
			{
				Table table = new Table();
				table.StartOffset = int.Parse(node["StartOffset"].InnerText);
				table.Count = int.Parse(node["Count"].InnerText);
				table.RowSize = int.Parse(node["RowSize"].InnerText);
				foreach (XmlNode size in node["OffsetSizes"].ChildNodes)
					table.OffsetSizes.Add(int.Parse(size.InnerText));
				// A later table of the same category and type replaces the earlier one, as in DataUtil.
				_Tables[int.Parse(node["Category"].InnerText) * 10 + int.Parse(node["Type"].InnerText)] = table;
			}
		}

		/// <summary>The data version (int64 at offset 0, as DataUtil.VERSION); 0 without data.</summary>
		public static long Version()
		{
			_Load();
			return _Data.Length < 8 ? 0 : BitConverter.ToInt64(_Data, 0);
		}

		public static int Code(int cate, int type, int no)
		{
			return cate * 10000 + type * 1000 + no;
		}

		public static int Category(int code) { return code / 10000; }
		public static int Type(int code) { return (code % 10000) / 1000; }
		public static int No(int code) { return code % 1000; }

		/// <summary>Rows of a table; 0 when there is no such table.</summary>
		public static int Count(int cate, int type)
		{
			_Load();
			Table table;
			return _Tables.TryGetValue(cate * 10 + type, out table) ? table.Count : 0;
		}

		/// <summary>A field of a row (little-endian, the field's size); 0 past the table's end.</summary>
		public static int Get(int cate, int type, int no, int offset)
		{
			_Load();
			Table table;
			if (!_Tables.TryGetValue(cate * 10 + type, out table))
				return 0;
			if (no < 0 || no >= table.Count || offset >= table.OffsetSizes.Count)
				return 0;
			int size = offset == 0 ? table.OffsetSizes[0] : table.OffsetSizes[offset] - table.OffsetSizes[offset - 1];
			int index = table.StartOffset + table.RowSize * no + table.OffsetSizes[offset] - size;
			if (index + size > _Data.Length)
				return 0;
			long value = 0;
			for (int i = 0; i < size && i < 8; i++)
				value |= (long)_Data[index + i] << (8 * i);
			switch (size)
			{
				case 1: return _Data[index];
				case 2: return (short)value;
				default: return (int)value;
			}
		}

		public static int Get(int code, int offset)
		{
			return Get(Category(code), Type(code), No(code), offset);
		}
	}
}
