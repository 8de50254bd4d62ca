/*
 * Two status packets. One fetches another character's profile into CharInfoManager. The other uses
 * a stat reset, which applies the returned seed and stat values and then resends combat stats.
 */
using Lidgren.Network;
using server;

using System;

public class OtherCharInfoProtocol : GameProtocol
{
    public const int PROTOCOL = 171;

	#region Private Parameter
	private COtherCharInfo _OtherCharInfo;
	#endregion // Private Parameter

	public OtherCharInfoProtocol() : base(PROTOCOL) { }

	#region Public Method
	public long CharIdx { get; set; }
    #endregion // Public Method

    #region Public Method
    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(CharIdx);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        // A fresh COtherCharInfo is created for each reply and reads its own layout from the
        // message.
        _OtherCharInfo = new COtherCharInfo();
        _OtherCharInfo.Parse(msg);
    }

    public override void OnComplete()
    {
        CharInfoManager manager = CharInfoManager.Instance;

        // The shared m_pCharInfo goes through UserInfo_Init first, so the conversion below always
        // starts from that state.
        manager.UserInfo_Init(manager.m_pCharInfo);
        manager.m_pCharInfo.ConvertFromServer(_OtherCharInfo);
    }
	#endregion // Public Method
}

// 캐릭터 초기화권 사용
public class StatInitProtocol : GameProtocol
{
    public const int PROTOCOL = 184;

    #region Private Parameter
    private int _CurrentSeed;
    private int _CurrentStat;
    private int _CurrentInit;
    #endregion // Private Parameter

    public StatInitProtocol() : base(PROTOCOL) { }

    #region Public Method
    public override void Convert(NetOutgoingMessage msg) { }
    
    public override void Parse(NetIncomingMessage msg)
    {
        // The reply is read in order: seed balance, stat value, then the value passed with it to
        // SetStatInit.
        _CurrentSeed = msg.ReadInt32();
        _CurrentStat = msg.ReadInt32();
        _CurrentInit = msg.ReadInt32();
    }

    public override void OnComplete()
    {
        Inventory.Instance.SetApplySeed(_CurrentSeed);
        InvestStatManager.Instance.SetStatInit(_CurrentStat, _CurrentInit);
		
        // Id 101 matches UpdateCharInfoProtocol.PROTOCOL; sending its combat type after the reset
        // pushes the current base stats to the server.
        UpdateCharInfoProtocol prot = (UpdateCharInfoProtocol)ProtocolFactory.Create(101);
        prot.Type = (int)eSTATUS_PROT_TYPE.EStatus_Prot_SaveTypes_Combat;
        GameNetwork.Instance.SendProtocol(prot);
    }
	#endregion // Public Method
}
