/*
 * Requests an opponent's battle data by character index and loads it into the battle character
 * slot. Parse reads in fixed order the profile fields, five InvestStats, five Elxs, hotkeys, an
 * equipment list, optional guild fields and skills; OnComplete resets battle info and copies each
 * part into the battle object's character info.
 */
using System;
using Lidgren.Network;
using server;
using System.Collections.Generic;

public class GuildBattleEnterProtocol : GameProtocol
{
	public const int PROTOCOL	= 186;

	private CCharInfo.BattleCharInfo _GuildBattleInfo;
	private HotKey _HotKey;
	private	List<EquipItem> _Equips;
	private	SkillInfo _SkillInfo;
	
	public GuildBattleEnterProtocol() : base(PROTOCOL, true)
	{
	}
	
	public long EnemyCharIdx { get; set; }
	
	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(EnemyCharIdx);
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_GuildBattleInfo = new CCharInfo.BattleCharInfo();
		_GuildBattleInfo.DBID = msg.ReadInt64();
		_GuildBattleInfo.Name = msg.ReadString();
		_GuildBattleInfo.Level = msg.ReadInt32();
		_GuildBattleInfo.Class = msg.ReadInt32();
		_GuildBattleInfo.Score = msg.ReadInt32();
		_GuildBattleInfo.Grade = msg.ReadInt32();
		_GuildBattleInfo.Rank = msg.ReadInt32();
		_GuildBattleInfo.InvestStats = new int[5];
		for (int i = 0; i < 5; i++)
		{
			_GuildBattleInfo.InvestStats[i] = msg.ReadInt32();
		}
		_GuildBattleInfo.Elxs = new int[5];
		for(int i = 0; i < 5; i++)
		{
			_GuildBattleInfo.Elxs[i] = msg.ReadInt32();
		}
		
		_HotKey = new HotKey();
		msg.ReadAllProperties(_HotKey);
		
		int count = msg.ReadInt32();
		// With a count of zero or less _Equips is not created here, and ConvertFromServer receives
		// whatever it holds.
		if (count > 0)
		{
			_Equips = new List<EquipItem>(count);
			for (int i = 0; i < count; i++)
			{
				EquipItem equip = new EquipItem();
				msg.ReadAllProperties(equip);
				_Equips.Add(equip);
			}
		}
		
		_GuildBattleInfo.GuildDBID = msg.ReadInt64();
		// Guild name and flag are on the wire only for a positive guild id, so reading them
		// conditionally keeps the skill data aligned.
		if (_GuildBattleInfo.GuildDBID > 0)
		{
			_GuildBattleInfo.GuildName = msg.ReadString();
			_GuildBattleInfo.GuildFlag = msg.ReadInt32();
		}
		
		_SkillInfo = new SkillInfo();
		msg.ReadAllProperties(_SkillInfo);
	}
	
	public override void OnComplete()
	{
		BattleChar.Instance.Battle_InfoInit();
		CBattleObj battleObj = BattleChar.Instance.GetBattleObj();
		
		// With no battle object nothing is applied, not even EnemyUserID, which
		// GuildBattleEndProtocol later sends.
		if (battleObj == null)
		{
			return;
		}

		GuildBattleManager.Instance.EnemyUserID = _GuildBattleInfo.DBID;		
		CCharInfo cInfo = battleObj.pCharInfo;
		cInfo.Initilize();
		cInfo.ConvertFromServer(_GuildBattleInfo);
		cInfo.ConvertFromServer(_HotKey);
		cInfo.ConvertFromServer(_Equips);
		cInfo.ConvertFromServer(_SkillInfo);
	}
}
