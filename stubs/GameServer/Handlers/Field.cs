// Stand-in for the game's servers: the game server's handlers of field combat (KillMonster 120,
// ReviveSeed 148).
using System;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		// Monster table (6/1) columns (DataOffset.MONSTER_*).
		private const int MONSTER_LEVEL = 0;
		private const int MONSTER_CLASS = 3;
		private const int MONSTER_EXP = 12;
		private const int MONSTER_DROPITEM = 37;
		private const int MONSTER_PURE_VALUE = 51;
		private const int MONSTER_SHAPE_BOSS = 3;		// DataUtil.BOSS
		// Gold a kill brings per monster level (the monster table has no gold column).
		private const int GOLD_PER_MONSTER_LEVEL = 10;
		// KillMonsterProtocol's drop tags and mission types.
		private const int DROP_EQUIP = 1;
		private const int DROP_FUNC = 2;
		private const int DROP_PET = 3;
		private const int KILL_TYPE_MONSTER = 1;
		private const int KILL_TYPE_BOSS = 2;
		// Cost table (29/0, CostHelper): rows of action type, cost.
		private const int CATE_COST_DEFINE = 29;
		private const int COST_REVIVAL = 3;

		private static readonly bool _FieldRegistered = _RegisterField();

		private static bool _RegisterField()
		{
			Register(ProtocolGameServer.KILL_MONSTER, _KillMonster);
			Register(ProtocolGameServer.REVIVAL, _ReviveSeed);
			return true;
		}

		/// <summary>
		/// Map, monster id and code, the hero's exp, drop, gold and pure bonuses (percent), the damage
		/// list: the monster's exp, gold (level x 10) and pure, each raised by its bonus, and its drop
		/// item (column DROPITEM). Reply: level, exp, gold and pure after the kill, the kill type
		/// (1 monster, 2 boss), the drops (tag and item), no special store (0, 0).
		/// </summary>
		private static void _KillMonster(Request req)
		{
			GameChar gameChar = req.Char;
			CharInfo info = gameChar.Info;
			int map = req.In.ReadInt32();
			int monsterID = req.In.ReadInt32();
			int code = req.In.ReadInt32();
			int addExp = req.In.ReadInt32();
			int addDrop = req.In.ReadInt32();
			int addGold = req.In.ReadInt32();
			int addPure = req.In.ReadInt32();
			int count = req.In.ReadInt32();
			for (int i = 0; i < count; i++)
				req.In.ReadAllProperties(new DamageInfo());
			if (GameData.Category(code) != CATE_UNIT || GameData.Type(code) != 1 || GameData.No(code) >= GameData.Count(CATE_UNIT, 1))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			AddExp(info, GameData.Get(code, MONSTER_EXP) * (100 + addExp) / 100);
			info.Money += GameData.Get(code, MONSTER_LEVEL) * GOLD_PER_MONSTER_LEVEL * (100 + addGold) / 100;
			info.Pure = Math.Min(info.MaxPure, info.Pure + GameData.Get(code, MONSTER_PURE_VALUE) * (100 + addPure) / 100);

			req.Out.Write(info.Lev);
			req.Out.Write(info.Exp);
			req.Out.Write(info.Money);
			req.Out.Write(info.Pure);
			req.Out.Write(GameData.Get(code, MONSTER_CLASS) == MONSTER_SHAPE_BOSS ? KILL_TYPE_BOSS : KILL_TYPE_MONSTER);
			int drop = GameData.Get(code, MONSTER_DROPITEM);
			int cate = GameData.Category(drop);
			if (drop == 0)
				req.Out.Write(0);
			else if (cate >= CATE_EQUIP && cate <= CATE_AVATAR)
			{
				req.Out.Write(1);
				req.Out.Write(DROP_EQUIP);
				req.Out.WriteAllProperties(AddEquip(gameChar, drop));
			}
			else if (cate == CATE_FUNC)
			{
				AddFunc(gameChar, drop, 1);
				FuncItem given = new FuncItem();
				given.CharIdx = info.CharIdx;
				given.Code = drop;
				given.cnt = 1;
				req.Out.Write(1);
				req.Out.Write(DROP_FUNC);
				req.Out.WriteAllProperties(given);
			}
			else if (cate == CATE_UNIT)
			{
				req.Out.Write(1);
				req.Out.Write(DROP_PET);
				req.Out.WriteAllProperties(AddPet(gameChar, drop));
			}
			else
				req.Out.Write(0);
			req.Out.Write(0L);
			req.Out.Write(0);
		}

		/// <summary>Nothing: the revive's seeds (cost table, action REVIVAL) are paid. Reply: the seeds left.</summary>
		private static void _ReviveSeed(Request req)
		{
			CharInfo info = req.Char.Info;
			int cost = -1;
			for (int i = 0; i < GameData.Count(CATE_COST_DEFINE, 0); i++)
				if (GameData.Get(CATE_COST_DEFINE, 0, i, 0) == COST_REVIVAL)
					cost = GameData.Get(CATE_COST_DEFINE, 0, i, 1);
			if (cost < 0 || info.Seed < cost)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			info.Seed -= cost;
			req.Out.Write(info.Seed);
		}
	}
}
