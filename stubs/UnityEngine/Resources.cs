// Stand-in for the Unity engine: Resources. "prefabs/..." paths give a prefab template (not in any scene)
// carrying the game's MonoBehaviour whose `const string PATH` equals the path (or the class named like the
// file, base_text -> BaseText); Instantiate of it makes the live copy. Other paths read the file
// Assets/Resources/<path>.* under Application.ContentRoot; a missing file gives null, as in the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static void ClearCache()
		{
			s_Cache = new Dictionary<string, Object>();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type type)
		{
			string key = type.FullName + "|" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && Object.IsAlive(cached))
				return cached;
			Object result = null;
			if ((type == typeof(Object) || type == typeof(GameObject)) && path.StartsWith("prefabs/", StringComparison.Ordinal))
				result = _MakePrefab(path);
			else
			{
				string file = _FindFile(path);
				if (file != null)
					result = AssetFactory.Make(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), File.ReadAllBytes(file), type);
			}
			if (result != null)
				s_Cache[key] = result;
			return result;
		}

		static string _FindFile(string path)
		{
			string full = Path.Combine(Application.dataPath, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			string name = Path.GetFileName(full);
			if (!Directory.Exists(dir))
				return null;
			foreach (string f in Directory.GetFiles(dir, name + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta", StringComparison.Ordinal))
					return f;
			return null;
		}

		static GameObject _MakePrefab(string path)
		{
			Type type = TypeIndex.PrefabType(path);
			EngineLoop.s_nTemplate++;
			EngineLoop.s_nBuildingUI++;
			try
			{
				GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				string parts;
				if (type != null)
					Wiring.AddBuilt(go, type, 0);
				else if (Wiring.s_PrefabPaths.TryGetValue(path, out parts))
					Wiring.BuildParts(go, parts);
				return go;
			}
			finally
			{
				EngineLoop.s_nBuildingUI--;
				EngineLoop.s_nTemplate--;
			}
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Frees nothing and gives an operation that is already done; Unity's unload runs over
			// later frames.
			return new AsyncOperation(true);
		}

		/// <summary>
		/// Does nothing, so Load keeps returning the cached object; Unity releases the asset from
		/// memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}

	// Makes engine assets from file bytes (Resources and AssetBundle).
	internal static class AssetFactory
	{
		internal static Object Make(string name, string ext, byte[] bytes, Type want)
		{
			ext = (ext ?? "").TrimStart('.').ToLowerInvariant();
			Object o;
			if (want == typeof(TextAsset))
				o = new TextAsset(bytes);
			else if (want == typeof(Texture) || want == typeof(Texture2D))
				o = _Texture(bytes);
			else if (want == typeof(Sprite))
			{
				Texture2D tex = _Texture(bytes);
				// Load<Sprite> wraps the whole image with a centred pivot from any image file,
				// where Unity needs the texture imported as a sprite.
				o = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			}
			else if (want == typeof(AudioClip))
				o = new AudioClip(bytes);
			else if (ext == "png" || ext == "jpg" || ext == "jpeg" || ext == "tga")
				o = _Texture(bytes);
			else if (ext == "wav" || ext == "ogg" || ext == "mp3")
				o = new AudioClip(bytes);
			else
				o = new TextAsset(bytes);
			if (!want.IsInstanceOfType(o))
				return null;
			o.name = name;
			return o;
		}

		static Texture2D _Texture(byte[] bytes)
		{
			Texture2D tex = new Texture2D(2, 2);
			tex.LoadImage(bytes);
			return tex;
		}
	}
}
