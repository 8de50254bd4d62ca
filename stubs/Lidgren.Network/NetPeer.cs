// Replaces the Lidgren networking library (Lidgren.Network), which NuGet doesn't serve here:
// NetPeer, the common part of NetClient and NetServer. Incoming data and status changes are
// queued for ReadMessage; each one also posts the registered callback to its
// SynchronizationContext (or calls it on the receiving thread when the context is null).
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace Lidgren.Network
{
	public class NetPeer
	{
		private readonly NetQueue<NetIncomingMessage> m_releasedIncoming = new NetQueue<NetIncomingMessage>(4);
		private readonly AutoResetEvent m_messageReceivedEvent = new AutoResetEvent(false);
		private readonly List<KeyValuePair<SendOrPostCallback, SynchronizationContext>> m_receiveCallbacks = new List<KeyValuePair<SendOrPostCallback, SynchronizationContext>>();
		private readonly List<KeyValuePair<NetConnection, byte[]>> m_unsent = new List<KeyValuePair<NetConnection, byte[]>>();
		private readonly object m_flushLock = new object();
		protected readonly List<NetConnection> m_connections = new List<NetConnection>();

		public NetPeer(NetPeerConfiguration config)
		{
			Configuration = config;
		}

		public NetPeerConfiguration Configuration { get; private set; }

		/// <summary>The port listened on after Start (NetServer).</summary>
		public int Port { get; protected set; }

		public List<NetConnection> Connections
		{
			get { lock (m_connections) return new List<NetConnection>(m_connections); }
		}

		public int ConnectionsCount
		{
			get { lock (m_connections) return m_connections.Count; }
		}

		public virtual void Start()
		{
		}

		/// <summary>Closes every connection.</summary>
		public virtual void Shutdown(string bye)
		{
			foreach (NetConnection connection in Connections)
				connection.Disconnect(bye);
		}

		public void RegisterReceivedCallback(SendOrPostCallback callback, SynchronizationContext syncContext)
		{
			lock (m_receiveCallbacks)
				m_receiveCallbacks.Add(new KeyValuePair<SendOrPostCallback, SynchronizationContext>(callback, syncContext));
		}

		/// <summary>The next incoming message, or null.</summary>
		public NetIncomingMessage ReadMessage()
		{
			return m_releasedIncoming.Dequeue();
		}

		/// <summary>Waits up to maxMillis for a message; null if none came.</summary>
		public NetIncomingMessage WaitMessage(int maxMillis)
		{
			NetIncomingMessage msg = ReadMessage();
			if (msg != null)
				return msg;
			m_messageReceivedEvent.WaitOne(maxMillis);
			return ReadMessage();
		}

		public void Recycle(NetIncomingMessage msg)
		{
		}

		public NetOutgoingMessage CreateMessage()
		{
			return new NetOutgoingMessage();
		}

		/// <summary>Connects to host:port over TCP in the background; Connected or Disconnected arrives as a StatusChanged message.</summary>
		public virtual NetConnection Connect(string host, int port)
		{
			NetConnection connection = new NetConnection(this);
			connection.BeginConnect();
			_ConnectInBackground(connection, host, port);
			return connection;
		}

		protected void _ConnectInBackground(NetConnection connection, string host, int port)
		{
			int timeout = (int)(Configuration.ConnectionTimeout * 1000);
			Thread thread = new Thread(() =>
			{
				TcpClient tcp = new TcpClient();
				try
				{
					if (!tcp.ConnectAsync(host, port).Wait(timeout))
					{
						tcp.Close();
						connection.FailConnect("Failed to establish connection - no response from remote host");
						return;
					}
				}
				catch (System.Exception)
				{
					tcp.Close();
					connection.FailConnect("Failed to establish connection - no response from remote host");
					return;
				}
				connection.Attach(tcp);
			});
			thread.IsBackground = true;
			thread.Name = "NetPeer connect";
			thread.Start();
		}

		public void SendMessage(NetOutgoingMessage msg, NetConnection recipient, NetDeliveryMethod method)
		{
			byte[] data = new byte[msg.LengthBytes];
			System.Buffer.BlockCopy(msg.Data, 0, data, 0, data.Length);
			lock (m_unsent)
				m_unsent.Add(new KeyValuePair<NetConnection, byte[]>(recipient, data));
			if (Configuration.AutoFlushSendQueue)
				FlushSendQueue();
		}

		public void SendMessage(NetOutgoingMessage msg, IList<NetConnection> recipients, NetDeliveryMethod method, int sequenceChannel)
		{
			foreach (NetConnection recipient in recipients)
				SendMessage(msg, recipient, method);
		}

		/// <summary>Sends every message still waiting, in the order they were sent.</summary>
		public void FlushSendQueue()
		{
			lock (m_flushLock)
			{
				List<KeyValuePair<NetConnection, byte[]>> unsent;
				lock (m_unsent)
				{
					unsent = new List<KeyValuePair<NetConnection, byte[]>>(m_unsent);
					m_unsent.Clear();
				}
				foreach (KeyValuePair<NetConnection, byte[]> pair in unsent)
					pair.Key.SendFrame(pair.Value, pair.Value.Length);
			}
		}

		internal void AddConnection(NetConnection connection)
		{
			lock (m_connections)
				m_connections.Add(connection);
		}

		internal void RemoveConnection(NetConnection connection)
		{
			lock (m_connections)
				m_connections.Remove(connection);
		}

		/// <summary>A StatusChanged message: the status byte, then the reason string.</summary>
		internal void ReleaseStatus(NetConnection connection, NetConnectionStatus status, string reason)
		{
			NetOutgoingMessage body = new NetOutgoingMessage();
			body.Write((byte)status);
			body.Write(reason);
			byte[] data = new byte[body.LengthBytes];
			System.Buffer.BlockCopy(body.Data, 0, data, 0, data.Length);
			ReleaseMessage(new NetIncomingMessage(NetIncomingMessageType.StatusChanged, connection, data));
		}

		internal void ReleaseMessage(NetIncomingMessage msg)
		{
			m_releasedIncoming.Enqueue(msg);
			m_messageReceivedEvent.Set();
			List<KeyValuePair<SendOrPostCallback, SynchronizationContext>> callbacks;
			lock (m_receiveCallbacks)
				callbacks = new List<KeyValuePair<SendOrPostCallback, SynchronizationContext>>(m_receiveCallbacks);
			foreach (KeyValuePair<SendOrPostCallback, SynchronizationContext> pair in callbacks)
			{
				if (pair.Value == null)
					pair.Key(this);
				else
					pair.Value.Post(pair.Key, this);
			}
		}
	}
}
