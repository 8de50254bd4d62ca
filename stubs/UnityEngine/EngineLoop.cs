// Stand-in for the Unity engine: the player loop. The host (start/ or a test) calls EngineLoop.RunFrame()
// once per frame. Awake/OnEnable run when a component comes alive on an active object, Start before its
// first Update, then Update, coroutines, LateUpdate, end-of-frame coroutines and the destroys of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		const int AWAKE = 0, ON_ENABLE = 1, START = 2, UPDATE = 3, LATE_UPDATE = 4, ON_DISABLE = 5, ON_DESTROY = 6;
		static readonly string[] s_Names = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
		static readonly Dictionary<Type, MethodInfo[]> s_Methods = new Dictionary<Type, MethodInfo[]>();

		internal static List<SceneData> s_Scenes = new List<SceneData>();
		internal static SceneData s_Active;
		internal static SceneData s_DontDestroy;
		internal static SceneData s_Building;		// scene whose content is being made
		internal static int s_nSuspend;				// >0: no lifecycle calls (scene being made, copy being made)
		internal static int s_nTemplate;			// >0: new objects are prefab templates (in no scene)
		internal static int s_nBuildingUI;			// >0: new objects get a RectTransform
		static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<Object> s_DestroyQueue = new List<Object>();
		static List<KeyValuePair<AsyncOperation, KeyValuePair<string, LoadSceneMode>>> s_Loads = new List<KeyValuePair<AsyncOperation, KeyValuePair<string, LoadSceneMode>>>();
		static Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_LastFrameClock;

		/// <summary>Exceptions thrown by game callbacks and coroutines (logged and kept going, as the engine does).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		static EngineLoop()
		{
			Reset();
		}

		/// <summary>
		/// Drops every object, scene, coroutine, cached prefab and time, and starts again with one empty
		/// active scene (named ""). Static fields of the game's own classes are not touched.
		/// </summary>
		public static void Reset()
		{
			s_Scenes = new List<SceneData>();
			s_Active = new SceneData("");
			s_Active.m_bLoaded = true;
			s_Scenes.Add(s_Active);
			s_DontDestroy = new SceneData("DontDestroyOnLoad");
			s_DontDestroy.m_bLoaded = true;
			s_Building = null;
			s_nSuspend = s_nTemplate = s_nBuildingUI = 0;
			s_Behaviours = new List<MonoBehaviour>();
			s_Coroutines = new List<Coroutine>();
			s_DestroyQueue = new List<Object>();
			s_Loads.Clear();
			Errors.Clear();
			QuitRequested = false;
			Resources.ClearCache();
			Time.Reset();
			s_LastFrameClock = s_Clock.Elapsed.TotalSeconds;
		}

		/// <summary>Runs one frame, with deltaTime the real time since the previous frame.</summary>
		public static void RunFrame()
		{
			double now = s_Clock.Elapsed.TotalSeconds;
			float dt = (float)Math.Min(now - s_LastFrameClock, 1.0 / 3.0);
			RunFrame(dt);
		}

		/// <summary>Runs n frames of the given deltaTime each.</summary>
		public static void RunFrames(int count, float deltaTime)
		{
			for (int i = 0; i < count; i++)
				RunFrame(deltaTime);
		}

		/// <summary>Runs one frame of the given deltaTime (seconds of game time).</summary>
		public static void RunFrame(float deltaTime)
		{
			// Input between frames (a click from the host or a test) is what Unity handles during a
			// frame's Update: the end of that frame comes before the next one starts.
			_StepBetweenFrames();
			s_bInFrame = true;
			s_LastFrameClock = s_Clock.Elapsed.TotalSeconds;
			Time.Advance(deltaTime);
			_ProcessLoads();
			_StartNew();
			_CallAll(UPDATE);
			_StepCoroutines(false);
			_CallAll(LATE_UPDATE);
			_StepCoroutines(true);
			FlushDestroys();
			s_bInFrame = false;
		}

		static bool s_bInFrame;

		static void _StartNew()
		{
			// Objects made during a Start are started in the same frame, before any Update. Among the
			// objects made together, the last made (the children of a scene or prefab) start first.
			for (bool started = true; started; )
			{
				started = false;
				MonoBehaviour[] behaviours = s_Behaviours.ToArray();
				Array.Reverse(behaviours);
				foreach (MonoBehaviour mb in behaviours)
				{
					if (!mb.m_bDestroyed && mb.m_bEnabledCalled && !mb.m_bStarted)
					{
						mb.m_bStarted = true;
						started = true;
						_Call(mb, START);
					}
				}
			}
		}

		// Coroutines that began waiting for the end of a frame between frames. Objects that input
		// made are started in that frame, before its end.
		static void _StepBetweenFrames()
		{
			if (s_Coroutines.Exists(co => co.m_bBetweenFrames))
				_StartNew();
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (co.m_bBetweenFrames && !co.m_bDone && Object.IsAlive(co.m_Owner))
				{
					co.m_bBetweenFrames = false;
					_Step(co);
				}
		}

		static void _CallAll(int which)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_bDestroyed && mb.m_bEnabledCalled && mb.m_bStarted)
					_Call(mb, which);
		}

		//---------------------------------------------------------------
		// Lifecycle calls

		static MethodInfo[] _MethodsOf(Type type)
		{
			MethodInfo[] methods;
			if (s_Methods.TryGetValue(type, out methods))
				return methods;
			methods = new MethodInfo[s_Names.Length];
			for (int i = 0; i < s_Names.Length; i++)
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = t.GetMethod(s_Names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m != null)
					{
						methods[i] = m;
						break;
					}
				}
			}
			s_Methods[type] = methods;
			return methods;
		}

		static void _Call(MonoBehaviour mb, int which)
		{
			MethodInfo m = _MethodsOf(mb.GetType())[which];
			if (m != null)
				Invoke(m, mb, null);
		}

		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				_Report(e.InnerException ?? e);
				return null;
			}
		}

		static void _Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogException(e);
		}

		// Brings the components of go and its children in line with their active/enabled state:
		// Awake and OnEnable when they come alive, OnDisable when they go inactive.
		internal static void Sync(GameObject go, bool children)
		{
			if (s_nSuspend > 0 || go.m_bDestroyed)
				return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_bDestroyed)
					continue;
				if (go.activeInHierarchy)
				{
					if (!mb.m_bAwoken)
					{
						mb.m_bAwoken = true;
						s_Behaviours.Add(mb);
						_Call(mb, AWAKE);
					}
					if (mb.enabled && !mb.m_bEnabledCalled && !mb.m_bDestroyed && go.activeInHierarchy)
					{
						mb.m_bEnabledCalled = true;
						_Call(mb, ON_ENABLE);
					}
					else if (!mb.enabled && mb.m_bEnabledCalled)
					{
						mb.m_bEnabledCalled = false;
						_Call(mb, ON_DISABLE);
					}
				}
				else
				{
					if (mb.m_bEnabledCalled)
					{
						mb.m_bEnabledCalled = false;
						_Call(mb, ON_DISABLE);
					}
					StopCoroutines(mb, null);
				}
			}
			if (!children)
				return;
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				Sync(child.m_GameObject, true);
		}

		//---------------------------------------------------------------
		// Scenes and roots

		internal static bool PlaceNewObjects
		{
			get { return s_nTemplate == 0; }
		}

		internal static void AddRoot(GameObject go, SceneData scene)
		{
			if (scene == null)
			{
				if (go.m_Scene != null)
					scene = go.m_Scene;
				else if (s_nTemplate > 0)
					return;
				else
					scene = s_Building ?? s_Active;
			}
			go.m_Scene = scene;
			if (!scene.m_Roots.Contains(go))
				scene.m_Roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go)
		{
			if (go.m_Scene != null)
				go.m_Scene.m_Roots.Remove(go);
			go.m_Scene = null;
		}

		internal static void MoveToDontDestroy(GameObject go)
		{
			GameObject root = go.Root;
			if (root.m_Scene == null || root.m_Scene == s_DontDestroy)
				return;
			root.m_Scene.m_Roots.Remove(root);
			root.m_Scene = null;
			AddRoot(root, s_DontDestroy);
		}

		internal static IEnumerable<GameObject> LiveRoots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (SceneData s in s_Scenes)
				if (s.m_bLoaded)
					roots.AddRange(s.m_Roots);
			roots.AddRange(s_DontDestroy.m_Roots);
			return roots;
		}

		// Components (or GameObjects) of the given type on objects that are active in a loaded scene.
		internal static IEnumerable<Object> FindLive(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject root in LiveRoots())
				_FindLive(root, type, found);
			return found;
		}

		static void _FindLive(GameObject go, Type type, List<Object> found)
		{
			if (!go.m_bActive || go.m_bDestroyed)
				return;
			if (type.IsInstanceOfType(go))
				found.Add(go);
			foreach (Component c in go.m_Components)
				if (type.IsInstanceOfType(c) && !c.m_bDestroyed)
					found.Add(c);
			foreach (Transform child in go.m_Transform.m_Children)
				_FindLive(child.m_GameObject, type, found);
		}

		internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation(false);
			s_Loads.Add(new KeyValuePair<AsyncOperation, KeyValuePair<string, LoadSceneMode>>(op, new KeyValuePair<string, LoadSceneMode>(name, mode)));
			return op;
		}

		static void _ProcessLoads()
		{
			while (s_Loads.Count > 0)
			{
				var load = s_Loads[0];
				s_Loads.RemoveAt(0);
				LoadNow(load.Value.Key, load.Value.Value);
				load.Key.m_bDone = true;
				load.Key.progress = 1f;
			}
		}

		internal static SceneData LoadNow(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData old in s_Scenes.ToArray())
					UnloadNow(old);
				FlushDestroys();
				// The stand-in scene UnloadNow leaves when the last one goes (named after it) is no
				// scene of the game: an empty one goes too, so the old scene is not found loaded.
				foreach (SceneData left in s_Scenes.ToArray())
					if (left.m_Roots.Count == 0)
					{
						left.m_bLoaded = false;
						s_Scenes.Remove(left);
					}
			}
			SceneData scene = new SceneData(name);
			s_Scenes.Add(scene);
			if (mode == LoadSceneMode.Single || s_Active == null)
				s_Active = scene;
			s_nSuspend++;
			s_Building = scene;
			try
			{
				scene.m_bLoaded = true;
				SceneContent.Build(scene);
			}
			finally
			{
				s_Building = null;
				s_nSuspend--;
			}
			foreach (GameObject root in scene.m_Roots.ToArray())
				Sync(root, true);
			return scene;
		}

		internal static void UnloadNow(SceneData scene)
		{
			foreach (GameObject root in scene.m_Roots.ToArray())
				DestroyNow(root);
			scene.m_bLoaded = false;
			s_Scenes.Remove(scene);
			if (s_Active == scene)
				s_Active = s_Scenes.Count > 0 ? s_Scenes[0] : null;
			if (s_Active == null)
			{
				// The engine always has an active scene; new objects go there.
				s_Active = new SceneData(scene.m_Name);
				s_Active.m_bLoaded = true;
				s_Scenes.Add(s_Active);
			}
		}

		//---------------------------------------------------------------
		// Destroy

		internal static void QueueDestroy(Object obj)
		{
			if (Object.IsAlive(obj) && !s_DestroyQueue.Contains(obj))
				s_DestroyQueue.Add(obj);
		}

		internal static void FlushDestroys()
		{
			while (s_DestroyQueue.Count > 0)
			{
				Object[] batch = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj))
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				_DisableTree(go);
				_DestroyTree(go);
				if (go.m_Transform.m_Parent != null)
					go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
				else
					RemoveRoot(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
					return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					if (mb.m_bEnabledCalled)
					{
						mb.m_bEnabledCalled = false;
						_Call(mb, ON_DISABLE);
					}
					if (mb.m_bAwoken)
						_Call(mb, ON_DESTROY);
					StopCoroutines(mb, null);
					s_Behaviours.Remove(mb);
				}
				c.m_bDestroyed = true;
				if (c.m_GameObject != null)
					c.m_GameObject.m_Components.Remove(c);
				return;
			}
			obj.m_bDestroyed = true;
		}

		static void _DisableTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_bEnabledCalled)
				{
					mb.m_bEnabledCalled = false;
					_Call(mb, ON_DISABLE);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				_DisableTree(child.m_GameObject);
		}

		// The object's OnDestroy runs before its children go: a child that it moves out of the tree
		// (a pooled item given back to its pool) lives on, as the game's pools expect.
		static void _DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					if (mb.m_bAwoken && !mb.m_bDestroyed)
						_Call(mb, ON_DESTROY);
					StopCoroutines(mb, null);
					s_Behaviours.Remove(mb);
				}
				c.m_bDestroyed = true;
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				_DestroyTree(child.m_GameObject);
			go.m_bDestroyed = true;
		}

		//---------------------------------------------------------------
		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			s_Coroutines.Add(co);
			_Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, object which)
		{
			for (int i = s_Coroutines.Count - 1; i >= 0; i--)
			{
				Coroutine co = s_Coroutines[i];
				if (ReferenceEquals(co.m_Owner, owner) && (which == null || co == which || co.m_Routine == which))
				{
					co.m_bDone = true;
					s_Coroutines.RemoveAt(i);
				}
			}
		}

		static void _Step(Coroutine co)
		{
			co.m_Wait = null;
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				_Report(e);
				more = false;
			}
			if (co.m_bDone)
				return;
			if (!more)
			{
				co.m_bDone = true;
				s_Coroutines.Remove(co);
				return;
			}
			object y = co.m_Routine.Current;
			co.m_nFrame = Time.frameCount;
			if (y is IEnumerator)
				y = StartCoroutine(co.m_Owner, (IEnumerator)y);
			else if (y is WaitForSeconds)
				co.m_fResume = Time.time + ((WaitForSeconds)y).m_fSeconds;
			co.m_bBetweenFrames = y is WaitForEndOfFrame && !s_bInFrame;
			co.m_Wait = y;
		}

		static bool _Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_Wait;
			if (endOfFrame)
				return w is WaitForEndOfFrame;
			if (w is WaitForEndOfFrame)
				return false;
			if (w is Coroutine)
				return ((Coroutine)w).m_bDone;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone && Time.frameCount > co.m_nFrame;
			if (w is WaitForSeconds)
				return Time.time >= co.m_fResume && Time.frameCount > co.m_nFrame;
			return Time.frameCount > co.m_nFrame;
		}

		static void _StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_bDone)
					continue;
				if (!Object.IsAlive(co.m_Owner))
				{
					co.m_bDone = true;
					s_Coroutines.Remove(co);
					continue;
				}
				if (_Ready(co, endOfFrame))
					_Step(co);
			}
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; }
		public static int frameCount { get; private set; }
		static Stopwatch s_Real = Stopwatch.StartNew();

		public static float realtimeSinceStartup
		{
			get { return (float)s_Real.Elapsed.TotalSeconds; }
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal object m_Wait;
		internal int m_nFrame;
		internal float m_fResume;
		internal bool m_bDone;
		internal bool m_bBetweenFrames;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Routine = routine;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;

		public WaitForSeconds(float seconds)
		{
			m_fSeconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A yield that waits while keepWaiting is true (WWW is one).
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_bDone;

		// Made by code itself, it is already done: yielding it waits one frame.
		public AsyncOperation() : this(true) { }

		internal AsyncOperation(bool done)
		{
			m_bDone = done;
			progress = done ? 1f : 0f;
		}

		public bool isDone
		{
			get { return m_bDone; }
		}

		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}
