// Replaces the Lidgren networking library (Lidgren.Network), which NuGet doesn't serve here:
// NetConnection, one TCP link on 127.0.0.1. A frame on the wire is the body's length (4 bytes,
// little-endian) followed by the body, so delivery is reliable and ordered.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Lidgren.Network
{
	public class NetConnection
	{
		private readonly object m_lock = new object();
		private TcpClient m_tcp;
		private NetworkStream m_stream;

		internal NetConnection(NetPeer peer)
		{
			Peer = peer;
			Status = NetConnectionStatus.None;
		}

		public NetPeer Peer { get; private set; }

		public NetConnectionStatus Status { get; private set; }

		public IPEndPoint RemoteEndPoint { get; private set; }

		/// <summary>Free for the application's own use.</summary>
		public object Tag { get; set; }

		public void SendMessage(NetOutgoingMessage msg, NetDeliveryMethod method)
		{
			Peer.SendMessage(msg, this, method);
		}

		/// <summary>Closes the link; the peer then reads a StatusChanged Disconnected message with this reason.</summary>
		public void Disconnect(string byeMessage)
		{
			_SetDisconnected(byeMessage);
		}

		/// <summary>Moves to InitiatedConnect; false if the link is still in use.</summary>
		internal bool BeginConnect()
		{
			lock (m_lock)
			{
				if (Status != NetConnectionStatus.None && Status != NetConnectionStatus.Disconnected)
					return false;
				Status = NetConnectionStatus.InitiatedConnect;
				return true;
			}
		}

		/// <summary>Takes over a connected socket, reports Connected and starts the reading thread.</summary>
		internal void Attach(TcpClient tcp)
		{
			lock (m_lock)
			{
				// Disconnect was called while connecting.
				if (Status == NetConnectionStatus.Disconnected)
				{
					tcp.Close();
					return;
				}
				tcp.NoDelay = true;
				m_tcp = tcp;
				m_stream = tcp.GetStream();
				RemoteEndPoint = (IPEndPoint)tcp.Client.RemoteEndPoint;
				Status = NetConnectionStatus.Connected;
			}
			Peer.AddConnection(this);
			Peer.ReleaseStatus(this, NetConnectionStatus.Connected, "Connected");
			Thread reader = new Thread(_ReadLoop);
			reader.IsBackground = true;
			reader.Name = "NetConnection reader";
			reader.Start();
		}

		internal void FailConnect(string reason)
		{
			_SetDisconnected(reason);
		}

		internal void SendFrame(byte[] data, int length)
		{
			byte[] frame = new byte[4 + length];
			frame[0] = (byte)length;
			frame[1] = (byte)(length >> 8);
			frame[2] = (byte)(length >> 16);
			frame[3] = (byte)(length >> 24);
			Buffer.BlockCopy(data, 0, frame, 4, length);
			try
			{
				lock (m_lock)
				{
					if (Status != NetConnectionStatus.Connected)
						return;
					m_stream.Write(frame, 0, frame.Length);
				}
			}
			catch (Exception e)
			{
				if (!(e is IOException) && !(e is ObjectDisposedException) && !(e is SocketException))
					throw;
				_SetDisconnected("Connection lost");
			}
		}

		private void _ReadLoop()
		{
			NetworkStream stream = m_stream;
			byte[] header = new byte[4];
			try
			{
				while (true)
				{
					if (!_ReadFully(stream, header, 4))
						break;
					int length = header[0] | (header[1] << 8) | (header[2] << 16) | (header[3] << 24);
					byte[] body = new byte[length];
					if (!_ReadFully(stream, body, length))
						break;
					Peer.ReleaseMessage(new NetIncomingMessage(NetIncomingMessageType.Data, this, body));
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			_SetDisconnected("Connection closed");
		}

		private static bool _ReadFully(NetworkStream stream, byte[] buffer, int count)
		{
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
					return false;
				read += n;
			}
			return true;
		}

		/// <summary>Only the first call reports the change; later ones do nothing.</summary>
		private void _SetDisconnected(string reason)
		{
			lock (m_lock)
			{
				if (Status == NetConnectionStatus.Disconnected || Status == NetConnectionStatus.None)
					return;
				Status = NetConnectionStatus.Disconnected;
				if (m_tcp != null)
					m_tcp.Close();
				m_tcp = null;
				m_stream = null;
			}
			Peer.RemoveConnection(this);
			Peer.ReleaseStatus(this, NetConnectionStatus.Disconnected, reason);
		}

		public override string ToString()
		{
			return "[NetConnection " + RemoteEndPoint + " " + Status + "]";
		}
	}
}
