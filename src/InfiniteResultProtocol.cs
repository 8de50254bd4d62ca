/*
 * Reports a challenge result. Setup copies a monster's ID, code and damage entries. Convert writes
 * the score and, for a non-zero score, the monster data. Parse and OnComplete then read and apply
 * the gold and clear info. A ClearScore of zero makes all three skip their work, so ClearScore
 * must stay the same from sending to completion.
 */
using UnityEngine;

using System.Collections.Generic;

using Lidgren.Network;

using server;

public class InfiniteResultProtocol : GameProtocol 
{
    public const int PROTOCOL = 137;

    #region Member Variables
    int							    _CurrentGold;
    int							    _MonsterID;
    int							    _MonsterCode;
    int							    _Count;
    server.TowerClearInfo		    _pClearInfo;
    /// <summary>
    /// Created at construction so that Setup can clear and refill it.
    /// </summary>
    List<server.DamageInfo>		    _DamageList = new List<server.DamageInfo>();
    #endregion

    #region Properties
    public int						ClearScore			    { get; set; }
    public int						RewardGold			    { get; private set; }
    #endregion

	public InfiniteResultProtocol() : base(PROTOCOL, true)
	{
	}

	public void Setup(CMonObj pMon)
	{
		// A null monster returns early and leaves the earlier values in place.
		if( pMon == null ) return;

		_MonsterID			= pMon.MonID;
		_MonsterCode		= pMon.nCode;
		_Count				= pMon.pDamage.Count;

		// The list is cleared first so that repeated Setup calls do not pile up entries; _Count
		// holds the matching size.
		_DamageList.Clear();
		for( int i = 0; i < _Count; ++i )
		{
			var damage      = new server.DamageInfo();
			damage.CopyTo(pMon.pDamage[i]);

			_DamageList.Add(damage);
		}
	}

	#region interface

	public override void Convert( NetOutgoingMessage msg )
	{
		msg.Write(ClearScore);
		// With a score of 0 only the score is sent, and no reply fields are read.
		if( ClearScore == 0 ) return;

		msg.Write(_MonsterID);
		msg.Write(_MonsterCode);
		msg.Write(_Count);
		// Convert loops over _Count, so Setup must run before sending a non-zero score, or the
		// list will not hold enough entries.
		for( int i = 0; i < _Count; ++i )
			msg.WriteAllProperties(_DamageList[i]);
	}

	public override void Parse( NetIncomingMessage msg )
	{
		if( ClearScore == 0 ) return;

		_CurrentGold            = msg.ReadInt32();

        _pClearInfo             = new server.TowerClearInfo();
		msg.ReadAllProperties(_pClearInfo);
	}

	public override void OnComplete()
	{
		if( ClearScore == 0 ) return;
		
        // RewardGold stores whatever SetApplyGold returns.
        RewardGold              = Inventory.Instance.SetApplyGold(_CurrentGold);

        Singleton<MissionManager>.Instance.AddMission(MissionManager.TYPE_COMPLETE_INFINITE);
        // The clear info is appended, so each completed result adds one more entry.
        InfiniteManager.Instance.m_pClears.Add(_pClearInfo);
	}

    #endregion
}
