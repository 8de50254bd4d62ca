// Stand-in for the Unity engine: GameObject (components, active flags, lookup by name or path).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_bActive = true;
		internal SceneData m_Scene;			// set on root objects of a scene; null on prefab templates
		string m_Tag = "Untagged";

		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, EngineLoop.PlaceNewObjects)
		{
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			bool rect = EngineLoop.s_nBuildingUI > 0;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (inScene)
				EngineLoop.AddRoot(this, null);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is accepted here, unlike Unity, which raises an error when the tag is not
			// defined in the tag manager.
			set { m_Tag = value; }
		}

		public bool CompareTag(string tag)
		{
			// Compares the strings only, unlike Unity, which also reports an error when the tag is
			// not defined.
			return m_Tag == tag;
		}

		public bool activeSelf
		{
			get { return m_bActive; }
		}

		// Active flags up the chain, without asking whether the object is in a loaded scene.
		internal bool ActiveChain
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_bActive)
						return false;
				return true;
			}
		}

		internal GameObject Root
		{
			get
			{
				Transform t = m_Transform;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t.m_GameObject;
			}
		}

		internal bool IsLive
		{
			get
			{
				GameObject root = Root;
				return !m_bDestroyed && root.m_Scene != null && root.m_Scene.m_bLoaded;
			}
		}

		public bool activeInHierarchy
		{
			get { return IsLive && ActiveChain; }
		}

		public Scene scene
		{
			get { return new Scene(Root.m_Scene); }
		}

		public void SetActive(bool value)
		{
			if (m_bActive == value)
				return;
			m_bActive = value;
			EngineLoop.Sync(this, true);
		}

		//---------------------------------------------------------------
		// Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform))
					EnsureRectTransform();
				return m_Transform;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type need in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (need != null && GetComponent(need) == null)
						AddComponent(need);
			}
			if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type))
				EnsureRectTransform();
			Component comp = (Component)Activator.CreateInstance(type, true);
			comp.m_GameObject = this;
			m_Components.Add(comp);
			if (comp is MonoBehaviour)
				EngineLoop.Sync(this, false);
			return comp;
		}

		internal void EnsureRectTransform()
		{
			if (m_Transform is RectTransform)
				return;
			Transform old = m_Transform;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = this;
			rt.m_LocalPosition = old.m_LocalPosition;
			rt.m_LocalRotation = old.m_LocalRotation;
			rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			rt.m_Children = old.m_Children;
			if (old.m_Parent != null)
				old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			foreach (Transform child in rt.m_Children)
				child.m_Parent = rt;
			m_Components[m_Components.IndexOf(old)] = rt;
			m_Transform = rt;
			old.m_bDestroyed = true;
		}

		public T GetComponent<T>()
		{
			object c = GetComponent(typeof(T));
			return c == null ? default(T) : (T)c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_bDestroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			_Collect(this, typeof(T), list, false, true);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			if (includeInactive || ActiveChain)
				_Collect(this, typeof(T), list, includeInactive, false);
			return list.ToArray();
		}

		static void _Collect<T>(GameObject go, Type type, List<T> list, bool includeInactive, bool selfOnly)
		{
			foreach (Component c in go.m_Components)
				if (type.IsInstanceOfType(c) && !c.m_bDestroyed)
					list.Add((T)(object)c);
			if (selfOnly)
				return;
			foreach (Transform child in go.m_Transform.m_Children)
				if (includeInactive || child.m_GameObject.m_bActive)
					_Collect(child.m_GameObject, type, list, includeInactive, false);
		}

		public T GetComponentInParent<T>()
		{
			// Inactive ancestors are searched too, unlike Unity, whose GetComponentInParent<T>()
			// without includeInactive skips components on inactive GameObjects.
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				T c = t.m_GameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>()
		{
			List<T> list = new List<T>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				_Collect(t.m_GameObject, typeof(T), list, true, true);
			return list.ToArray();
		}

		//---------------------------------------------------------------
		// Messages and lookup

		// Calls the named method (no argument, or one argument when value is given) on every component.
		public void SendMessage(string methodName, object value = null)
		{
			bool found = false;
			foreach (Component c in m_Components.ToArray())
			{
				for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				{
					MethodInfo m = null;
					foreach (MethodInfo cand in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						int n = cand.GetParameters().Length;
						if (cand.Name == methodName && (n == 0 || (n == 1 && (value == null || cand.GetParameters()[0].ParameterType.IsInstanceOfType(value)))))
						{
							m = cand;
							break;
						}
					}
					if (m == null)
						continue;
					found = true;
					EngineLoop.Invoke(m, c, m.GetParameters().Length == 1 ? new object[] { value } : null);
					break;
				}
			}
			if (!found)
				Debug.LogError(string.Format("SendMessage {0} has no receiver on '{1}'!", methodName, name));
		}

		// Finds an active object of a loaded scene by name, or by path ("a/b") from a root.
		public static GameObject Find(string name)
		{
			foreach (GameObject root in EngineLoop.LiveRoots())
			{
				if (!root.m_bActive)
					continue;
				if (name.IndexOf('/') >= 0)
				{
					string path = name.TrimStart('/');
					int slash = path.IndexOf('/');
					if (slash < 0)
					{
						if (root.name == path)
							return root;
						continue;
					}
					if (root.name != path.Substring(0, slash))
						continue;
					Transform t = root.m_Transform.Find(path.Substring(slash + 1));
					if (t != null && t.m_GameObject.ActiveChain)
						return t.m_GameObject;
					continue;
				}
				GameObject found = _FindActive(root, name);
				if (found != null)
					return found;
			}
			return null;
		}

		static GameObject _FindActive(GameObject go, string name)
		{
			if (!go.m_bActive)
				return null;
			if (go.name == name)
				return go;
			foreach (Transform child in go.m_Transform.m_Children)
			{
				GameObject found = _FindActive(child.m_GameObject, name);
				if (found != null)
					return found;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws a
			// UnityException.
			foreach (Object o in EngineLoop.FindLive(typeof(Transform)))
				if (((Transform)o).m_GameObject.m_Tag == tag)
					return ((Transform)o).m_GameObject;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}
	}
}
