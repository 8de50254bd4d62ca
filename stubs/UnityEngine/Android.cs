// Stand-in for the Unity engine: the Java bridge. AndroidJavaClass("com.unity3d.player.UnityPlayer")
// .GetStatic<AndroidJavaObject>("currentActivity") is the activity stand-in, the class named
// "Sdk.UnityPlayerActivity" in any loaded assembly (its static Current, else a new instance);
// Call/Call<T>(name, args) call its public method of that name. UnityPlayer.UnitySendMessage is the way
// back into the game, as in the engine.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal object m_Target;

		internal AndroidJavaObject(object target)
		{
			m_Target = target;
		}

		/// <summary>
		/// Builds no Java object and leaves the target null, so every Call on an instance made this
		/// way throws the no-such-method exception; Unity creates a Java object of the named class.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args)
		{
			_Invoke(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			object result = _Invoke(methodName, args);
			if (result == null)
				return default(ReturnType);
			if (result is ReturnType)
				return (ReturnType)result;
			return (ReturnType)Convert.ChangeType(result, typeof(ReturnType));
		}

		/// <summary>
		/// Always gives the default value here, while Unity reads the named static field of the
		/// Java object.
		/// </summary>
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return default(FieldType);
		}

		object _Invoke(string methodName, object[] args)
		{
			if (m_Target == null)
				throw new Exception(string.Format("java.lang.NoSuchMethodError: no method '{0}'", methodName));
			args = args ?? new object[0];
			foreach (MethodInfo m in m_Target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != methodName || ps.Length != args.Length)
					continue;
				object[] converted = new object[args.Length];
				bool ok = true;
				for (int i = 0; i < args.Length && ok; i++)
				{
					if (args[i] == null || ps[i].ParameterType.IsInstanceOfType(args[i]))
						converted[i] = args[i];
					else
					{
						try { converted[i] = Convert.ChangeType(args[i], ps[i].ParameterType); }
						catch (Exception) { ok = false; }
					}
				}
				if (!ok)
					continue;
				try
				{
					return m.Invoke(m.IsStatic ? null : m_Target, converted);
				}
				catch (TargetInvocationException e)
				{
					throw e.InnerException ?? e;
				}
			}
			throw new Exception(string.Format("java.lang.NoSuchMethodError: no method '{0}' with {1} arguments", methodName, args.Length));
		}

		/// <summary>
		/// Releases nothing; in Unity it frees the Java reference.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		const string ACTIVITY_TYPE = "Sdk.UnityPlayerActivity";
		readonly string m_ClassName;

		public AndroidJavaClass(string className) : base(null)
		{
			m_ClassName = className;
		}

		public new FieldType GetStatic<FieldType>(string fieldName)
		{
			if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
				return (FieldType)(object)new AndroidJavaObject(_Activity());
			return default(FieldType);
		}

		static object _Activity()
		{
			Type type = _FindType(ACTIVITY_TYPE);
			if (type == null)
			{
				try
				{
					Assembly.Load("Sdk");
				}
				catch (Exception)
				{
				}
				type = _FindType(ACTIVITY_TYPE);
			}
			if (type == null)
				return null;
			PropertyInfo current = type.GetProperty("Current", BindingFlags.Public | BindingFlags.Static);
			if (current != null)
				return current.GetValue(null);
			return Activator.CreateInstance(type);
		}

		static Type _FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null)
					return t;
			}
			return null;
		}
	}

	public static class UnityPlayer
	{
		// Calls methodName(message) on the components of the active object named gameObjectName.
		public static void UnitySendMessage(string gameObjectName, string methodName, string message)
		{
			GameObject go = GameObject.Find(gameObjectName);
			if (go == null)
			{
				Debug.LogWarning(string.Format("UnitySendMessage: object '{0}' not found", gameObjectName));
				return;
			}
			go.SendMessage(methodName, message);
		}
	}
}
