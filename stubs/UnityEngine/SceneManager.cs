// Stand-in for the Unity engine: scenes without scene files. Loading a scene makes a main camera, the
// scene's canvas and a root object carrying the game's MonoBehaviour whose `const string NAME` equals the
// scene name; its inspector fields are filled as for prefabs (see Resources.cs).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	internal sealed class SceneData
	{
		internal string m_Name;
		internal bool m_bLoaded;
		internal List<GameObject> m_Roots = new List<GameObject>();

		internal SceneData(string name)
		{
			m_Name = name;
		}
	}

	public struct Scene
	{
		readonly SceneData m_Data;

		internal Scene(SceneData data)
		{
			m_Data = data;
		}

		public string name
		{
			get { return m_Data == null ? null : m_Data.m_Name; }
		}

		public bool isLoaded
		{
			get { return m_Data != null && m_Data.m_bLoaded; }
		}

		public int rootCount
		{
			get { return m_Data == null ? 0 : m_Data.m_Roots.Count; }
		}

		internal SceneData Data
		{
			get { return m_Data; }
		}

		public bool IsValid()
		{
			return m_Data != null;
		}

		public GameObject[] GetRootGameObjects()
		{
			return m_Data == null ? new GameObject[0] : m_Data.m_Roots.ToArray();
		}
	}

	public static class SceneManager
	{
		public static int sceneCount
		{
			get { return EngineLoop.s_Scenes.Count; }
		}

		// As in the engine, the load happens at the start of the next frame (EngineLoop.RunFrame).
		public static void LoadScene(string sceneName)
		{
			EngineLoop.QueueLoad(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			EngineLoop.QueueLoad(sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return EngineLoop.QueueLoad(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return EngineLoop.QueueLoad(sceneName, mode);
		}

		public static bool UnloadScene(string sceneName)
		{
			Scene scene = GetSceneByName(sceneName);
			if (!scene.isLoaded)
				return false;
			EngineLoop.UnloadNow(scene.Data);
			return true;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			UnloadScene(sceneName);
			return new AsyncOperation(true);
		}

		public static Scene GetActiveScene()
		{
			return new Scene(EngineLoop.s_Active);
		}

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded)
				return false;
			EngineLoop.s_Active = scene.Data;
			return true;
		}

		public static Scene GetSceneByName(string name)
		{
			foreach (SceneData s in EngineLoop.s_Scenes)
				if (s.m_bLoaded && s.m_Name == name)
					return new Scene(s);
			return new Scene(null);
		}
	}

	// What each scene holds, in place of the scene files.
	internal static class SceneContent
	{
		// Scenes whose canvas has another name and carries the scene's combat UI (GameObject.Find looks
		// them up by name): scene name -> canvas name, component type names (the field's touch
		// controls too).
		static readonly Dictionary<string, string[]> s_Canvases = new Dictionary<string, string[]>
		{
			{ "game_scene", new[] { "ui_combat", "CombatGameUI", "TouchController" } },
			{ "dungeon_scene", new[] { "ui_dungeon", "CombatDungeonUI" } },
			{ "raid_scene", new[] { "ui_raid", "CombatRaidUI" } },
			{ "pvp_scene", new[] { "ui_pvp", "CombatPvpUI" } },
			{ "pet_battle_scene", new[] { "ui_pet_battle", "CombatPetBattleUI" } },
		};

		internal static void Build(SceneData scene)
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<AudioListener>();

			string[] canvasInfo;
			if (!s_Canvases.TryGetValue(scene.m_Name, out canvasInfo))
				canvasInfo = new[] { "Canvas", null };
			EngineLoop.s_nBuildingUI++;
			try
			{
				GameObject canvas = new GameObject(canvasInfo[0]);
				RectTransform rt = (RectTransform)canvas.transform;
				rt.sizeDelta = new Vector2(Screen.width, Screen.height);
				rt.anchorMin = rt.anchorMax = Vector2.zero;
				rt.pivot = new Vector2(0.5f, 0.5f);
				canvas.AddComponent<Canvas>();
				canvas.AddComponent<UI.CanvasScaler>().referenceResolution = new Vector2(800f, 480f);
				for (int i = 1; i < canvasInfo.Length && canvasInfo[i] != null; i++)
				{
					Type ui = TypeIndex.Find(canvasInfo[i]);
					if (ui != null)
						Wiring.AddBuilt(canvas, ui, 0);
				}

				Type main = TypeIndex.SceneType(scene.m_Name);
				if (main == null)
				{
					Debug.LogError(string.Format("Scene '{0}' couldn't be loaded: no MonoBehaviour has NAME = \"{0}\".", scene.m_Name));
					return;
				}
				GameObject root = new GameObject(main.Name);
				root.transform.SetParent(canvas.transform, false);
				Wiring.AddBuilt(root, main, 0);
			}
			finally
			{
				EngineLoop.s_nBuildingUI--;
			}
		}
	}
}
