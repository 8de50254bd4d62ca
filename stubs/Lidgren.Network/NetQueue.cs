// Replaces the Lidgren networking library (Lidgren.Network), which NuGet doesn't serve here:
// NetQueue, a thread-safe queue.
using System.Collections.Generic;

namespace Lidgren.Network
{
	public sealed class NetQueue<T>
	{
		private readonly Queue<T> m_items;

		public NetQueue()
		{
			m_items = new Queue<T>();
		}

		public NetQueue(int initialCapacity)
		{
			m_items = new Queue<T>(initialCapacity);
		}

		public int Count
		{
			get { lock (m_items) return m_items.Count; }
		}

		public void Enqueue(T item)
		{
			lock (m_items) m_items.Enqueue(item);
		}

		/// <summary>The first item, or default(T) when the queue is empty.</summary>
		public T Dequeue()
		{
			lock (m_items)
			{
				if (m_items.Count == 0)
					return default(T);
				return m_items.Dequeue();
			}
		}

		public bool TryDequeue(out T item)
		{
			lock (m_items)
			{
				if (m_items.Count == 0)
				{
					item = default(T);
					return false;
				}
				item = m_items.Dequeue();
				return true;
			}
		}

		public bool Contains(T item)
		{
			lock (m_items) return m_items.Contains(item);
		}

		public void Clear()
		{
			lock (m_items) m_items.Clear();
		}
	}
}
