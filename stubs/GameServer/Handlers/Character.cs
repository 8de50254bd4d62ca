// Stand-in for the game's servers: the game server's handlers of the character in game
// (UpdateCharInfo 101, UpdateMainQuest 103, CompleteMainQuest 168).
using System;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		// UpdateCharInfoProtocol's types (eSTATUS_PROT_TYPE).
		public const int SAVE_TOWN = 1;
		public const int SAVE_COMBAT = 2;
		public const int SAVE_TOWNMAP = 3;

		// Data tables and columns (DataCate, DataOffset) the quest reward reads.
		private const int CATE_EQUIP = 1;
		private const int CATE_AVATAR = 3;
		private const int CATE_FUNC = 4;
		private const int CATE_UNIT = 6;
		private const int CATE_QUEST = 7;
		private const int CATE_EXP = 27;
		private const int QUEST_REWARDEXP = 6;
		private const int QUEST_REWARDGOLD = 7;
		private const int QUEST_REWARDSEED = 8;
		private const int QUEST_REWARDITEM = 9;
		private const int QUEST_REWARDITEM_VALUE = 10;
		private const int QUEST_NEXTQUEST = 15;

		// CompleteMainQuestProtocol's reward types.
		private const int REWARD_TYPE_NONE = 0;
		private const int REWARD_TYPE_EQUIP = 1;
		private const int REWARD_TYPE_FUNC = 2;
		private const int REWARD_TYPE_PET = 3;

		private static readonly bool _CharacterRegistered = _RegisterCharacter();

		private static bool _RegisterCharacter()
		{
			Register(ProtocolGameServer.UPDATE_CHARACTER, _UpdateCharInfo);
			Register(ProtocolGameServer.UPDATE_QUEST, _UpdateMainQuest);
			Register(ProtocolGameServer.COMPLETE_QUEST, _CompleteMainQuest);
			return true;
		}

		/// <summary>Type, then the saved town (1) or attack, critical, HP, MP (2, 3): nothing back.</summary>
		private static void _UpdateCharInfo(Request req)
		{
			CharInfo info = req.Char.Info;
			int type = req.In.ReadInt32();
			switch (type)
			{
				case SAVE_TOWN:
					info.Town = req.In.ReadInt32();
					break;
				case SAVE_COMBAT:
				case SAVE_TOWNMAP:
					info.Attack = req.In.ReadInt32();
					// The second value is the critical damage; the slot screen shows it in Def's place.
					info.Def = req.In.ReadInt32();
					info.HP = req.In.ReadInt32();
					info.MP = req.In.ReadInt32();
					break;
			}
		}

		/// <summary>Code, state and count of the current main quest: nothing back.</summary>
		private static void _UpdateMainQuest(Request req)
		{
			QuestInfo quest = req.Char.Quest;
			quest.Quest = req.In.ReadInt32();
			quest.State = req.In.ReadInt32();
			quest.Count = req.In.ReadInt32();
		}

		/// <summary>
		/// Code of the finished main quest: the quest's reward (quest table) is given and the
		/// character moves to the next quest. Reply: level, exp, gold, seed after the reward, the
		/// reward item's type and the item.
		/// </summary>
		private static void _CompleteMainQuest(Request req)
		{
			GameChar gameChar = req.Char;
			CharInfo info = gameChar.Info;
			int code = req.In.ReadInt32();
			if (code != gameChar.Quest.Quest)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}

			info.Money += GameData.Get(code, QUEST_REWARDGOLD);
			info.Seed += GameData.Get(code, QUEST_REWARDSEED);
			AddExp(info, GameData.Get(code, QUEST_REWARDEXP));

			int rewardCode = GameData.Get(code, QUEST_REWARDITEM);
			int rewardValue = GameData.Get(code, QUEST_REWARDITEM_VALUE);
			int next = GameData.Get(code, QUEST_NEXTQUEST);
			if (next != 0)
			{
				gameChar.Quest.Quest = next;
				gameChar.Quest.State = 0;
				gameChar.Quest.Count = 0;
			}

			req.Out.Write(info.Lev);
			req.Out.Write(info.Exp);
			req.Out.Write(info.Money);
			req.Out.Write(info.Seed);
			int cate = GameData.Category(rewardCode);
			if (rewardCode == 0)
				req.Out.Write(REWARD_TYPE_NONE);
			else if (cate >= CATE_EQUIP && cate <= CATE_AVATAR)
			{
				req.Out.Write(REWARD_TYPE_EQUIP);
				req.Out.WriteAllProperties(AddEquip(gameChar, rewardCode));
			}
			else if (cate == CATE_FUNC)
			{
				AddFunc(gameChar, rewardCode, Math.Max(1, rewardValue));
				FuncItem given = new FuncItem();
				given.CharIdx = info.CharIdx;
				given.Code = rewardCode;
				given.cnt = Math.Max(1, rewardValue);
				req.Out.Write(REWARD_TYPE_FUNC);
				req.Out.WriteAllProperties(given);
			}
			else if (cate == CATE_UNIT)
			{
				req.Out.Write(REWARD_TYPE_PET);
				req.Out.WriteAllProperties(AddPet(gameChar, rewardCode));
			}
			else
				req.Out.Write(REWARD_TYPE_NONE);
		}

		/// <summary>Adds exp; each full level (exp table: row = level, column 0 = exp to the next) raises the level and gives stat points.</summary>
		public static void AddExp(CharInfo info, int exp)
		{
			info.Exp += exp;
			int maxLevel = GameData.Count(CATE_EXP, 0) - 1;
			while (info.Lev < maxLevel)
			{
				int need = GameData.Get(CATE_EXP, 0, info.Lev, 0);
				if (need <= 0 || info.Exp < need)
					break;
				info.Exp -= need;
				info.Lev++;
				info.StatPoint += DefineServer.LEVELUP_STATPOINT;
			}
		}

		public static EquipItem AddEquip(GameChar gameChar, int code)
		{
			EquipItem item = new EquipItem();
			item.Idx = Accounts.NextItemIdx();
			item.CharIdx = gameChar.Info.CharIdx;
			item.Code = code;
			item.RegTime = DateTime.Now;
			gameChar.EquipMap.Add(item.Idx, item);
			return item;
		}

		/// <summary>Adds count to the character's stack of code (FuncMap is keyed by code).</summary>
		public static FuncItem AddFunc(GameChar gameChar, int code, int count)
		{
			FuncItem item;
			if (!gameChar.FuncMap.TryGetValue(code, out item))
			{
				item = new FuncItem();
				item.CharIdx = gameChar.Info.CharIdx;
				item.Code = code;
				gameChar.FuncMap.Add(code, item);
			}
			item.cnt += count;
			return item;
		}

		public static PetItem AddPet(GameChar gameChar, int code)
		{
			PetItem pet = new PetItem();
			pet.Idx = Accounts.NextItemIdx();
			pet.CharIdx = gameChar.Info.CharIdx;
			pet.Code = code;
			pet.RegTime = DateTime.Now;
			gameChar.PetMap.Add(pet.Idx, pet);
			return pet;
		}
	}
}
