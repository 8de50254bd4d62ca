// Replaces the Lidgren networking library (Lidgren.Network), which NuGet doesn't serve here:
// the settings of a peer.
namespace Lidgren.Network
{
	public class NetPeerConfiguration
	{
		public NetPeerConfiguration(string appIdentifier)
		{
			AppIdentifier = appIdentifier;
			AutoFlushSendQueue = true;
			ConnectionTimeout = 25.0f;
		}

		public string AppIdentifier { get; private set; }

		/// <summary>When false, sent messages wait until FlushSendQueue.</summary>
		public bool AutoFlushSendQueue { get; set; }

		/// <summary>Port a NetServer listens on (127.0.0.1); 0 picks a free one.</summary>
		public int Port { get; set; }

		/// <summary>Seconds a connect attempt may take.</summary>
		public float ConnectionTimeout { get; set; }
	}
}
