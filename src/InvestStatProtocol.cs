/*
 * Commits pending stat investments, then resends the character's combat stats to the server.
 */
using System;
using Lidgren.Network;

public class InvestStatProtocol : GameProtocol
{
    public const int PROTOCOL = 175;
     
	public InvestStatProtocol() : base(PROTOCOL) { }

	#region Public Method
	public override void Convert(NetOutgoingMessage msg)
    {
        // Writes one int per investment type, for indices 0 through EInvest_Max minus one,
        // followed by the value GetTempInvests returns.
        for (int i = 0; i < (int)eINVEST_STAT_TYPE.EInvest_Max; i++)
        {
            int val = InvestStatManager.Instance.GetTempInvest(i);
            msg.Write(val);
        }
        msg.Write(InvestStatManager.Instance.GetTempInvests());
    }

    public override void Parse(NetIncomingMessage msg){}

    public override void OnComplete()
    {
        InvestStatManager.Instance.SetInvestApply();

		//캐릭터 기본 정보 갱신-종족 특성 때문에
		UpdateCharInfoProtocol prot = (UpdateCharInfoProtocol)ProtocolFactory.Create(101);
		// Factory id 101 matches UpdateCharInfoProtocol.PROTOCOL; its combat type sends base
		// attack, critical damage, HP and MP.
		prot.Type = (int)eSTATUS_PROT_TYPE.EStatus_Prot_SaveTypes_Combat;
		GameNetwork.Instance.SendProtocol(prot);

        // The notification status is cleared only when no stat points remain.
        if (GameGlobal.m_pSlotInfo.prStatPoint.GetValue() == 0) { NotificationManager.ChangeStatus(0, false); }
    }
    #endregion // Public Method
}
