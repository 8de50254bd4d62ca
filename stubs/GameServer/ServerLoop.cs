// Stand-in for the game's servers: the common loop of the game, town, chat and raid servers, one
// Lidgren NetServer on 127.0.0.1 each, read on its own background thread.
using System;
using System.Threading;
using Lidgren.Network;

namespace GameServerStandIn
{
	public abstract class ServerLoop
	{
		private NetServer _Server;
		private Thread _Thread;
		private volatile bool _Running;

		protected NetServer Server { get { return _Server; } }

		public string Name { get; private set; }

		protected ServerLoop(string name)
		{
			Name = name;
		}

		/// <summary>Listens on port and returns; messages are handled on a background thread.</summary>
		public void Start(int port)
		{
			NetPeerConfiguration config = new NetPeerConfiguration("NTales");
			config.Port = port;
			_Server = new NetServer(config);
			_Server.Start();
			_Running = true;
			_Thread = new Thread(_Run);
			_Thread.IsBackground = true;
			_Thread.Name = Name;
			_Thread.Start();
		}

		public void Stop()
		{
			_Running = false;
			if (_Server != null)
				_Server.Shutdown("bye");
			if (_Thread != null)
				_Thread.Join(2000);
		}

		private void _Run()
		{
			while (_Running)
			{
				NetIncomingMessage msg = _Server.WaitMessage(100);
				if (msg == null)
					continue;
				try
				{
					lock (Accounts.Lock)
					{
						switch (msg.MessageType)
						{
							case NetIncomingMessageType.StatusChanged:
								NetConnectionStatus status = (NetConnectionStatus)msg.ReadByte();
								string reason = msg.ReadString();
								if (status == NetConnectionStatus.Connected)
									OnConnected(msg.SenderConnection);
								else if (status == NetConnectionStatus.Disconnected)
									OnDisconnected(msg.SenderConnection);
								break;
							case NetIncomingMessageType.Data:
								OnData(msg);
								break;
						}
					}
				}
				catch (Exception e)
				{
					Console.WriteLine(Name + ": " + e);
				}
				_Server.Recycle(msg);
			}
		}

		protected virtual void OnConnected(NetConnection connection)
		{
		}

		protected virtual void OnDisconnected(NetConnection connection)
		{
		}

		protected abstract void OnData(NetIncomingMessage msg);

		/// <summary>The bytes of msg after the read position; the position stays.</summary>
		protected static byte[] RestOf(NetIncomingMessage msg)
		{
			int start = (int)(msg.Position >> 3);
			byte[] body = new byte[msg.LengthBytes - start];
			Buffer.BlockCopy(msg.Data, start, body, 0, body.Length);
			return body;
		}

		protected void Send(NetConnection connection, NetOutgoingMessage msg)
		{
			_Server.SendMessage(msg, connection, NetDeliveryMethod.ReliableOrdered);
		}
	}
}
