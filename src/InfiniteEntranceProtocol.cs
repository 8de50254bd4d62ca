/*
 * Sends the floor number to enter. Nothing is read from the reply, and with no OnComplete defined
 * here the base behaviour applies.
 */
using UnityEngine;
using Lidgren.Network;

public class InfiniteEntranceProtocol : GameProtocol {
    public const int PROTOCOL = 136;
	public InfiniteEntranceProtocol() : base(PROTOCOL, true)
	{
	}

    #region Properties
    public int			EnterFloor				{ get; set; }       // 입장 Floor
    #endregion

	#region interface

	public override void Convert( NetOutgoingMessage msg )
	{
		msg.Write(EnterFloor);
	}

	public override void Parse( NetIncomingMessage msg )
	{
	}

	#endregion
}
