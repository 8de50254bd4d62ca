// Stand-in for the Unity engine: UnityEngine.Object, Component, Behaviour and MonoBehaviour.
// A destroyed Object compares equal to null and converts to false, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	public class Object
	{
		[NonSerialized] string m_Name;
		[NonSerialized] internal bool m_bDestroyed;
		[NonSerialized] static int s_nNextID;
		[NonSerialized] readonly int m_nID = ++s_nNextID;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value; }

		/// <summary>
		/// In this stub the flags are only stored, while in Unity they change how the editor shows,
		/// edits and saves the object.
		/// </summary>
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return m_nID;
		}

		internal static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.m_bDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = IsAlive(a), aliveB = IsAlive(b);
			if (!aliveA || !aliveB)
				return aliveA == aliveB;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return !IsAlive(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return m_nID;
		}

		public override string ToString()
		{
			return string.Format("{0} ({1})", name, GetType().FullName);
		}

		internal virtual Object CloneAsset()
		{
			return (Object)MemberwiseClone();
		}

		// Destroyed at the end of the current frame (GameObjects and Components), as in the engine.
		public static void Destroy(Object obj)
		{
			EngineLoop.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				EngineLoop.MoveToDontDestroy(go);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Instantiate(original, parent);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Instantiate(original, parent);
		}

		// Only objects of loaded scenes that are active in the hierarchy, as in the engine.
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.FindLive(type))
				return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return new List<Object>(EngineLoop.FindLive(type)).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineLoop.FindLive(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		internal override string GetName() { return m_GameObject == null ? null : m_GameObject.name; }
		internal override void SetName(string value) { m_GameObject.name = value; }

		// Called on engine-side components after Instantiate copied their fields.
		internal virtual void AfterClone() { }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>() { return m_GameObject.GetComponentsInParent<T>(); }

		public void SendMessage(string methodName, object value = null)
		{
			m_GameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (m_GameObject != null)
					EngineLoop.Sync(m_GameObject, false);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_bAwoken;
		[NonSerialized] internal bool m_bEnabledCalled;
		[NonSerialized] internal bool m_bStarted;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError(string.Format("Coroutine couldn't be started because the the game object '{0}' is inactive!", name));
				return null;
			}
			return EngineLoop.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
						continue;
					int count = m.GetParameters().Length;
					if (count > 1 || (count == 1) != (value != null))
						continue;
					IEnumerator routine = (IEnumerator)m.Invoke(this, count == 1 ? new object[] { value } : null);
					return StartCoroutine(routine);
				}
			}
			Debug.LogError(string.Format("Coroutine '{0}' couldn't be started!", methodName));
			return null;
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineLoop.StopCoroutines(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			EngineLoop.StopCoroutines(this, routine);
		}

		public void StopAllCoroutines()
		{
			EngineLoop.StopCoroutines(this, null);
		}
	}
}
