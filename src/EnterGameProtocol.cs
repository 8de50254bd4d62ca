/*
 * Enters the game with a chosen character. It sends the character id, the client's total seconds
 * and a country string, then reads one full character record and a server time value. OnComplete
 * spreads that record across the client's managers: slot info, inventory maps, equipped items and
 * pets, quests, hotkeys, missions, pet collection, guild, skills, VIP, blessing and event rewards.
 * It then raises notifications for new mail and the VIP daily reward.
 */
using System;


using Lidgren.Network;

public class EnterGameProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 4;

	private server.GameChar _GameChar;

	public EnterGameProtocol() : base(PROTOCOL, true)
	{
	}

	public Int64 CharID
	{
		get;
		set;
	}

	public String Country
	{
		get;
		set;
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(CharID);
		msg.Write(Util.GetTotalSeconds());
		msg.Write(Country);
	}

	public override void Parse(NetIncomingMessage msg)
	{
		_GameChar = new server.GameChar();
		_GameChar.ReadProperties(msg);
		// The double arrives after the character properties, so it must be read after
		// ReadProperties.
		Util.SetAddServertime(msg.ReadDouble());
	}

	public override void OnComplete()
	{
		// The current id comes from the requested CharID, not from anything in the reply.
		CAccountInfo.CurrentID = CharID;
		Inventory instance = Inventory.Instance;
		CSlotInfo gameSlotinfo = GameGlobal.m_pSlotInfo;
		CAccountInfo.Seed = _GameChar.Info.Seed;
		gameSlotinfo.ConvertFromServer(_GameChar.Info);
		instance.ConvertFromServer(_GameChar.EquipMap);
		instance.ConvertFromServer(_GameChar.FuncMap);
		instance.ConvertFromServer(_GameChar.PetMap);
		instance.ConvertFromServer(_GameChar.FoodMap);
		instance.ConvertEquipItems(_GameChar.EquipItemMap);
		instance.ConvertCombatPets(_GameChar.EquipPetMap);
		instance.ConvertBattlePets(_GameChar.EquipPetBattleMap);
		QuestManager.Instance.ConvertFromServer(_GameChar.Quest);
		QuestManager.Instance.ConvertFromServer(_GameChar.SubQuest);
		HotkeyManager.Instance.ConvertFromServer(_GameChar.HotKey);
		// Missions are loaded and enabled before the ApplyMission and ApplyMaxMission calls below,
		// so those calls act on the loaded mission state.
		Singleton<MissionManager>.Instance.ConvertFromServer(_GameChar.MissionMap);
		Singleton<MissionManager>.Instance.Enable();
		PetCollectionHelper.ConvertFromServer(_GameChar.PetCollect);
		// Uses the device's local clock, so this mission step applies only when the login happens
		// during hour 12.
		if (System.DateTime.Now.Hour == 12)
		{
			Singleton<MissionManager>.Instance.ApplyMission(30, 1);
		}
		// The pet collection is converted just above, so the count passed here reflects the
		// collection that was just loaded.
		Singleton<MissionManager>.Instance.ApplyMaxMission(12, PetCollectionHelper.CollectListCount());
		CGuildInfo guildInfo = GuildManager.Instance.m_pMyGuild;
		guildInfo.nGuildDBID = _GameChar.GuildIdx;
		guildInfo.nFlag = _GameChar.GuildFlag;
		guildInfo.pName = _GameChar.GuildName;
		guildInfo.nMedal = _GameChar.GuildMedal;
		guildInfo.nAttend = _GameChar.GuildAttend;
		// Guild fields are copied onto the existing m_pMyGuild object rather than replacing that
		// object.
		guildInfo.ConvertFromServer(_GameChar.GuildSkillMap);
		SkillManager.Instance.ConvertFromServer(_GameChar.SkillInfo);
		PaymentManager.m_pVipInfo.ConvertFromServer(_GameChar.PaymentInfo);
		BlessingManager.m_pBlessingInfo.ConvertFromServer(_GameChar.Blessing);
		GameEventManager.Instance.ConvertFromServer(_GameChar.Reward);
		GameEventManager.Instance.SetEventNoti();
		if (_GameChar.Info.Post == 1)
		{
			NotificationManager.ChangeStatus(NotificationManager.TYPE_NEW_POST, true);
		}
		if (PaymentManager.m_pVipInfo.bDailyReward)
		{
			NotificationManager.ChangeStatus(NotificationManager.TYPE_VIP_MENU, true);
		}
	}
}
