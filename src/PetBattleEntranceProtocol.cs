/*
 * Starts a pet battle by sending an entry type. The reply describes the opponent: seed balance,
 * identity and scores, three appearance values, equipped pet slots, pet records and optional guild
 * data. OnComplete updates the seed balance, resets the battle object, and loads the opponent's
 * character and appearance into it. It then fills enemy pet slots by matching each slot's pet id
 * against the pet records in order.
 */
using System;
using System.Collections.Generic;


using Lidgren.Network;

public class PetBattleEntranceProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 130;

	public const Int32 TYPE_NORMAL = 1;

	public const Int32 TYPE_SEED = 2;

	private CCharInfo.BattleCharInfo _PvpInfo;

	private List<server.EquipItem> _EquipItems;

	private List<server.CharEquipPet> _EquipPets;

	private List<server.PetItem> _Pets;

	private Int32 _Weapon;

	private Int32 _Wing;

	private Int32 _Avatar;

	private Int32 _CurrentSeed;

	public PetBattleEntranceProtocol() : base(PROTOCOL, true)
	{
	}

	public Int32 Type
	{
		get;
		set;
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(Type);
	}

	public override void Parse(NetIncomingMessage msg)
	{
		_CurrentSeed = msg.ReadInt32();
		// Starts from a default value, so guild name and flag stay unset when the guild id is not
		// positive.
		_PvpInfo = default(CCharInfo.BattleCharInfo);
		_PvpInfo.DBID = msg.ReadInt64();
		_PvpInfo.Name = msg.ReadString();
		_PvpInfo.Level = msg.ReadInt32();
		_PvpInfo.Class = msg.ReadInt32();
		_Weapon = msg.ReadInt32();
		_Wing = msg.ReadInt32();
		_Avatar = msg.ReadInt32();
		_PvpInfo.Score = msg.ReadInt32();
		_PvpInfo.Grade = msg.ReadInt32();
		_PvpInfo.Rank = msg.ReadInt32();
		if (_EquipItems == null)
		{
			_EquipItems = new List<server.EquipItem>();
		}
		// A negative value means that piece is absent and adds no item; for example, a wing of -1
		// leaves only weapon and avatar entries. Each present piece becomes an EquipItem holding
		// only a code, built with a first argument of 1, 2 or 3.
		if (_Weapon >= 0)
		{
			server.EquipItem equipItem = new server.EquipItem();
			equipItem.Code = Util.GetCode(1, 0, _Weapon);
			_EquipItems.Add(equipItem);
		}
		if (_Wing >= 0)
		{
			server.EquipItem equipItem2 = new server.EquipItem();
			equipItem2.Code = Util.GetCode(2, 0, _Wing);
			_EquipItems.Add(equipItem2);
		}
		if (_Avatar >= 0)
		{
			server.EquipItem equipItem3 = new server.EquipItem();
			equipItem3.Code = Util.GetCode(3, 0, _Avatar);
			_EquipItems.Add(equipItem3);
		}
		Int32 num = msg.ReadInt32();
		_EquipPets = new List<server.CharEquipPet>(num);
		for (Int32 i = 0; i < num; i++)
		{
			server.CharEquipPet charEquipPet = new server.CharEquipPet();
			msg.ReadAllProperties(charEquipPet);
			_EquipPets.Add(charEquipPet);
		}
		num = msg.ReadInt32();
		_Pets = new List<server.PetItem>(num);
		for (Int32 j = 0; j < num; j++)
		{
			server.PetItem petItem = new server.PetItem();
			msg.ReadAllProperties(petItem);
			_Pets.Add(petItem);
		}
		// Guild name and flag are in the message only when the guild id is positive, so these
		// reads must stay conditional to keep the stream aligned.
		_PvpInfo.GuildDBID = msg.ReadInt64();
		if (_PvpInfo.GuildDBID > 0L)
		{
			_PvpInfo.GuildName = msg.ReadString();
			_PvpInfo.GuildFlag = msg.ReadInt32();
		}
	}

	public override void OnComplete()
	{
		Inventory.Instance.SetApplySeed(_CurrentSeed);
		BattleChar.Instance.Battle_InfoInit();
		CBattleObj battleObj = BattleChar.Instance.GetBattleObj();
		// Without a battle object nothing else is applied, including the mission step at the end.
		if (battleObj == null)
		{
			return;
		}
		PetBattleManager.Instance.PetBattleUserID = _PvpInfo.DBID;
		CCharInfo charInfo = battleObj.pCharInfo;
		charInfo.Initilize();
		charInfo.ConvertFromServer(_PvpInfo);
		charInfo.ConvertFromServer(_EquipItems);
		PetBattleManager.Instance.InitEnemyBattlePetInfo();
		PetBattle instance = PetBattle.Instance;
		Int32 count = _EquipPets.Count;
		Int32 num = 0;
		for (Int32 i = 0; i < count; i++)
		{
			server.CharEquipPet charEquipPet = _EquipPets[i];
			// Empty slots, with a pet id of 0, are skipped without advancing the pet record index.
			if (charEquipPet.PetIdx == 0L)
			{
				continue;
			}
			// Enemy pets start at index 8 of m_pBattlePet, so slot 0 maps to index 8.
			CBattlePetObj cbattlePetObj = instance.m_pBattlePet[charEquipPet.SlotNo + 8];
			CPetInfo pPetInfo = cbattlePetObj.pPetInfo;
			// Pet records are used in order: the index advances only on a match, and the loop
			// stops once the last record has been used. For example, slot ids A, 0, B with records
			// A, B fill index 8 and index 10, then stop.
			if (charEquipPet.PetIdx == _Pets[num].Idx)
			{
				pPetInfo.ConvertFromServer(_Pets[num]);
				if (num + 1 >= _Pets.Count)
				{
					break;
				}
				num++;
			}
		}
		Singleton<MissionManager>.Instance.AddMission(32, 1, true);
	}
}
