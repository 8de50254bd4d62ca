// Stand-in for the game's servers: the game server's item handlers (EquipItem 109, UseItem 143,
// Sell 122, MultiSell 165, DisassembleItems 173, ChangeOption 170, Enchant 111, Compose 112,
// Smelt 113, Transcend 114, Advance 176, Expand 132, PureEngine 133), from the request and the
// character's state; the rules follow the client's own checks and formulas (named where used).
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		// Item kinds of the consume table (ItemManager.FUNCTION_TYPE_*).
		private const int FUNC_KIND_BATTERY = 6;
		private const int FUNC_KIND_ITEM_ADVANCE = 18;
		private const int FUNC_KIND_FIXWEAPON_GAMBLE = 24;
		private const int FUNC_KIND_RANDACCE_GAMBLE = 29;
		private const int FUNC_KIND_CHANGESCROLL = 33;
		private const int FUNC_KIND_SMELT = 35;
		private const int FUNC_KIND_SLOTEXPAND = 36;
		private const int FUNC_GOLDCOST = 5;
		private const int AVATAR_COST = 9;
		// Table 26 (grow), 23 (expand), 5 (added options), 111 (pure engine rewards).
		private const int CATE_OPTION = 5;
		private const int CATE_EXPAND = 23;
		private const int CATE_GROW = 26;
		private const int CATE_PUREENGINE = 111;
		private const int CATE_COST = 16;
		/// <summary>ItemGrowManager.MAX_UPGRADE_LEVEL and MAX_TRANSCEND_LEVEL.</summary>
		private const int MAX_UPGRADE_LEVEL = 10;
		private const int MAX_TRANSCEND_LEVEL = 5;
		/// <summary>A new character's weapon boxes (consume row 10).</summary>
		public const int START_BOX_COUNT = 6;

		// Refusals that NetworkError.OnProcess answers with their own popup.
		public const int RESULT_NOT_ENOUGH_GOLD = 7;
		public const int RESULT_NOT_ENOUGH_SEED = 8;
		public const int RESULT_NOT_ENOUGH_PURE = 13;
		public const int RESULT_NOT_ENOUGH_EMERALD = 57;
		public const int RESULT_INVEN_FULL = 58;

		private static readonly Random _Random = new Random();

		private static readonly bool _ItemsRegistered = _RegisterItems();

		private static bool _RegisterItems()
		{
			Register(ProtocolGameServer.ITEM_EQUIP, _EquipItem);
			Register(ProtocolGameServer.USE_ITEM, _UseItem);
			Register(ProtocolGameServer.SELL_ITEM, _SellItem);
			Register(ProtocolGameServer.MULTI_SELL, _MultiSell);
			Register(ProtocolGameServer.ITEM_BREAK, _DisassembleItems);
			Register(ProtocolGameServer.ITEMOPTION_CHANGE, _ChangeOption);
			Register(ProtocolGameServer.ITEM_ENCHANT, _EnchantItem);
			Register(ProtocolGameServer.ITEM_COMPOSE, _ComposeItem);
			Register(ProtocolGameServer.ITEM_SMELT, _SmeltItem);
			Register(ProtocolGameServer.ITEM_TRANSCENDENCE, _TranscendItem);
			Register(ProtocolGameServer.ITEM_ADVANCE, _AdvanceItem);
			Register(ProtocolGameServer.EXPAND_INVEN, _Expand);
			Register(ProtocolGameServer.PURE_ENGIN, _PureEngine);
			return true;
		}

		/// <summary>What a new character starts with: the first weapon box of the consume table.</summary>
		public static void GiveStartItems(GameChar gameChar)
		{
			int box = _FindFunc(FUNC_KIND_FIXWEAPON_GAMBLE, FUNC_KIND_RANDACCE_GAMBLE, -1);
			if (box != 0)
				AddFunc(gameChar, box, START_BOX_COUNT);
		}

		// ---- equip ----

		/// <summary>Inventory.GetItemSlot: avatar 8, wing 7, other equipment its type.</summary>
		private static int _Slot(int code)
		{
			int cate = GameData.Category(code);
			if (cate == CATE_AVATAR)
				return DefineServer.EQUIP_AVATAR;
			if (cate == 2)
				return DefineServer.EQUIP_WING;
			return GameData.Type(code);
		}

		private static bool _IsEquipped(GameChar gameChar, long idx)
		{
			foreach (CharEquipItem equip in gameChar.EquipItemMap.Values)
			{
				if (equip.ItemIdx == idx)
					return true;
			}
			return false;
		}

		/// <summary>ItemID: an equipped item is taken off, any other goes on in its slot (replacing what was there); nothing back.</summary>
		private static void _EquipItem(Request req)
		{
			GameChar gameChar = req.Char;
			long id = req.In.ReadInt64();
			EquipItem item;
			if (!gameChar.EquipMap.TryGetValue(id, out item) || item.Lev > gameChar.Info.Lev)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			int slot = _Slot(item.Code);
			CharEquipItem equip;
			if (gameChar.EquipItemMap.TryGetValue(slot, out equip) && equip.ItemIdx == id)
			{
				gameChar.EquipItemMap.Remove(slot);
				return;
			}
			equip = new CharEquipItem();
			equip.CharIdx = gameChar.Info.CharIdx;
			equip.SlotNo = slot;
			equip.ItemIdx = id;
			gameChar.EquipItemMap[slot] = equip;
		}

		// ---- use ----

		/// <summary>Takes count of code from the character's stack; false if it has fewer.</summary>
		private static bool _TakeFunc(GameChar gameChar, int code, int count)
		{
			FuncItem item;
			if (count <= 0 || !gameChar.FuncMap.TryGetValue(code, out item) || item.cnt < count)
				return false;
			item.cnt -= count;
			if (item.cnt == 0)
				gameChar.FuncMap.Remove(code);
			return true;
		}

		/// <summary>The first consume item of a kind in [kindFrom, kindTo] (and sub type, unless -1); 0 if none.</summary>
		private static int _FindFunc(int kindFrom, int kindTo, int value)
		{
			int count = GameData.Count(CATE_FUNC, 0);
			for (int i = 0; i < count; i++)
			{
				int code = GameData.Code(CATE_FUNC, 0, i);
				int kind = GameData.Get(code, FUNC_KIND);
				if (kind >= kindFrom && kind <= kindTo && (value < 0 || GameData.Get(code, FUNC_VALUE) == value))
					return code;
			}
			return 0;
		}

		/// <summary>
		/// Code of a consume item the character holds: one is spent. A box (the gamble kinds) gives a
		/// random equipment row of its slot group (weapon, defence 1-4, accessory 5-6): reply 1 and
		/// the item; otherwise reply 0.
		/// </summary>
		private static void _UseItem(Request req)
		{
			GameChar gameChar = req.Char;
			int code = req.In.ReadInt32();
			if (GameData.Category(code) != CATE_FUNC || !_TakeFunc(gameChar, code, 1))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			int kind = GameData.Get(code, FUNC_KIND);
			if (kind >= FUNC_KIND_FIXWEAPON_GAMBLE && kind <= FUNC_KIND_RANDACCE_GAMBLE)
			{
				// 24/27 weapon, 25/28 defence, 26/29 accessory.
				int group = (kind - FUNC_KIND_FIXWEAPON_GAMBLE) % 3;
				int typeFrom = group == 0 ? 0 : group == 1 ? 1 : 5;
				int typeTo = group == 0 ? 0 : group == 1 ? 4 : 6;
				List<int> codes = new List<int>();
				for (int type = typeFrom; type <= typeTo; type++)
				{
					for (int i = 0; i < GameData.Count(CATE_EQUIP, type); i++)
						codes.Add(GameData.Code(CATE_EQUIP, type, i));
				}
				if (codes.Count == 0)
				{
					AddFunc(gameChar, code, 1);
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
				req.Out.Write(1);
				req.Out.WriteAllProperties(AddEquip(gameChar, codes[_Random.Next(codes.Count)]));
				return;
			}
			if (kind == FUNC_KIND_SLOTEXPAND)
				req.Account.MaxSlot = Math.Min(req.Account.MaxSlot + 1, DefineServer.MAX_CHARACTER_SLOT);
			req.Out.Write(0);
		}

		// ---- sell and disassemble ----

		/// <summary>Util.GetSellCost: what the client shows is what is paid.</summary>
		private static int _SellCost(int code, int level, int grade, int enchant, int count)
		{
			switch (GameData.Category(code))
			{
				case CATE_AVATAR: return GameData.Get(code, AVATAR_COST) / 10;
				case CATE_EQUIP: return (level * 1000 + grade * 100) / 50;
				case CATE_FUNC: return GameData.Get(code, FUNC_GOLDCOST) / 10 * count;
				case CATE_UNIT: return GameData.Type(code) == 3 ? ((grade + 1) * 5000 + enchant * 100) / 50 : 0;
			}
			return 0;
		}

		/// <summary>Removes an unequipped equipment item and returns its price; -1 if it can't be sold.</summary>
		private static int _SellEquip(GameChar gameChar, long id)
		{
			EquipItem item;
			if (!gameChar.EquipMap.TryGetValue(id, out item) || _IsEquipped(gameChar, id))
				return -1;
			gameChar.EquipMap.Remove(id);
			return _SellCost(item.Code, item.Lev, item.Grade, item.Enchant, 1);
		}

		private static int _SellPet(GameChar gameChar, long id)
		{
			PetItem pet;
			if (!gameChar.PetMap.TryGetValue(id, out pet))
				return -1;
			foreach (CharEquipPet equip in gameChar.EquipPetMap.Values)
			{
				if (equip.PetIdx == id)
					return -1;
			}
			gameChar.PetMap.Remove(id);
			return _SellCost(pet.Code, pet.Lev, pet.Grade, pet.Enchant, 1);
		}

		/// <summary>DBID, Code, Count: the item (equipment, pet) or count of the stack is sold; reply the gold.</summary>
		private static void _SellItem(Request req)
		{
			GameChar gameChar = req.Char;
			long id = req.In.ReadInt64();
			int code = req.In.ReadInt32();
			int count = req.In.ReadInt32();
			int cate = GameData.Category(code);
			int gold;
			if (cate == CATE_UNIT)
				gold = _SellPet(gameChar, id);
			else if (cate >= CATE_EQUIP && cate <= CATE_AVATAR)
				gold = _SellEquip(gameChar, id);
			else
				gold = _TakeFunc(gameChar, code, count) ? _SellCost(code, 0, 0, 0, count) : -1;
			if (gold < 0)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			gameChar.Info.Money += gold;
			req.Out.Write(gameChar.Info.Money);
		}

		/// <summary>Type (1 equipment, 2 pets), count, ids: all are sold or none; reply the gold.</summary>
		private static void _MultiSell(Request req)
		{
			GameChar gameChar = req.Char;
			int type = req.In.ReadInt32();
			int count = req.In.ReadInt32();
			List<long> ids = new List<long>();
			for (int i = 0; i < count; i++)
				ids.Add(req.In.ReadInt64());
			foreach (long id in ids)
			{
				bool sellable = type == 1 ? gameChar.EquipMap.ContainsKey(id) && !_IsEquipped(gameChar, id) : gameChar.PetMap.ContainsKey(id);
				if (!sellable || ids.IndexOf(id) != ids.LastIndexOf(id))
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
			}
			foreach (long id in ids)
				gameChar.Info.Money += type == 1 ? _SellEquip(gameChar, id) : _SellPet(gameChar, id);
			req.Out.Write(gameChar.Info.Money);
		}

		/// <summary>
		/// Count, ids of unequipped equipment: each is taken apart into one smelt stone of its class
		/// (consume kind 35, sub type class + 1); reply the stones given, one FuncItem per code.
		/// </summary>
		private static void _DisassembleItems(Request req)
		{
			GameChar gameChar = req.Char;
			int count = req.In.ReadInt32();
			List<long> ids = new List<long>();
			for (int i = 0; i < count; i++)
				ids.Add(req.In.ReadInt64());
			foreach (long id in ids)
			{
				if (!gameChar.EquipMap.ContainsKey(id) || _IsEquipped(gameChar, id) || ids.IndexOf(id) != ids.LastIndexOf(id))
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
			}
			Dictionary<int, int> given = new Dictionary<int, int>();
			foreach (long id in ids)
			{
				EquipItem item = gameChar.EquipMap[id];
				gameChar.EquipMap.Remove(id);
				int stone = _FindFunc(FUNC_KIND_SMELT, FUNC_KIND_SMELT, item.Grade + 1);
				if (stone == 0)
					continue;
				int had;
				given.TryGetValue(stone, out had);
				given[stone] = had + 1;
			}
			req.Out.Write(given.Count);
			foreach (KeyValuePair<int, int> pair in given)
			{
				AddFunc(gameChar, pair.Key, pair.Value);
				FuncItem item = new FuncItem();
				item.CharIdx = gameChar.Info.CharIdx;
				item.Code = pair.Key;
				item.cnt = pair.Value;
				req.Out.WriteAllProperties(item);
			}
		}

		// ---- option ----

		/// <summary>ItemID, Index (0 or 1): one option scroll is spent and that added option becomes another row of the option table; reply the new option.</summary>
		private static void _ChangeOption(Request req)
		{
			GameChar gameChar = req.Char;
			long id = req.In.ReadInt64();
			int index = req.In.ReadInt32();
			EquipItem item;
			int scroll = _FindFunc(FUNC_KIND_CHANGESCROLL, FUNC_KIND_CHANGESCROLL, 1);
			int options = GameData.Count(CATE_OPTION, 0);
			// ItemOptionManager.GetOption0Change / GetOption1Change: class 1 and up has option 0, class 2 and up option 1.
			if (!gameChar.EquipMap.TryGetValue(id, out item) || (index != 0 && index != 1) || item.Grade < index + 1
				|| options < 2 || !_TakeFunc(gameChar, scroll, 1))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			int current = index == 0 ? item.Opt1 : item.Opt2;
			int opt;
			do
				opt = GameData.Code(CATE_OPTION, 0, _Random.Next(options));
			while (opt == current);
			if (index == 0)
				item.Opt1 = opt;
			else
				item.Opt2 = opt;
			req.Out.Write(opt);
		}

		// ---- growth ----

		/// <summary>ItemGrowManager's row of table 26 for an item.</summary>
		private static int _GrowRow(EquipItem item)
		{
			return (item.Lev / MAX_UPGRADE_LEVEL) * (MAX_TRANSCEND_LEVEL + 1) + item.Grade;
		}

		/// <summary>
		/// TargetID, count, material ids: the materials are used up for exp (ItemGrowManager: table
		/// 26 column 1, plus column 2 per enchant on the material, capped at 10 steps), column 3
		/// gold each; reply gold, enchant, exp.
		/// </summary>
		private static void _EnchantItem(Request req)
		{
			GameChar gameChar = req.Char;
			long targetID = req.In.ReadInt64();
			int count = req.In.ReadInt32();
			List<long> ids = new List<long>();
			for (int i = 0; i < count; i++)
				ids.Add(req.In.ReadInt64());
			EquipItem target;
			int row = 0;
			bool valid = gameChar.EquipMap.TryGetValue(targetID, out target) && count > 0 && count <= DefineServer.MAX_MATERIAL_COUNT;
			if (valid)
				row = _GrowRow(target);
			int cost = valid ? GameData.Get(CATE_GROW, 0, row, 3) * count : 0;
			foreach (long id in ids)
			{
				if (id == targetID || !gameChar.EquipMap.ContainsKey(id) || _IsEquipped(gameChar, id) || ids.IndexOf(id) != ids.LastIndexOf(id))
					valid = false;
			}
			int nextExp = valid ? GameData.Get(CATE_GROW, 0, row, 0) : 0;
			if (!valid || nextExp <= 0 || target.Enchant >= DefineServer.MAX_ENCHANT)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (gameChar.Info.Money < cost)
			{
				req.Fail(RESULT_NOT_ENOUGH_GOLD);
				return;
			}
			foreach (long id in ids)
			{
				EquipItem material = gameChar.EquipMap[id];
				int materialRow = _GrowRow(material);
				int exp = GameData.Get(CATE_GROW, 0, materialRow, 1) + GameData.Get(CATE_GROW, 0, materialRow, 2) * material.Enchant;
				target.EnExp = Math.Min(target.EnExp + exp, MAX_UPGRADE_LEVEL * nextExp);
				gameChar.EquipMap.Remove(id);
			}
			target.Enchant = Math.Min(target.EnExp / nextExp, MAX_UPGRADE_LEVEL);
			gameChar.Info.Money -= cost;
			gameChar.Info.UseGold += cost;
			req.Out.Write(gameChar.Info.Money);
			req.Out.Write(target.Enchant);
			req.Out.Write(target.EnExp);
		}

		// Table 26 columns (ItemGrowManager): 4 compose, 5 advance, 6 transcend, 7 smelt gold;
		// 8 advance stones, 9 smelt stones.
		private const int GROW_COMPOSE_GOLD = 4;
		private const int GROW_ADVANCE_GOLD = 5;
		private const int GROW_TRANSCEND_GOLD = 6;
		private const int GROW_SMELT_GOLD = 7;
		private const int GROW_ADVANCE_COUNT = 8;
		private const int GROW_SMELT_COUNT = 9;

		/// <summary>An item's group: 0 weapon, 1 defence (types 1-4), 2 accessory, 3 avatar, 4 wing.</summary>
		private static int _Group(int code)
		{
			int cate = GameData.Category(code);
			int type = GameData.Type(code);
			return cate == CATE_AVATAR ? 3 : cate == 2 ? 4 : type == 0 ? 0 : type <= 4 ? 1 : 2;
		}

		/// <summary>
		/// An unequipped material of the target's level and class, enchanted to the full, and of its
		/// code (transcend) or group (compose): ItemInvenHelper's material picks.
		/// </summary>
		private static bool _IsSameMaterial(GameChar gameChar, EquipItem target, long materialID, bool sameCode)
		{
			EquipItem material;
			return materialID != target.Idx && gameChar.EquipMap.TryGetValue(materialID, out material) && !_IsEquipped(gameChar, materialID)
				&& (sameCode ? material.Code == target.Code : _Group(material.Code) == _Group(target.Code))
				&& material.Lev == target.Lev && material.Grade == target.Grade && material.Enchant >= MAX_UPGRADE_LEVEL;
		}

		/// <summary>Spends the gold of a table 26 column for the target; false (and the refusal set) if short.</summary>
		private static bool _PayGrow(Request req, EquipItem target, int column)
		{
			int cost = GameData.Get(CATE_GROW, 0, _GrowRow(target), column);
			if (req.Char.Info.Money < cost)
			{
				req.Fail(RESULT_NOT_ENOUGH_GOLD);
				return false;
			}
			req.Char.Info.Money -= cost;
			req.Char.Info.UseGold += cost;
			return true;
		}

		/// <summary>GrowItemComposePanel / GrowItemSmeltPanel's result: class up one, enchant 5, transcend 0.</summary>
		private static void _ClassUp(EquipItem target)
		{
			target.Grade++;
			target.Enchant = 5;
			target.EnExp = 5 * GameData.Get(CATE_GROW, 0, _GrowRow(target), 0);
			target.Transcend = 0;
		}

		/// <summary>A target enchanted to the full and below the top of a scale (ItemGrowManager.NotComposeImage and the like).</summary>
		private static bool _Grown(EquipItem target, int value)
		{
			return target.Enchant >= MAX_UPGRADE_LEVEL && value < MAX_TRANSCEND_LEVEL;
		}

		/// <summary>TargetID, MaterialID (the same item, fully enchanted): the target's class goes up; reply gold and the item.</summary>
		private static void _ComposeItem(Request req)
		{
			GameChar gameChar = req.Char;
			long targetID = req.In.ReadInt64();
			long materialID = req.In.ReadInt64();
			EquipItem target;
			if (!gameChar.EquipMap.TryGetValue(targetID, out target) || !_Grown(target, target.Grade)
				|| !_IsSameMaterial(gameChar, target, materialID, false))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (!_PayGrow(req, target, GROW_COMPOSE_GOLD))
				return;
			gameChar.EquipMap.Remove(materialID);
			_ClassUp(target);
			req.Out.Write(gameChar.Info.Money);
			req.Out.WriteAllProperties(target);
		}

		/// <summary>TargetID, MaterialID (the same item, fully enchanted): transcend goes up one; reply gold and the new transcend.</summary>
		private static void _TranscendItem(Request req)
		{
			GameChar gameChar = req.Char;
			long targetID = req.In.ReadInt64();
			long materialID = req.In.ReadInt64();
			EquipItem target;
			if (!gameChar.EquipMap.TryGetValue(targetID, out target) || !_Grown(target, target.Transcend)
				|| !_IsSameMaterial(gameChar, target, materialID, true))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (!_PayGrow(req, target, GROW_TRANSCEND_GOLD))
				return;
			gameChar.EquipMap.Remove(materialID);
			target.Transcend++;
			req.Out.Write(gameChar.Info.Money);
			req.Out.Write(target.Transcend);
		}

		/// <summary>
		/// TargetID (fully enchanted): the smelt stones of its class (ItemGrowManager.GetSmeltMaterialCode:
		/// consume kind 35, sub type class + 1; count and gold from table 26) are spent and the class
		/// goes up; reply gold, the stones left and the item.
		/// </summary>
		private static void _SmeltItem(Request req)
		{
			GameChar gameChar = req.Char;
			long targetID = req.In.ReadInt64();
			EquipItem target;
			if (!gameChar.EquipMap.TryGetValue(targetID, out target) || !_Grown(target, target.Grade))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			int stone = _FindFunc(FUNC_KIND_SMELT, FUNC_KIND_SMELT, target.Grade + 1);
			FuncItem stones;
			int count = GameData.Get(CATE_GROW, 0, _GrowRow(target), GROW_SMELT_COUNT);
			if (!gameChar.FuncMap.TryGetValue(stone, out stones) || stones.cnt < count)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (!_PayGrow(req, target, GROW_SMELT_GOLD))
				return;
			_TakeFunc(gameChar, stone, count);
			_ClassUp(target);
			req.Out.Write(gameChar.Info.Money);
			req.Out.Write(stones.cnt);
			req.Out.WriteAllProperties(target);
		}

		/// <summary>
		/// TargetID: the advance stones of its slot group (consume kind 18, sub type 0 weapon, 1
		/// defence, 2 accessory, 3 avatar, 4 wing; DataUtil._SetFuncItemCode; count and gold from
		/// table 26) are spent; the item moves to the next block of 10 levels, one class down,
		/// transcend 0 (GrowItemAdvancePanel's result); reply gold, the stones left and the item.
		/// </summary>
		private static void _AdvanceItem(Request req)
		{
			GameChar gameChar = req.Char;
			long targetID = req.In.ReadInt64();
			EquipItem target;
			if (!gameChar.EquipMap.TryGetValue(targetID, out target))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			int stone = _FindFunc(FUNC_KIND_ITEM_ADVANCE, FUNC_KIND_ITEM_ADVANCE, _Group(target.Code));
			int count = Math.Max(1, GameData.Get(CATE_GROW, 0, _GrowRow(target), GROW_ADVANCE_COUNT));
			FuncItem stones;
			if (!gameChar.FuncMap.TryGetValue(stone, out stones) || stones.cnt < count)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (!_PayGrow(req, target, GROW_ADVANCE_GOLD))
				return;
			_TakeFunc(gameChar, stone, count);
			target.Lev = target.Lev / MAX_UPGRADE_LEVEL * MAX_UPGRADE_LEVEL + MAX_UPGRADE_LEVEL;
			if (target.Grade != 0)
				target.Grade--;
			target.Transcend = 0;
			req.Out.Write(gameChar.Info.Money);
			req.Out.Write(stones.cnt);
			req.Out.WriteAllProperties(target);
		}

		// ---- expand ----

		/// <summary>
		/// ExpandType (1 items, 2 pets, 3 blessing), ExpandIndex (row of table 23/0, or 23/1 for
		/// blessing: 0 count, 1 cost): seed (emerald for blessing) is spent; reply the seed (emerald)
		/// left.
		/// </summary>
		private static void _Expand(Request req)
		{
			GameChar gameChar = req.Char;
			CharInfo info = gameChar.Info;
			int type = req.In.ReadInt32();
			int index = req.In.ReadInt32();
			int table = type == 3 ? 1 : 0;
			int add = GameData.Get(CATE_EXPAND, table, index, 0);
			int cost = GameData.Get(CATE_EXPAND, table, index, 1);
			int result = GameProtocolResult.SUCCESS;
			if (type < 1 || type > 3 || index < 0 || index >= GameData.Count(CATE_EXPAND, table) || add <= 0)
				result = GameProtocolResult.FAIL;
			else if (type == 1 && info.MaxInven + add > DefineServer.MAX_INVEN)
				result = RESULT_INVEN_FULL;
			else if (type == 3 && info.Emerald < cost)
				result = RESULT_NOT_ENOUGH_EMERALD;
			else if (type != 3 && info.Seed < cost)
				result = RESULT_NOT_ENOUGH_SEED;
			if (result != GameProtocolResult.SUCCESS)
			{
				req.Fail(result);
				return;
			}
			if (type == 3)
			{
				info.Emerald -= cost;
				info.UseEmerald += cost;
				gameChar.Blessing.CurBlessing += add;
				gameChar.Blessing.BuyBlessing++;
				req.Out.Write(info.Emerald);
				return;
			}
			info.Seed -= cost;
			info.UseSeed += cost;
			if (type == 1)
				info.MaxInven += add;
			else
				info.MaxPetInven += add;
			req.Out.Write(info.Seed);
		}

		// ---- pure engine ----

		/// <summary>
		/// Type (0 pure, 1 battery): 250 pure or one battery is spent and one reward row of table
		/// 111 is drawn among those whose count column (2 + type) is above 0, weighted by column 1;
		/// reply the reward type and the reward (gold or seed total, the item).
		/// </summary>
		private static void _PureEngine(Request req)
		{
			GameChar gameChar = req.Char;
			CharInfo info = gameChar.Info;
			int type = req.In.ReadInt32();
			List<int> rows = new List<int>();
			int total = 0;
			for (int i = 0; i < GameData.Count(CATE_PUREENGINE, 0); i++)
			{
				if (GameData.Get(CATE_PUREENGINE, 0, i, 2 + type) > 0 && GameData.Get(CATE_PUREENGINE, 0, i, 1) > 0)
				{
					rows.Add(i);
					total += GameData.Get(CATE_PUREENGINE, 0, i, 1);
				}
			}
			bool paid = false;
			if (rows.Count > 0 && type == DefineServer.ENGINE_PURE && info.Pure >= DefineServer.ENGINE_PURE_USE)
			{
				info.Pure -= DefineServer.ENGINE_PURE_USE;
				paid = true;
			}
			else if (rows.Count > 0 && type == DefineServer.ENGINE_BATTERY)
				paid = _TakeFunc(gameChar, _FindFunc(FUNC_KIND_BATTERY, FUNC_KIND_BATTERY, 0), DefineServer.ENGINE_BATTERY_USE);
			if (!paid)
			{
				req.Fail(type == DefineServer.ENGINE_PURE && rows.Count > 0 ? RESULT_NOT_ENOUGH_PURE : GameProtocolResult.FAIL);
				return;
			}
			int draw = _Random.Next(total);
			int row = rows[0];
			foreach (int i in rows)
			{
				row = i;
				draw -= GameData.Get(CATE_PUREENGINE, 0, i, 1);
				if (draw < 0)
					break;
			}
			int code = GameData.Get(CATE_PUREENGINE, 0, row, 0);
			int count = GameData.Get(CATE_PUREENGINE, 0, row, 2 + type);
			int cate = GameData.Category(code);
			if (cate >= CATE_EQUIP && cate <= CATE_AVATAR)
			{
				req.Out.Write(DefineServer.REWARD_TYPE_EQUIP);
				req.Out.WriteAllProperties(AddEquip(gameChar, code));
			}
			else if (cate == CATE_FUNC)
			{
				AddFunc(gameChar, code, count);
				FuncItem given = new FuncItem();
				given.CharIdx = info.CharIdx;
				given.Code = code;
				given.cnt = count;
				req.Out.Write(DefineServer.REWARD_TYPE_FUNC);
				req.Out.WriteAllProperties(given);
			}
			else if (cate == CATE_COST && GameData.Type(code) == 1)
			{
				// PureRewardListItem names category 16 type 1 as seed.
				info.Seed += count;
				req.Out.Write(DefineServer.REWARD_TYPE_SEED);
				req.Out.Write(info.Seed);
			}
			else
			{
				info.Money += count;
				req.Out.Write(DefineServer.REWARD_TYPE_GOLD);
				req.Out.Write(info.Money);
			}
		}
	}
}
