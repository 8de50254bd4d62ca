// Replaces the Lidgren networking library (Lidgren.Network), which NuGet doesn't serve here:
// NetServer, which listens on 127.0.0.1:Configuration.Port. Each accepted link becomes a
// NetConnection and is reported by a StatusChanged Connected message.
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Lidgren.Network
{
	public class NetServer : NetPeer
	{
		private TcpListener m_listener;

		public NetServer(NetPeerConfiguration config)
			: base(config)
		{
		}

		public override void Start()
		{
			m_listener = new TcpListener(IPAddress.Loopback, Configuration.Port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			TcpListener listener = m_listener;
			Thread thread = new Thread(() =>
			{
				try
				{
					while (true)
					{
						TcpClient tcp = listener.AcceptTcpClient();
						NetConnection connection = new NetConnection(this);
						connection.BeginConnect();
						connection.Attach(tcp);
					}
				}
				catch (SocketException)
				{
					// Shutdown stopped the listener.
				}
			});
			thread.IsBackground = true;
			thread.Name = "NetServer accept";
			thread.Start();
		}

		public override void Shutdown(string bye)
		{
			if (m_listener != null)
				m_listener.Stop();
			m_listener = null;
			base.Shutdown(bye);
		}

		public void SendToAll(NetOutgoingMessage msg, NetDeliveryMethod method)
		{
			SendMessage(msg, Connections, method, 0);
		}
	}
}
