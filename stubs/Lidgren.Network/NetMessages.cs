// Replaces the Lidgren networking library (Lidgren.Network), which NuGet doesn't serve here:
// the incoming and outgoing messages.
namespace Lidgren.Network
{
	public sealed class NetOutgoingMessage : NetBuffer
	{
		internal NetOutgoingMessage()
		{
		}
	}

	public sealed class NetIncomingMessage : NetBuffer
	{
		internal NetIncomingMessage(NetIncomingMessageType type, NetConnection sender, byte[] data)
		{
			MessageType = type;
			SenderConnection = sender;
			m_data = data;
			m_bitLength = data.Length * 8;
		}

		public NetIncomingMessageType MessageType { get; private set; }

		/// <summary>The connection it came from (or whose status changed).</summary>
		public NetConnection SenderConnection { get; private set; }

		public override string ToString()
		{
			return "[NetIncomingMessage " + MessageType + " " + LengthBytes + " bytes]";
		}
	}
}
