// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent with run-time listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Keeps listeners as delegates in one list per event and calls them in the order they were
	/// added.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

		public void RemoveAllListeners()
		{
			m_Calls.Clear();
		}

		public int GetListenerCount()
		{
			return m_Calls.Count;
		}

		internal void _Add(Delegate call)
		{
			if (call != null)
				m_Calls.Add(call);
		}

		internal void _Remove(Delegate call)
		{
			// Removes only the first matching listener in this stub, unlike Unity, which removes
			// every match.
			int i = m_Calls.FindIndex(d => d.Equals(call));
			if (i >= 0)
				m_Calls.RemoveAt(i);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { _Add(call); }
		public void RemoveListener(UnityAction call) { _Remove(call); }

		public void Invoke()
		{
			foreach (Delegate d in m_Calls.ToArray())
				((UnityAction)d)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { _Add(call); }
		public void RemoveListener(UnityAction<T0> call) { _Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in m_Calls.ToArray())
				((UnityAction<T0>)d)(arg0);
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { _Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { _Remove(call); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (Delegate d in m_Calls.ToArray())
				((UnityAction<T0, T1>)d)(arg0, arg1);
		}
	}
}
