/*
 * Enters a PvP match of the given Type and loads the opponent's full battle profile into the local
 * battle object. Parse reads, strictly in order, the updated seed, the opponent's identity and
 * ranking fields, two five-entry stat arrays, hot keys, a counted equipment list, optional guild
 * data and skill info. OnComplete applies the seed, resets the battle info, records the opponent
 * ID with PvpManager, and feeds each parsed part into the character info.
 */
using UnityEngine;
using server;
using Lidgren.Network;
using System.Collections.Generic;

/// <summary>
/// Pvp 입장
/// </summary>
public class PvpEntranceProtocol : GameProtocol
{
    public const int PROTOCOL = 126;

    public const int TYPE_NORMAL = 1;
    public const int TYPE_SEED = 2;
    public int Type { get; set; }

    private CCharInfo.BattleCharInfo _PvpInfo;
    private HotKey _HotKey;
    private List<EquipItem> _Equips;
    private SkillInfo _SkillInfo;
    private int _CurrentSeed;

    public PvpEntranceProtocol()
        : base(PROTOCOL, true)
	{ 
	}
	public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Type);
	}
    public override void Parse(NetIncomingMessage msg)
    {
        _CurrentSeed = msg.ReadInt32();

        _PvpInfo = new CCharInfo.BattleCharInfo();
        _PvpInfo.DBID = msg.ReadInt64();
        _PvpInfo.Name = msg.ReadString();
        _PvpInfo.Level = msg.ReadInt32();
        _PvpInfo.Class = msg.ReadInt32();
        _PvpInfo.Score = msg.ReadInt32();
        _PvpInfo.Grade = msg.ReadInt32();
        _PvpInfo.Rank = msg.ReadInt32();
        // Both arrays always take exactly five integers, because the length is fixed here and not
        // sent.
        _PvpInfo.InvestStats = new int[5];
        for(int i = 0; i < 5; ++i) { _PvpInfo.InvestStats[i] = msg.ReadInt32(); }
        _PvpInfo.Elxs = new int[5];
        for(int i = 0; i < 5; ++i) { _PvpInfo.Elxs[i] = msg.ReadInt32(); }

        _HotKey = new HotKey();
        msg.ReadAllProperties(_HotKey);

        int iCnt = msg.ReadInt32();
        // If the count is zero or negative, no list is created and _Equips stays null, and it is
        // passed to ConvertFromServer as it is.
        if(iCnt > 0)
        {
            _Equips = new List<EquipItem>(iCnt);
            for(int i = 0; i < iCnt; ++i)
            {
                EquipItem item = new EquipItem();
                msg.ReadAllProperties(item);
                _Equips.Add(item);
            }
        }

        _PvpInfo.GuildDBID = msg.ReadInt64();
        // The guild name and flag are present in the stream only when the guild ID is positive, so
        // they must not be read otherwise.
        if(_PvpInfo.GuildDBID > 0L)
        {
            _PvpInfo.GuildName = msg.ReadString();
            _PvpInfo.GuildFlag = msg.ReadInt32();
        }

        _SkillInfo = new SkillInfo();
        msg.ReadAllProperties(_SkillInfo);
    }

    public override void OnComplete()
    {
        Inventory.Instance.SetApplySeed(_CurrentSeed);

        // 기존 battle인포 초기화
        BattleChar.Instance.Battle_InfoInit();

        CBattleObj my = BattleChar.Instance.GetBattleObj();
        // Without a battle object the method returns after the seed update and the info reset, so
        // the opponent ID and the mission are not recorded.
        if(my == null) return;

        PvpManager.Instance.PvpUserID = _PvpInfo.DBID;

        CCharInfo charInfo = my.pCharInfo;
        charInfo.Initilize();

        charInfo.ConvertFromServer(_PvpInfo);
        charInfo.ConvertFromServer(_HotKey);
        charInfo.ConvertFromServer(_Equips);
        charInfo.ConvertFromServer(_SkillInfo);

        Singleton<MissionManager>.Instance.AddMission(MissionManager.TYPE_ENTER_PVP, 1, true);
	}
}
