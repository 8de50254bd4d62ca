// Stand-in for the game's servers: the game server's handlers of the character's own growth and
// of looking at another character (ChangeHotkey 105, ChangeClass 124, OtherCharInfo 171,
// SkillEnchant 174, InvestStat 175, StatInit 184, ChangeMode 189).
using System;
using System.Collections.Generic;
using System.Reflection;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>Investable stats (STR, DEX, INT, VIT, LUK), eINVEST_STAT_TYPE.EInvest_Max of the client.</summary>
		public const int INVEST_STAT_COUNT = 5;
		/// <summary>Seed cost of a stat reset by resets done so far, the last repeating (InvestStatManager.INIT_SEED).</summary>
		public static readonly int[] STAT_INIT_SEED = { 30, 30, 30, 50, 50, 50, 100 };
		/// <summary>Highest skill invest (SkillManager.SetSkillEnchant: level 10).</summary>
		public const int SKILL_INVEST_MAX = 9;
		/// <summary>Skill slots of SkillInfo (Skill0 to Skill15).</summary>
		public const int SKILL_SLOT_COUNT = 16;
		/// <summary>Stat points per level above 1 given back by a class change (ChangeClassManager.SetChangeClass).</summary>
		public const int CLASS_CHANGE_STATPOINT = 3;
		/// <summary>Difficulty modes (ChangeModeMenu): 0 normal, 1 hard.</summary>
		public const int MODE_NORMAL = 0;
		public const int MODE_HARD = 1;

		// Data tables and columns.
		private const int CATE_ITEM = 4;
		private const int TYPE_CONSUME = 0;
		private const int FUNC_KIND = 1;
		private const int FUNC_VALUE = 2;
		private const int FUNCTION_TYPE_CLASSCHANGE = 11;
		private const int FUNCTION_TYPE_SKILLENCHANT = 31;
		private const int CATE_SKILL = 12;
		private const int SKILL_CHAR = 0;
		private const int SKILL_COSTTYPE = 1;
		private const int CATE_SKILL_COST = 34;
		private const int CATE_COST_DEFINE = 29;
		private const int COST_CHANGE_MODE = 9;
		private const int UNIT_CHANGE_WEAPON = 12;
		private const int EQUIP_CHAR = 0;
		private const int TYPE_EQUIP_WEAPON = 0;

		private static readonly bool _AccountRegistered = _RegisterAccount();

		private static bool _RegisterAccount()
		{
			Register(ProtocolGameServer.HOT_KEY, _ChangeHotkey);
			Register(ProtocolGameServer.CLASS_CHANGE, _ChangeClass);
			Register(ProtocolGameServer.OTHERCHAR_INFO, _OtherCharInfo);
			Register(ProtocolGameServer.SKILL_ENCHANT, _SkillEnchant);
			Register(ProtocolGameServer.INVEST_STAT, _InvestStat);
			Register(ProtocolGameServer.STAT_INIT, _StatInit);
			Register(ProtocolGameServer.GAME_MODE_CHANGE, _ChangeMode);
			return true;
		}

		/// <summary>The HotKey record (CharIdx, Code): the character's hotkey takes its code; nothing back.</summary>
		private static void _ChangeHotkey(Request req)
		{
			HotKey key = new HotKey();
			req.In.ReadAllProperties(key);
			req.Char.HotKey.Code = key.Code;
		}

		/// <summary>
		/// The five staged stats, then their total: they move from the stat points to the invested
		/// stats; refused when the total is not theirs or is more than the points. Nothing back.
		/// </summary>
		private static void _InvestStat(Request req)
		{
			CharInfo info = req.Char.Info;
			int[] stats = new int[INVEST_STAT_COUNT];
			int sum = 0;
			for (int i = 0; i < INVEST_STAT_COUNT; i++)
			{
				stats[i] = req.In.ReadInt32();
				if (stats[i] < 0)
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
				sum += stats[i];
			}
			int total = req.In.ReadInt32();
			if (total != sum || total <= 0 || total > info.StatPoint)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			info.STRInvest += stats[0];
			info.DEXInvest += stats[1];
			info.INTInvest += stats[2];
			info.VITInvest += stats[3];
			info.LUKInvest += stats[4];
			info.StatPoint -= total;
		}

		/// <summary>
		/// Nothing asked: the invested stats go back to the stat points for the seed cost of this
		/// reset. Reply: seed, stat points, resets done.
		/// </summary>
		private static void _StatInit(Request req)
		{
			CharInfo info = req.Char.Info;
			int invested = info.STRInvest + info.DEXInvest + info.INTInvest + info.VITInvest + info.LUKInvest;
			int cost = STAT_INIT_SEED[Math.Min(info.StatInit, STAT_INIT_SEED.Length - 1)];
			if (invested <= 0 || info.Seed < cost)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			info.Seed -= cost;
			info.STRInvest = info.DEXInvest = info.INTInvest = info.VITInvest = info.LUKInvest = 0;
			info.StatPoint += invested;
			info.StatInit++;
			req.Out.Write(info.Seed);
			req.Out.Write(info.StatPoint);
			req.Out.Write(info.StatInit);
		}

		/// <summary>
		/// Index of the skill among the character's skills: its invest goes up one, paid with skill
		/// enchant items (skill cost table); refused at the top level or when the items are short.
		/// Nothing back.
		/// </summary>
		private static void _SkillEnchant(Request req)
		{
			GameChar gameChar = req.Char;
			int index = req.In.ReadInt32();
			if (index < 0 || index >= SKILL_SLOT_COUNT)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			PropertyInfo slot = typeof(SkillInfo).GetProperty("Skill" + index);
			int invest = (int)slot.GetValue(gameChar.SkillInfo);
			if (invest >= SKILL_INVEST_MAX)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			int cost = _SkillCost(_SkillCode(gameChar.Info.Job, index), invest);
			if (cost > 0)
			{
				FuncItem item;
				int code = _FuncItemCode(FUNCTION_TYPE_SKILLENCHANT, -1);
				if (!gameChar.FuncMap.TryGetValue(code, out item) || item.cnt < cost)
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
				item.cnt -= cost;
			}
			slot.SetValue(gameChar.SkillInfo, invest + 1);
		}

		/// <summary>The skill of that index among the character's: skill table rows of its class or common (SkillManager's order).</summary>
		private static int _SkillCode(int job, int index)
		{
			int count = GameData.Count(CATE_SKILL, 0);
			for (int no = 0; no < count; no++)
			{
				int skillChar = GameData.Get(CATE_SKILL, 0, no, SKILL_CHAR);
				if (skillChar != 0 && skillChar != job)
					continue;
				if (index-- == 0)
					return GameData.Code(CATE_SKILL, 0, no);
			}
			return 0;
		}

		/// <summary>Items to raise a skill from invest: the skill cost table row of the skill's cost type, column 1 + invest.</summary>
		private static int _SkillCost(int skillCode, int invest)
		{
			if (skillCode == 0)
				return 0;
			int costType = GameData.Get(skillCode, SKILL_COSTTYPE);
			int count = GameData.Count(CATE_SKILL_COST, 0);
			for (int no = 0; no < count; no++)
			{
				if (GameData.Get(CATE_SKILL_COST, 0, no, 0) == costType)
					return GameData.Get(CATE_SKILL_COST, 0, no, 1 + invest);
			}
			return 0;
		}

		/// <summary>The consume item of that function (and sub type, -1 any; the last in the table, as DataUtil picks it); 0 when none.</summary>
		private static int _FuncItemCode(int kind, int value)
		{
			int found = 0;
			int count = GameData.Count(CATE_ITEM, TYPE_CONSUME);
			for (int no = 0; no < count; no++)
			{
				int code = GameData.Code(CATE_ITEM, TYPE_CONSUME, no);
				if (GameData.Get(code, FUNC_KIND) != kind)
					continue;
				if (value < 0 || (value == 0) == (GameData.Get(code, FUNC_VALUE) == 0))
					found = code;
			}
			return found;
		}

		/// <summary>
		/// The new class (the current one's next, up to two steps): the character changes class,
		/// gets its stat points back and its main weapons become the new class's (class table
		/// CHANGE_WEAPON). A change from an advanced class costs one class change item. Reply: the
		/// new weapon code, which the client also reads as "changed" (0 would be no change), so a
		/// class with no CHANGE_WEAPON in the table can't be changed to.
		/// </summary>
		private static void _ChangeClass(Request req)
		{
			GameChar gameChar = req.Char;
			CharInfo info = gameChar.Info;
			int newClass = req.In.ReadInt32();
			int baseClass = info.Job - (info.Job - 1) % 3;
			int weapon = GameData.Get(6, 0, newClass - 1, UNIT_CHANGE_WEAPON);
			if (newClass <= info.Job || newClass >= baseClass + 3 || newClass - 1 >= GameData.Count(6, 0) || weapon == 0)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (info.Job % 3 != 1)
			{
				FuncItem item;
				int code = _FuncItemCode(FUNCTION_TYPE_CLASSCHANGE, 1);
				if (!gameChar.FuncMap.TryGetValue(code, out item) || item.cnt < 1)
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
				item.cnt -= 1;
			}
			foreach (EquipItem equip in gameChar.EquipMap.Values)
			{
				if (GameData.Category(equip.Code) == 1 && GameData.Type(equip.Code) == TYPE_EQUIP_WEAPON
					&& GameData.Get(equip.Code, EQUIP_CHAR) == info.Job)
					equip.Code = weapon;
			}
			info.Job = newClass;
			info.StatPoint = (info.Lev - 1) * CLASS_CHANGE_STATPOINT;
			info.STRInvest = info.DEXInvest = info.INTInvest = info.VITInvest = info.LUKInvest = 0;
			req.Out.Write(weapon);
		}

		/// <summary>The mode to change to: paid in gold (cost table, CHANGE_MODE). Reply: the mode, the gold left.</summary>
		private static void _ChangeMode(Request req)
		{
			CharInfo info = req.Char.Info;
			int mode = req.In.ReadInt32();
			int cost = _CostDefine(COST_CHANGE_MODE);
			if ((mode != MODE_NORMAL && mode != MODE_HARD) || mode == info.GameMode || cost < 0 || info.Money < cost)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			info.Money -= cost;
			info.UseGold += cost;
			info.GameMode = mode;
			req.Out.Write(info.GameMode);
			req.Out.Write(info.Money);
		}

		/// <summary>The cost of an action (cost table: column 0 action, column 1 cost); -1 when the table has none.</summary>
		private static int _CostDefine(int action)
		{
			int count = GameData.Count(CATE_COST_DEFINE, 0);
			for (int no = 0; no < count; no++)
			{
				if (GameData.Get(CATE_COST_DEFINE, 0, no, 0) == action)
					return GameData.Get(CATE_COST_DEFINE, 0, no, 1);
			}
			return -1;
		}

		/// <summary>
		/// CharIdx of any character: its id, name, level, class, invested stats, elixirs, hotkey,
		/// equipped items, equipped pets and those pets, skills (COtherCharInfo.Parse).
		/// </summary>
		private static void _OtherCharInfo(Request req)
		{
			long charIdx = req.In.ReadInt64();
			GameChar other = Accounts.FindChar(charIdx);
			if (other == null)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			CharInfo info = other.Info;
			NetOutgoingMessage om = req.Out;
			om.Write(info.CharIdx);
			om.Write(info.CharName);
			om.Write(info.Lev);
			om.Write(info.Job);
			om.Write(info.STRInvest);
			om.Write(info.DEXInvest);
			om.Write(info.INTInvest);
			om.Write(info.VITInvest);
			om.Write(info.LUKInvest);
			om.Write(info.STRElxer);
			om.Write(info.DEXElxer);
			om.Write(info.INTElxer);
			om.Write(info.VITElxer);
			om.Write(info.LUKElxer);
			om.WriteAllProperties(other.HotKey);

			List<EquipItem> equips = GameServer.Equipped(other);
			om.Write(equips.Count);
			foreach (EquipItem item in equips)
				om.WriteAllProperties(item);

			List<PetItem> pets = new List<PetItem>();
			om.Write(other.EquipPetMap.Count);
			foreach (CharEquipPet slot in other.EquipPetMap.Values)
			{
				om.WriteAllProperties(slot);
				PetItem pet;
				if (other.PetMap.TryGetValue(slot.PetIdx, out pet))
					pets.Add(pet);
			}
			om.Write(pets.Count);
			foreach (PetItem pet in pets)
				om.WriteAllProperties(pet);

			om.WriteAllProperties(other.SkillInfo);
		}
	}
}
