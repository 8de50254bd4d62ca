/*
 * Sends an empty request and copies the returned highest cleared floor and ticket count into
 * InfiniteManager.
 */
using UnityEngine;
using Lidgren.Network;
/*
 * @brief  : 무한도전모드 진입시 정보 요청 프로토콜
 */
public class InfiniteInfoProtocol : GameProtocol {
    public const int PROTOCOL = 135;

    #region Member Variables
    private int			    _CurrentTicket;
    private int			    _MaxClearFloor;
    #endregion
    
	public InfiniteInfoProtocol() : base(PROTOCOL, true)
	{
	}

	#region interface

	public override void Convert( NetOutgoingMessage msg )
	{
	}

	public override void Parse( NetIncomingMessage msg )
	{
		// The highest floor comes before the ticket count on the wire, which is the reverse of the
		// field declaration order.
		_MaxClearFloor      = msg.ReadInt32();
		_CurrentTicket      = msg.ReadInt32();
	}

	public override void OnComplete()
	{
		InfiniteManager pInst	= InfiniteManager.Instance;

		pInst.m_nTotalFloor     = _MaxClearFloor;
        pInst.m_nTicketCount    = _CurrentTicket;
	}

	#endregion
}
