// Stand-in for the game's servers: the game server's pet and dungeon handlers
// (EquipPet 110, EnchantPet 115, ComposePet 116, EvolutionPet 117, TranscendPet 118, RaisePet 164,
// EnterDungeon 139, ResultDungeon 140, OneMorePet 163, WeekToday 169).
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		// EquipPetProtocol's types.
		private const int PET_TYPE_COMBAT = 0;
		private const int PET_TYPE_BATTLE = 1;

		// Data tables (DataCate) and columns (DataOffset) the pet and dungeon handlers read.
		private const int CATE_MONSTER_TYPE = 1;
		private const int CATE_PET_TYPE = 3;
		private const int GROW_PET = 1;
		private const int PET_LEVEL_EXP = 1;
		private const int CATE_PETFOOD = 33;
		private const int CATE_PET_ISLAND = 71;
		private const int CATE_TIME_DUNGEON = 72;
		private const int PET_MINCLASS = 2;
		private const int PET_MAXCLASS = 3;
		private const int PETFOOD_EXP = 1;
		private const int PETGROW_NEXT_UPGRADE_EXP = 0;
		private const int PETGROW_USE_UPGRADE_BASEEXP = 1;
		private const int PETGROW_USE_UPGRADE_TICKEXP = 2;
		private const int PETGROW_NEXT_UPGRADE_GOLD = 3;
		private const int PETGROW_NEXT_COMPOSE_GOLD = 4;
		private const int PETGROW_NEXT_EVOLUTION_GOLD = 5;
		private const int PETGROW_NEXT_TRANSCEND_GOLD = 6;
		private const int DUNGEON_TICKET_CODE = 1;
		private const int DUNGEON_TICKET_COUNT = 2;
		private const int DUNGEON_REWARD_EXP = 3;
		private const int PETISLAND_DROP_N = 5;
		private const int PETISLAND_DROP_V = 6;
		private const int PETISLAND_FOOD_IDX = 7;
		private const int PETISLAND_FOOD_COUNT = 8;
		// MONSTER_EXP (12): Field.cs.

		// Inventory.MAX_EQUIP_PET_SLOT.
		private const int MAX_EQUIP_PET_SLOT = 8;
		// PetManager.MAX_PET_LEVEL, PetGrowManager.MAX_PET_ENCHANT / MAX_PET_TRANSCEND.
		private const int MAX_PET_LEVEL = 10;
		private const int MAX_PET_ENCHANT = 10;
		private const int MAX_PET_TRANSCEND = 5;
		// PetDungeonResultMenu.ADD_REWARD_SEED: the price of the extra pet.
		private const int ONE_MORE_PET_SEED = 50;

		// ResultDungeonProtocol's reward tags.
		private const int RESULT_TAG_PET = 3;
		private const int RESULT_TAG_FOOD = 9;

		private static readonly bool _PetsRegistered = _RegisterPets();

		private static bool _RegisterPets()
		{
			Register(ProtocolGameServer.PET_EQUIP, _EquipPet);
			Register(ProtocolGameServer.PET_ENCHANT, _EnchantPet);
			Register(ProtocolGameServer.PET_COMPOSE, _ComposePet);
			Register(ProtocolGameServer.PET_EVOLUTION, _EvolutionPet);
			Register(ProtocolGameServer.PET_TRANSCENDENCE, _TranscendPet);
			Register(ProtocolGameServer.PET_FOOD, _RaisePet);
			Register(ProtocolGameServer.DUNGEON_ENTER, _EnterDungeon);
			Register(ProtocolGameServer.DUNGEON_END, _ResultDungeon);
			Register(ProtocolGameServer.DUNGEON_ADD_PET_LOTTERY, _OneMorePet);
			Register(ProtocolGameServer.WEEKTODAY_INFO, _WeekToday);
			return true;
		}

		/// <summary>A new pet of code at the table's lowest class; its row goes into the pet collection.</summary>
		public static PetItem GivePet(GameChar gameChar, int code)
		{
			PetItem pet = AddPet(gameChar, code);
			pet.Grade = GameData.Get(code, PET_MINCLASS);
			_Collect(gameChar.PetCollect, GameData.No(code));
			return pet;
		}

		/// <summary>
		/// Marks pet row no collected: Collect(no / 10), decimal digit no % 10 set to 1, as
		/// PetCollectionHelper.ConvertFromServer reads it.
		/// </summary>
		private static void _Collect(PetCollect collect, int no)
		{
			System.Reflection.PropertyInfo field = typeof(PetCollect).GetProperty("Collect" + (no / 10));
			int value = (int)field.GetValue(collect);
			if (_Digit(value, no % 10) == 0)
				field.SetValue(collect, value + _Pow10(no % 10));
		}

		private static PetItem _OwnPet(GameChar gameChar, long idx)
		{
			PetItem pet;
			gameChar.PetMap.TryGetValue(idx, out pet);
			return pet;
		}

		/// <summary>Removes the pet and its place in any slot.</summary>
		private static void _RemovePet(GameChar gameChar, long idx)
		{
			gameChar.PetMap.Remove(idx);
			_ReleasePet(gameChar.EquipPetMap, idx);
			_ReleasePet(gameChar.EquipPetBattleMap, idx);
		}

		private static void _ReleasePet(Dictionary<int, CharEquipPet> slots, long idx)
		{
			foreach (KeyValuePair<int, CharEquipPet> slot in new List<KeyValuePair<int, CharEquipPet>>(slots))
				if (slot.Value.PetIdx == idx)
					slots.Remove(slot.Key);
		}

		/// <summary>Type (combat 0, battle 1), Slot (negative: release), DBID: nothing back.</summary>
		private static void _EquipPet(Request req)
		{
			GameChar gameChar = req.Char;
			int type = req.In.ReadInt32();
			int slot = req.In.ReadInt32();
			long idx = req.In.ReadInt64();
			Dictionary<int, CharEquipPet> slots = type == PET_TYPE_BATTLE ? gameChar.EquipPetBattleMap : gameChar.EquipPetMap;
			if (_OwnPet(gameChar, idx) == null || slot >= MAX_EQUIP_PET_SLOT)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			int oldSlot = -1;
			foreach (KeyValuePair<int, CharEquipPet> equipped in slots)
				if (equipped.Value.PetIdx == idx)
					oldSlot = equipped.Key;
			_ReleasePet(slots, idx);
			if (slot < 0)
				return;
			// The pet in the slot moves to the equipped pet's old slot, or out (Inventory.EquipPet).
			CharEquipPet other;
			if (slots.TryGetValue(slot, out other) && oldSlot >= 0)
			{
				other.SlotNo = oldSlot;
				slots[oldSlot] = other;
			}
			CharEquipPet equip = new CharEquipPet();
			equip.CharIdx = gameChar.Info.CharIdx;
			equip.PetType = type;
			equip.SlotNo = slot;
			equip.PetIdx = idx;
			slots[slot] = equip;
		}

		/// <summary>Takes the gold, or fails when the character has less.</summary>
		private static bool _PayGold(Request req, int cost)
		{
			if (req.Char.Info.Money < cost)
			{
				req.Fail(GameProtocolResult.FAIL);
				return false;
			}
			req.Char.Info.Money -= cost;
			return true;
		}

		/// <summary>
		/// Target, material count, materials: the materials are used up and their exp (pet grow
		/// table by their class) raises the target's enchant. Reply: gold, enchant, enchant exp.
		/// </summary>
		private static void _EnchantPet(Request req)
		{
			GameChar gameChar = req.Char;
			PetItem target = _OwnPet(gameChar, req.In.ReadInt64());
			int count = req.In.ReadInt32();
			List<PetItem> materials = new List<PetItem>();
			for (int i = 0; i < count; i++)
			{
				PetItem material = _OwnPet(gameChar, req.In.ReadInt64());
				if (material == null || material == target || materials.Contains(material))
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
				materials.Add(material);
			}
			if (target == null || count == 0 || target.Enchant >= MAX_PET_ENCHANT)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (!_PayGold(req, count * GameData.Get(CATE_GROW, GROW_PET, target.Grade, PETGROW_NEXT_UPGRADE_GOLD)))
				return;

			int stageExp = GameData.Get(CATE_GROW, GROW_PET, target.Grade, PETGROW_NEXT_UPGRADE_EXP);
			foreach (PetItem material in materials)
			{
				int exp = GameData.Get(CATE_GROW, GROW_PET, material.Grade, PETGROW_USE_UPGRADE_BASEEXP)
					+ GameData.Get(CATE_GROW, GROW_PET, material.Grade, PETGROW_USE_UPGRADE_TICKEXP) * material.Enchant;
				target.EnExp = Math.Min(target.EnExp + exp, stageExp * MAX_PET_ENCHANT);
				_RemovePet(gameChar, material.Idx);
			}
			target.Enchant = stageExp > 0 ? Math.Min(target.EnExp / stageExp, MAX_PET_ENCHANT) : target.Enchant;

			req.Out.Write(gameChar.Info.Money);
			req.Out.Write(target.Enchant);
			req.Out.Write(target.EnExp);
		}

		/// <summary>The target and material of compose, evolution and transcend: both owned and not the same pet.</summary>
		private static bool _ReadPair(Request req, out PetItem target, out PetItem material)
		{
			target = _OwnPet(req.Char, req.In.ReadInt64());
			material = _OwnPet(req.Char, req.In.ReadInt64());
			if (target == null || material == null || target == material)
			{
				req.Fail(GameProtocolResult.FAIL);
				return false;
			}
			return true;
		}

		/// <summary>Target, material (same class): the target's class rises by one, starting again at level 1. Reply: gold, the pet.</summary>
		private static void _ComposePet(Request req)
		{
			PetItem target, material;
			if (!_ReadPair(req, out target, out material))
				return;
			if (material.Grade != target.Grade || target.Grade >= GameData.Get(target.Code, PET_MAXCLASS))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (!_PayGold(req, GameData.Get(CATE_GROW, GROW_PET, target.Grade, PETGROW_NEXT_COMPOSE_GOLD)))
				return;
			_RemovePet(req.Char, material.Idx);
			target.Grade++;
			target.Lev = 1;
			target.Exp = 0;
			target.Enchant = 0;
			target.EnExp = 0;
			req.Out.Write(req.Char.Info.Money);
			req.Out.WriteAllProperties(target);
		}

		/// <summary>Target, material (same code): the target becomes the next pet of the table (code + 1). Reply: gold, the pet.</summary>
		private static void _EvolutionPet(Request req)
		{
			PetItem target, material;
			if (!_ReadPair(req, out target, out material))
				return;
			int next = target.Code + 1;
			if (material.Code != target.Code || GameData.Get(next, PET_MINCLASS) == 0)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (!_PayGold(req, GameData.Get(CATE_GROW, GROW_PET, target.Grade, PETGROW_NEXT_EVOLUTION_GOLD)))
				return;
			_RemovePet(req.Char, material.Idx);
			target.Code = next;
			req.Out.Write(req.Char.Info.Money);
			req.Out.WriteAllProperties(target);
		}

		/// <summary>Target, material (same code): the target's transcend rises by one. Reply: gold, transcend.</summary>
		private static void _TranscendPet(Request req)
		{
			PetItem target, material;
			if (!_ReadPair(req, out target, out material))
				return;
			if (material.Code != target.Code || target.Transcend >= MAX_PET_TRANSCEND)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (!_PayGold(req, GameData.Get(CATE_GROW, GROW_PET, target.Grade, PETGROW_NEXT_TRANSCEND_GOLD)))
				return;
			_RemovePet(req.Char, material.Idx);
			target.Transcend++;
			req.Out.Write(req.Char.Info.Money);
			req.Out.Write(target.Transcend);
		}

		/// <summary>Adds count to the character's food of code (FoodMap is keyed by code).</summary>
		public static PetFood AddFood(GameChar gameChar, int code, int count)
		{
			PetFood food;
			if (!gameChar.FoodMap.TryGetValue(code, out food))
			{
				food = new PetFood();
				food.CharIdx = gameChar.Info.CharIdx;
				food.Code = code;
				gameChar.FoodMap.Add(code, food);
			}
			food.cnt += count;
			return food;
		}

		/// <summary>
		/// DBID, food code, count: the pet eats count of the food; each gives the food's exp, half
		/// again for a pet of the food's element, and the pet levels up on the pet exp table.
		/// Reply: level, exp, food left.
		/// </summary>
		private static void _RaisePet(Request req)
		{
			GameChar gameChar = req.Char;
			PetItem pet = _OwnPet(gameChar, req.In.ReadInt64());
			int code = req.In.ReadInt32();
			int count = req.In.ReadInt32();
			PetFood food;
			if (pet == null || count <= 0 || !gameChar.FoodMap.TryGetValue(code, out food) || food.cnt < count)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			food.cnt -= count;
			if (food.cnt == 0)
				gameChar.FoodMap.Remove(code);

			int exp = GameData.Get(code, PETFOOD_EXP);
			if (GameData.Type(code) == GameData.Get(pet.Code, PET_ELEMENT))
				exp += exp >> 1;
			pet.Exp += exp * count;
			while (pet.Lev < MAX_PET_LEVEL)
			{
				int need = GameData.Get(CATE_EXP, PET_LEVEL_EXP, pet.Lev, 0);
				if (need <= 0 || pet.Exp < need)
					break;
				pet.Exp -= need;
				pet.Lev++;
			}
			if (pet.Lev >= MAX_PET_LEVEL)
				pet.Exp = 0;

			req.Out.Write(pet.Lev);
			req.Out.Write(pet.Exp);
			req.Out.Write(food.cnt);
		}

		private const int PET_ELEMENT = 17;

		/// <summary>
		/// Dungeon code (time dungeon 72, pet island 71): a free entry is used if one is left, else
		/// the dungeon's ticket. Reply: 0 and the free entries left, or the ticket's code (negated
		/// item index) and what is left of it. The dungeon is kept for its result.
		/// </summary>
		private static void _EnterDungeon(Request req)
		{
			GameChar gameChar = req.Char;
			int code = req.In.ReadInt32();
			int cate = GameData.Category(code);
			int level = GameData.Get(code, cate == CATE_TIME_DUNGEON ? DUNGEON_REWARD_EXP + 1 : PETISLAND_FOOD_COUNT + 2);
			if ((cate != CATE_TIME_DUNGEON && cate != CATE_PET_ISLAND) || GameData.No(code) >= GameData.Count(cate, GameData.Type(code))
				|| gameChar.Info.Lev < level)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			int slot = cate == CATE_TIME_DUNGEON ? GameData.Type(code) * 2 + GameData.No(code) : GameData.No(code);
			int free = _Digit(_FreeCounts(gameChar, cate), slot);
			int ticket = GameData.Get(code, DUNGEON_TICKET_CODE);
			int ticketCount = GameData.Get(code, DUNGEON_TICKET_COUNT);
			if (free > 0 || ticket == 0 || ticketCount == 0)
			{
				if (free > 0)
				{
					free--;
					_SetFreeCounts(gameChar, cate, _FreeCounts(gameChar, cate) - _Pow10(slot));
				}
				req.Out.Write(0);
				req.Out.Write(free);
			}
			else
			{
				FuncItem item;
				if (!gameChar.FuncMap.TryGetValue(ticket, out item) || item.cnt < ticketCount)
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
				item.cnt -= ticketCount;
				if (item.cnt == 0)
					gameChar.FuncMap.Remove(ticket);
				req.Out.Write(-ticket);
				req.Out.Write(item.cnt);
			}
			gameChar.Dungeon.DungeonNo = code;
		}

		private static int _FreeCounts(GameChar gameChar, int cate)
		{
			return cate == CATE_TIME_DUNGEON ? gameChar.PaymentInfo.TimeDungeonFree : gameChar.PaymentInfo.PetIslandFree;
		}

		private static void _SetFreeCounts(GameChar gameChar, int cate, int value)
		{
			if (cate == CATE_TIME_DUNGEON)
				gameChar.PaymentInfo.TimeDungeonFree = value;
			else
				gameChar.PaymentInfo.PetIslandFree = value;
		}

		// The free counts are packed one decimal digit per dungeon (Util.GetMultiplyValue).
		private static int _Pow10(int digit)
		{
			int n = 1;
			for (int i = 0; i < digit; i++)
				n *= 10;
			return n;
		}

		private static int _Digit(int value, int digit)
		{
			return value / _Pow10(digit) % 10;
		}

		/// <summary>
		/// Monster code, kill count: the result of the dungeon entered last. A time dungeon of type 0
		/// gives exp and of type 1 gold, the monster's exp per kill; the pet island gives its exp,
		/// DROP_N pets of code DROP_V and FOOD_COUNT of the day's food (33/weekday/FOOD_IDX).
		/// Reply: level, exp, exp given, gold, the reward count and each reward (tag, item).
		/// </summary>
		private static void _ResultDungeon(Request req)
		{
			GameChar gameChar = req.Char;
			CharInfo info = gameChar.Info;
			int monCode = req.In.ReadInt32();
			int killCount = req.In.ReadInt32();
			int code = gameChar.Dungeon.DungeonNo;
			int cate = GameData.Category(code);
			if (code == 0 || killCount < 0)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			gameChar.Dungeon.DungeonNo = 0;

			int exp = 0;
			List<PetItem> pets = new List<PetItem>();
			PetFood food = null;
			if (cate == CATE_TIME_DUNGEON)
			{
				int perKill = GameData.Category(monCode) == CATE_UNIT && GameData.Type(monCode) == CATE_MONSTER_TYPE ? GameData.Get(monCode, MONSTER_EXP) : 0;
				if (GameData.Type(code) == 0)
					exp = perKill * killCount;
				else
					info.Money += perKill * killCount;
			}
			else
			{
				exp = GameData.Get(code, DUNGEON_REWARD_EXP);
				for (int i = GameData.Get(code, PETISLAND_DROP_N); i > 0; i--)
					pets.Add(GivePet(gameChar, GameData.Get(code, PETISLAND_DROP_V)));
				int foodCount = GameData.Get(code, PETISLAND_FOOD_COUNT);
				if (foodCount > 0)
				{
					int foodCode = GameData.Code(CATE_PETFOOD, WeekToday(), GameData.Get(code, PETISLAND_FOOD_IDX));
					AddFood(gameChar, foodCode, foodCount);
					food = new PetFood();
					food.CharIdx = info.CharIdx;
					food.Code = foodCode;
					food.cnt = foodCount;
				}
			}
			AddExp(info, exp);

			req.Out.Write(info.Lev);
			req.Out.Write(info.Exp);
			req.Out.Write(exp);
			req.Out.Write(info.Money);
			req.Out.Write(pets.Count + (food != null ? 1 : 0));
			foreach (PetItem pet in pets)
			{
				req.Out.Write(RESULT_TAG_PET);
				req.Out.WriteAllProperties(pet);
			}
			if (food != null)
			{
				req.Out.Write(RESULT_TAG_FOOD);
				req.Out.WriteAllProperties(food);
			}
		}

		/// <summary>Dungeon code (a pet island): one more of its pets for seeds. Reply: seeds left, the pet.</summary>
		private static void _OneMorePet(Request req)
		{
			GameChar gameChar = req.Char;
			int code = req.In.ReadInt32();
			if (GameData.Category(code) != CATE_PET_ISLAND || gameChar.PetMap.Count >= gameChar.Info.MaxPetInven
				|| gameChar.Info.Seed < ONE_MORE_PET_SEED)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			gameChar.Info.Seed -= ONE_MORE_PET_SEED;
			req.Out.Write(gameChar.Info.Seed);
			req.Out.WriteAllProperties(GivePet(gameChar, GameData.Get(code, PETISLAND_DROP_V)));
		}

		/// <summary>The day of the week, Monday 1 to Sunday 7: the pet island's food of the day (33/day).</summary>
		public static int WeekToday()
		{
			DayOfWeek day = DateTime.Now.DayOfWeek;
			return day == DayOfWeek.Sunday ? 7 : (int)day;
		}

		/// <summary>Nothing asked: the day of the week.</summary>
		private static void _WeekToday(Request req)
		{
			req.Out.Write(WeekToday());
		}
	}
}
