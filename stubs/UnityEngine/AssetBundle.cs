// Stand-in for the Unity engine: AssetBundle. A bundle is a zip file of its asset files; an asset is
// found by its file name without extension (case-insensitive) and made as TextAsset, Texture2D, Sprite or
// AudioClip, as Resources does.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, KeyValuePair<string, byte[]>> m_Entries = new Dictionary<string, KeyValuePair<string, byte[]>>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		AssetBundle() { }

		// Null when the bytes are not a bundle, as in the engine.
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			if (binary == null)
				return null;
			AssetBundle bundle = new AssetBundle();
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						if (entry.FullName.EndsWith("/", StringComparison.Ordinal))
							continue;
						MemoryStream ms = new MemoryStream();
						using (Stream s = entry.Open())
							s.CopyTo(ms);
						string key = Path.GetFileNameWithoutExtension(entry.Name);
						if (!bundle.m_Entries.ContainsKey(key))
							bundle.m_Entries[key] = new KeyValuePair<string, byte[]>(entry.FullName, ms.ToArray());
					}
				}
			}
			catch (InvalidDataException)
			{
				Debug.LogError("Failed to read data for the AssetBundle.");
				return null;
			}
			return bundle;
		}

		/// <summary>
		/// The returned request is already done, with its bundle set; in Unity the bundle loads in
		/// the background and the request finishes on a later frame.
		/// </summary>
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			return new AssetBundleCreateRequest(LoadFromMemory(binary));
		}

		public static AssetBundle LoadFromFile(string path)
		{
			return File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null;
		}

		public bool Contains(string name)
		{
			return m_Entries.ContainsKey(_Key(name));
		}

		static string _Key(string name)
		{
			return Path.GetFileNameWithoutExtension(name);
		}

		public string[] GetAllAssetNames()
		{
			List<string> names = new List<string>();
			foreach (KeyValuePair<string, byte[]> e in m_Entries.Values)
				names.Add(e.Key.ToLowerInvariant());
			return names.ToArray();
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(Object));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAsset(name, typeof(T)) as T;
		}

		public Object LoadAsset(string name, Type type)
		{
			KeyValuePair<string, byte[]> entry;
			if (m_bDestroyed || !m_Entries.TryGetValue(_Key(name), out entry))
				return null;
			string cacheKey = type.FullName + "|" + entry.Key;
			Object o;
			if (m_Loaded.TryGetValue(cacheKey, out o))
				return o;
			o = AssetFactory.Make(Path.GetFileNameWithoutExtension(entry.Key), Path.GetExtension(entry.Key), entry.Value, type);
			if (o != null)
				m_Loaded[cacheKey] = o;
			return o;
		}

		/// <summary>
		/// Loads at once and returns a request that is already done; Unity's request completes on a
		/// later frame.
		/// </summary>
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
		{
			return new AssetBundleRequest(LoadAsset<T>(name));
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			return new AssetBundleRequest(LoadAsset(name, type));
		}

		public Object[] LoadAllAssets()
		{
			List<Object> all = new List<Object>();
			foreach (string key in new List<string>(m_Entries.Keys))
			{
				Object o = LoadAsset(key);
				if (o != null)
					all.Add(o);
			}
			return all.ToArray();
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in m_Loaded.Values)
					o.m_bDestroyed = true;
			m_Loaded.Clear();
			m_Entries.Clear();
			m_bDestroyed = true;
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundleCreateRequest(AssetBundle bundle) : base(true)
		{
			assetBundle = bundle;
		}

		public AssetBundle assetBundle { get; private set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal AssetBundleRequest(Object asset) : base(true)
		{
			this.asset = asset;
		}

		public Object asset { get; private set; }
	}
}
