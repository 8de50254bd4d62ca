// Replaces the Lidgren networking library (Lidgren.Network), which NuGet doesn't serve here:
// the enums of the library, with Lidgren's own values.
namespace Lidgren.Network
{
	public enum NetConnectionStatus : byte
	{
		None = 0,
		InitiatedConnect = 1,
		ReceivedInitiation = 2,
		RespondedAwaitingApproval = 3,
		RespondedConnect = 4,
		Connected = 5,
		Disconnecting = 6,
		Disconnected = 7,
	}

	public enum NetDeliveryMethod : byte
	{
		Unknown = 0,
		ReliableOrdered = 67,
	}

	public enum NetIncomingMessageType
	{
		Error = 0,
		StatusChanged = 1 << 0,
		UnconnectedData = 1 << 1,
		Data = 1 << 3,
		VerboseDebugMessage = 1 << 7,
		DebugMessage = 1 << 8,
		WarningMessage = 1 << 9,
		ErrorMessage = 1 << 10,
	}
}
