// Replaces the Lidgren networking library (Lidgren.Network), which NuGet doesn't serve here:
// NetClient, a peer with at most one connection, to a server.
namespace Lidgren.Network
{
	public class NetClient : NetPeer
	{
		private NetConnection m_serverConnection;

		public NetClient(NetPeerConfiguration config)
			: base(config)
		{
		}

		/// <summary>The connection to the server once it is up, else null.</summary>
		public NetConnection ServerConnection
		{
			get
			{
				NetConnection connection = m_serverConnection;
				return (connection != null && connection.Status == NetConnectionStatus.Connected) ? connection : null;
			}
		}

		/// <summary>Disconnected until the connection is up (as in Lidgren, also while connecting).</summary>
		public NetConnectionStatus ConnectionStatus
		{
			get
			{
				NetConnection connection = ServerConnection;
				return connection == null ? NetConnectionStatus.Disconnected : connection.Status;
			}
		}

		/// <summary>Null (and nothing is done) while connected or connecting already.</summary>
		public override NetConnection Connect(string host, int port)
		{
			NetConnection connection = new NetConnection(this);
			lock (m_connections)
			{
				if (m_serverConnection != null && m_serverConnection.Status != NetConnectionStatus.Disconnected)
					return null;
				connection.BeginConnect();
				m_serverConnection = connection;
			}
			_ConnectInBackground(connection, host, port);
			return connection;
		}

		public void Disconnect(string byeMessage)
		{
			NetConnection connection = m_serverConnection;
			if (connection != null)
				connection.Disconnect(byeMessage);
		}

		/// <summary>Sends to the server; dropped when not connected.</summary>
		public void SendMessage(NetOutgoingMessage msg, NetDeliveryMethod method)
		{
			NetConnection connection = ServerConnection;
			if (connection == null)
				return;
			SendMessage(msg, connection, method);
		}
	}
}
