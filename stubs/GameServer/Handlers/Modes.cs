// Stand-in for the game's servers: the game server's handlers of the play modes: the infinite
// tower (TowerInfo 135, TowerEnter 136, TowerEnd 137, TowerRank 138), arena PvP (BattleInfo 125,
// BattleEnter 126, BattleEnd 127, BattleRank 141, play reward 146), pet battle (129, 130, 131, 142)
// and guild battle (185 to 188). Opponents are other accounts' characters.
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>Entries a day (no data table gives them): tower tickets, PvP and pet battle entries.</summary>
		public const int DAILY_TOWER_TOKEN = 3;
		public const int DAILY_BATTLE_TOKEN = 5;
		/// <summary>Score a PvP or pet battle win adds and a loss takes (not below 0).</summary>
		public const int BATTLE_WIN_SCORE = 10;
		public const int BATTLE_LOSE_SCORE = 5;
		/// <summary>Gold of a won battle.</summary>
		public const int BATTLE_WIN_GOLD = 100;
		/// <summary>Battles played per play reward (PvpManager.MAX_PLAY_REWARD_COUNT); the reward is one guild medal.</summary>
		public const int PLAY_REWARD_COUNT = 10;
		public const int RANK_LIST_MAX = 50;

		// The tower's score: floor * LIMIT_SCORE_FLOOR + time part (InfiniteManager.ConvertScore).
		private const int TOWER_SCORE_FLOOR = 10000000;
		private const int CATE_INFINITE = 21;
		private const int INFINITE_LEVEL = 1;
		private const int INFINITE_FIRST_CLEAR_REWARD = 10;
		private const int INFINITE_CLEAR_REWARD = 12;
		private const int INFINITE_CLEAR_REWARD_COUNT = 13;
		private const int INFINITE_GOLD = 14;
		private const int REWARD_TYPE_GOLD = 4;
		private const int TYPE_SEED = 2;
		private const int PLAY_REWARD_PVP = 1;

		/// <summary>The floor (0-based) each character is on in the tower, from TowerEnter to the run's end.</summary>
		private static readonly Dictionary<long, int> _TowerFloor = new Dictionary<long, int>();
		private static readonly Dictionary<long, List<BattleHistory>> _BattleHistory = new Dictionary<long, List<BattleHistory>>();
		private static readonly Dictionary<long, List<BattlePetHistory>> _BattlePetHistory = new Dictionary<long, List<BattlePetHistory>>();
		/// <summary>Guild battle fights and scores by guild.</summary>
		private static readonly List<GuildBattleInfo> _GuildBattles = new List<GuildBattleInfo>();
		private static readonly Dictionary<long, int> _GuildBattleScore = new Dictionary<long, int>();

		private static readonly bool _ModesRegistered = _RegisterModes();

		private static bool _RegisterModes()
		{
			Register(ProtocolGameServer.TOWER_INFO, _TowerInfo);
			Register(ProtocolGameServer.TOWER_ENTER, _TowerEnter);
			Register(ProtocolGameServer.TOWER_END, _TowerEnd);
			Register(ProtocolGameServer.TOWER_RANK, _TowerRank);
			Register(ProtocolGameServer.BATTLE_INFO, _BattleInfo);
			Register(ProtocolGameServer.BATTLE_ENTER, _BattleEnter);
			Register(ProtocolGameServer.BATTLE_END, _BattleEnd);
			Register(ProtocolGameServer.BATTLE_RANK, _BattleRank);
			Register(ProtocolGameServer.BATTLE_ENTER_REWARD, _PlayReward);
			Register(ProtocolGameServer.BATTLE_PET_INFO, _BattlePetInfo);
			Register(ProtocolGameServer.BATTLE_PET_ENTER, _BattlePetEnter);
			Register(ProtocolGameServer.BATTLE_PET_END, _BattlePetEnd);
			Register(ProtocolGameServer.BATTLE_PET_RANK, _BattlePetRank);
			Register(ProtocolGameServer.GUILD_BATTLE_INFO, _GuildBattleInfo);
			Register(ProtocolGameServer.GUILD_BATTLE_ENTER, _GuildBattleEnter);
			Register(ProtocolGameServer.GUILD_BATTLE_END, _GuildBattleEnd);
			Register(ProtocolGameServer.GUILD_BATTLE_RANK_LIST, _GuildBattleRank);
			return true;
		}

		// ---- daily entries ----

		/// <summary>On a new day the tower tickets and the battle entries are filled again.</summary>
		private static void _DailyTokens(GameChar gameChar)
		{
			DateTime today = DateTime.Today;
			if (gameChar.Tower.Init < today)
			{
				gameChar.Tower.Init = today;
				gameChar.Tower.Token = DAILY_TOWER_TOKEN;
			}
			if (gameChar.Battle.InitTime < today)
			{
				gameChar.Battle.InitTime = today;
				gameChar.Battle.Token = DAILY_BATTLE_TOKEN;
			}
			if (gameChar.BattlePet.InitTime < today)
			{
				gameChar.BattlePet.InitTime = today;
				gameChar.BattlePet.Token = DAILY_BATTLE_TOKEN;
			}
		}

		/// <summary>Seconds to the next fill (the client reads it in units of 30 seconds); 0 while entries are left.</summary>
		private static int _Recovery(int token)
		{
			return token > 0 ? 0 : (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds / 30;
		}

		// ---- user lists (CUserInfo as the rank and result lists read it) ----

		private static void _WriteUser(NetOutgoingMessage msg, GameChar gameChar)
		{
			CharInfo info = gameChar.Info;
			msg.Write(info.CharIdx);
			msg.Write(info.CharName);
			double since = (DateTime.Now - info.LoginTime).TotalSeconds;
			msg.Write((int)Math.Max(0, Math.Min(int.MaxValue, since)));
			msg.Write(info.Lev);
			msg.Write(info.Job);
			msg.Write(info.Attack);
			msg.Write(info.Def);
			msg.Write(gameChar.GuildFlag);
			msg.Write(gameChar.Battle.Grade);
			msg.Write(gameChar.BattlePet.Grade);
		}

		/// <summary>The characters with a score, best first, at most RANK_LIST_MAX.</summary>
		private static List<GameChar> _Ranked(Func<GameChar, int> score)
		{
			List<GameChar> ranked = new List<GameChar>();
			foreach (GameChar gameChar in Accounts.AllChars())
			{
				if (score(gameChar) > 0)
					ranked.Add(gameChar);
			}
			ranked.Sort((a, b) => score(b).CompareTo(score(a)));
			if (ranked.Count > RANK_LIST_MAX)
				ranked.RemoveRange(RANK_LIST_MAX, ranked.Count - RANK_LIST_MAX);
			return ranked;
		}

		private static void _WriteRank(Request req, Func<GameChar, int> score)
		{
			List<GameChar> ranked = _Ranked(score);
			req.Out.Write(ranked.Count);
			foreach (GameChar gameChar in ranked)
			{
				_WriteUser(req.Out, gameChar);
				req.Out.Write(score(gameChar));
			}
		}

		/// <summary>1 + the characters with a higher score; the total is every character.</summary>
		private static void _RankOf(GameChar me, Func<GameChar, int> score, out int rank, out int total)
		{
			rank = 1;
			total = 0;
			foreach (GameChar gameChar in Accounts.AllChars())
			{
				total++;
				if (score(gameChar) > score(me))
					rank++;
			}
		}

		/// <summary>The other account's character whose score is nearest to mine; null when there is none.</summary>
		private static GameChar _Opponent(Request req, Func<GameChar, int> score)
		{
			GameChar best = null;
			foreach (GameChar gameChar in Accounts.AllChars())
			{
				if (gameChar.UserIdx == req.Account.UserIdx)
					continue;
				if (best == null || Math.Abs(score(gameChar) - score(req.Char)) < Math.Abs(score(best) - score(req.Char)))
					best = gameChar;
			}
			return best;
		}

		/// <summary>Type 1 spends an entry, type 2 the seed cost of costType (COST_DEFINE); false when neither is left.</summary>
		private static bool _SpendEntry(Request req, int type, int costType, Func<int> token, Action<int> setToken)
		{
			CharInfo info = req.Char.Info;
			if (type == TYPE_SEED)
			{
				int cost = -1;
				for (int i = 0; i < GameData.Count(CATE_COST_DEFINE, 0); i++)
				{
					if (GameData.Get(CATE_COST_DEFINE, 0, i, 0) == costType)
						cost = GameData.Get(CATE_COST_DEFINE, 0, i, 1);
				}
				if (cost < 0 || info.Seed < cost)
					return false;
				info.Seed -= cost;
				info.UseSeed += cost;
				return true;
			}
			if (token() <= 0)
				return false;
			setToken(token() - 1);
			return true;
		}

		/// <summary>Id, name, level, class, score, grade, rank, invested stats, elixirs, hot keys, equips, guild and skills, as PvpEntranceProtocol and GuildBattleEnterProtocol read a character.</summary>
		private static void _WriteBattleChar(NetOutgoingMessage msg, GameChar gameChar, int score, int grade, int rank)
		{
			CharInfo info = gameChar.Info;
			msg.Write(info.CharIdx);
			msg.Write(info.CharName);
			msg.Write(info.Lev);
			msg.Write(info.Job);
			msg.Write(score);
			msg.Write(grade);
			msg.Write(rank);
			msg.Write(info.STRInvest);
			msg.Write(info.DEXInvest);
			msg.Write(info.INTInvest);
			msg.Write(info.VITInvest);
			msg.Write(info.LUKInvest);
			msg.Write(info.STRElxer);
			msg.Write(info.DEXElxer);
			msg.Write(info.INTElxer);
			msg.Write(info.VITElxer);
			msg.Write(info.LUKElxer);
			msg.WriteAllProperties(gameChar.HotKey);
			List<EquipItem> equips = Equipped(gameChar);
			msg.Write(equips.Count);
			foreach (EquipItem item in equips)
				msg.WriteAllProperties(item);
			_WriteGuild(msg, gameChar);
			msg.WriteAllProperties(gameChar.SkillInfo);
		}

		/// <summary>The items a character wears (its equip slots looked up in its equipment).</summary>
		internal static List<EquipItem> Equipped(GameChar gameChar)
		{
			List<EquipItem> equips = new List<EquipItem>();
			foreach (CharEquipItem slot in gameChar.EquipItemMap.Values)
			{
				EquipItem item;
				if (gameChar.EquipMap.TryGetValue(slot.ItemIdx, out item))
					equips.Add(item);
			}
			return equips;
		}

		private static void _WriteGuild(NetOutgoingMessage msg, GameChar gameChar)
		{
			msg.Write(gameChar.Info.GuildIdx);
			if (gameChar.Info.GuildIdx > 0)
			{
				msg.Write(gameChar.GuildName);
				msg.Write(gameChar.GuildFlag);
			}
		}

		/// <summary>Gold of a win (reward type gold, the new balance) or no reward.</summary>
		private static void _WriteBattleReward(Request req, bool win)
		{
			if (win)
			{
				req.Char.Info.Money += BATTLE_WIN_GOLD;
				req.Out.Write(REWARD_TYPE_GOLD);
				req.Out.Write(req.Char.Info.Money);
			}
			else
				req.Out.Write(REWARD_TYPE_NONE);
		}

		// ---- infinite tower ----

		/// <summary>The highest cleared floor count (floors 0 to it are open), then the tickets.</summary>
		private static void _TowerInfo(Request req)
		{
			_DailyTokens(req.Char);
			req.Out.Write(req.Char.Tower.BFloor);
			req.Out.Write(req.Char.Tower.Token);
		}

		/// <summary>EnterFloor (1-based): an open floor the level allows, for one ticket.</summary>
		private static void _TowerEnter(Request req)
		{
			GameChar gameChar = req.Char;
			int floor = req.In.ReadInt32() - 1;
			_DailyTokens(gameChar);
			if (floor < 0 || floor > gameChar.Tower.BFloor || gameChar.Tower.Token <= 0
				|| GameData.Get(CATE_INFINITE, 0, floor, INFINITE_LEVEL) > gameChar.Info.Lev)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			gameChar.Tower.Token--;
			_TowerFloor[gameChar.Info.CharIdx] = floor;
		}

		/// <summary>
		/// Score (0 = the run failed: it ends, no reply body), then the boss and its damage list. A
		/// clear of the floor being played gives the floor's gold, its item (and the first-clear
		/// item on a first clear) and opens the next floor: the new gold and the clear's
		/// TowerClearInfo.
		/// </summary>
		private static void _TowerEnd(Request req)
		{
			GameChar gameChar = req.Char;
			long charIdx = gameChar.Info.CharIdx;
			int score = req.In.ReadInt32();
			int floor;
			if (!_TowerFloor.TryGetValue(charIdx, out floor))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (score == 0)
			{
				_TowerFloor.Remove(charIdx);
				return;
			}
			if (score / TOWER_SCORE_FLOOR != floor)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			int monsterID = req.In.ReadInt32();
			int monsterCode = req.In.ReadInt32();
			int count = req.In.ReadInt32();
			for (int i = 0; i < count; i++)
				req.In.ReadAllProperties(new DamageInfo());

			TowerClearInfo clear = new TowerClearInfo();
			clear.Score = score;
			clear.Gold = GameData.Get(CATE_INFINITE, 0, floor, INFINITE_GOLD);
			bool first = floor >= gameChar.Tower.BFloor;
			clear.ItemCode = GameData.Get(CATE_INFINITE, 0, floor, first ? INFINITE_FIRST_CLEAR_REWARD : INFINITE_CLEAR_REWARD);
			clear.ItemCnt = clear.ItemCode == 0 ? 0 : (first ? 1 : Math.Max(1, GameData.Get(CATE_INFINITE, 0, floor, INFINITE_CLEAR_REWARD_COUNT)));
			if (clear.ItemCode != 0)
			{
				int cate = GameData.Category(clear.ItemCode);
				if (cate >= CATE_EQUIP && cate <= CATE_AVATAR)
					AddEquip(gameChar, clear.ItemCode);
				else if (cate == CATE_FUNC)
					AddFunc(gameChar, clear.ItemCode, clear.ItemCnt);
				else if (cate == CATE_UNIT)
					AddPet(gameChar, clear.ItemCode);
			}
			gameChar.Info.Money += clear.Gold;
			if (first)
				gameChar.Tower.BFloor = floor + 1;
			if (score > gameChar.Tower.BScore)
				gameChar.Tower.BScore = score;
			_TowerFloor[charIdx] = floor + 1;

			req.Out.Write(gameChar.Info.Money);
			req.Out.WriteAllProperties(clear);
		}

		/// <summary>The characters by best tower score; Value1 is the score.</summary>
		private static void _TowerRank(Request req)
		{
			_WriteRank(req, c => c.Tower.BScore);
		}

		// ---- arena PvP ----

		/// <summary>Battle (with rank and total), the recovery time, then the last fights: the opponent, my score after it (Value1) and 1 on a win (Value2).</summary>
		private static void _BattleInfo(Request req)
		{
			GameChar gameChar = req.Char;
			_DailyTokens(gameChar);
			int rank, total;
			_RankOf(gameChar, c => c.Battle.Score, out rank, out total);
			gameChar.Battle.Rank = rank;
			gameChar.Battle.Total = total;
			req.Out.WriteAllProperties(gameChar.Battle);
			req.Out.Write(_Recovery(gameChar.Battle.Token));
			List<BattleHistory> history;
			if (!_BattleHistory.TryGetValue(gameChar.Info.CharIdx, out history))
				history = new List<BattleHistory>();
			List<BattleHistory> shown = new List<BattleHistory>();
			foreach (BattleHistory fight in history)
			{
				if (Accounts.FindChar(fight.EnemyIdx) != null)
					shown.Add(fight);
			}
			req.Out.Write(shown.Count);
			foreach (BattleHistory fight in shown)
			{
				_WriteUser(req.Out, Accounts.FindChar(fight.EnemyIdx));
				req.Out.Write(fight.Score);
				req.Out.Write(fight.Win);
			}
		}

		/// <summary>Type (1 entry, 2 seed): the seed left and the opponent; fails with no opponent or no entry.</summary>
		private static void _BattleEnter(Request req)
		{
			GameChar gameChar = req.Char;
			int type = req.In.ReadInt32();
			_DailyTokens(gameChar);
			GameChar enemy = _Opponent(req, c => c.Battle.Score);
			if (enemy == null || !_SpendEntry(req, type, 1, () => gameChar.Battle.Token, t => gameChar.Battle.Token = t))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			int rank, total;
			_RankOf(enemy, c => c.Battle.Score, out rank, out total);
						gameChar.BattleEnter.CharIdx = gameChar.Info.CharIdx;
			gameChar.BattleEnter.BattleType = type;
			gameChar.BattleEnter.EnemyIdx = enemy.Info.CharIdx;
			gameChar.BattleEnter.EnemyScore = enemy.Battle.Score;
			gameChar.BattleEnter.WinScore = BATTLE_WIN_SCORE;
			gameChar.BattleEnter.LoseScore = BATTLE_LOSE_SCORE;
			req.Out.Write(gameChar.Info.Seed);
			_WriteBattleChar(req.Out, enemy, enemy.Battle.Score, enemy.Battle.Grade, rank);
		}

		/// <summary>Win (1) or loss of the battle entered: the new score, its change, and the reward.</summary>
		private static void _BattleEnd(Request req)
		{
			GameChar gameChar = req.Char;
			int win = req.In.ReadInt32();
			BattleEnter enter = gameChar.BattleEnter;
			if (enter.EnemyIdx == 0)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			long enemyIdx = enter.EnemyIdx;
			enter.EnemyIdx = 0;
			Battle battle = gameChar.Battle;
			int before = battle.Score;
			if (win == 1)
			{
				battle.Score += enter.WinScore;
				battle.TWin++;
				battle.CWin++;
				battle.ConW++;
			}
			else
			{
				battle.Score = Math.Max(0, battle.Score - enter.LoseScore);
				battle.TLose++;
				battle.CLose++;
				battle.ConW = 0;
			}
			battle.RCount++;
			battle.Time = DateTime.Now;
			_History(_BattleHistory, gameChar.Info.CharIdx, new BattleHistory { CharIdx = gameChar.Info.CharIdx, EnemyIdx = enemyIdx, Win = win, Score = battle.Score, Time = DateTime.Now });
			req.Out.Write(battle.Score);
			req.Out.Write(battle.Score - before);
			_WriteBattleReward(req, win == 1);
		}

		private static void _History<T>(Dictionary<long, List<T>> histories, long charIdx, T fight)
		{
			List<T> history;
			if (!histories.TryGetValue(charIdx, out history))
			{
				history = new List<T>();
				histories.Add(charIdx, history);
			}
			history.Insert(0, fight);
			if (history.Count > RANK_LIST_MAX)
				history.RemoveAt(history.Count - 1);
		}

		private static void _BattleRank(Request req)
		{
			_WriteRank(req, c => c.Battle.Score);
		}

		/// <summary>Type (1 PvP, 2 pet battle): every PLAY_REWARD_COUNT battles played give a guild medal; the medals now.</summary>
		private static void _PlayReward(Request req)
		{
			GameChar gameChar = req.Char;
			int type = req.In.ReadInt32();
			if (type == PLAY_REWARD_PVP)
			{
				if (gameChar.Battle.RCount < PLAY_REWARD_COUNT)
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
				gameChar.Battle.RCount -= PLAY_REWARD_COUNT;
			}
			else
			{
				if (gameChar.BattlePet.RCount < PLAY_REWARD_COUNT)
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
				gameChar.BattlePet.RCount -= PLAY_REWARD_COUNT;
			}
			gameChar.GuildMedal++;
			req.Out.Write(gameChar.GuildMedal);
		}

		// ---- pet battle ----

		private static void _BattlePetInfo(Request req)
		{
			GameChar gameChar = req.Char;
			_DailyTokens(gameChar);
			int rank, total;
			_RankOf(gameChar, c => c.BattlePet.Score, out rank, out total);
			gameChar.BattlePet.Rank = rank;
			gameChar.BattlePet.Total = total;
			req.Out.WriteAllProperties(gameChar.BattlePet);
			req.Out.Write(_Recovery(gameChar.BattlePet.Token));
			List<BattlePetHistory> history;
			if (!_BattlePetHistory.TryGetValue(gameChar.Info.CharIdx, out history))
				history = new List<BattlePetHistory>();
			List<BattlePetHistory> shown = new List<BattlePetHistory>();
			foreach (BattlePetHistory fight in history)
			{
				if (Accounts.FindChar(fight.EnemyIdx) != null)
					shown.Add(fight);
			}
			req.Out.Write(shown.Count);
			foreach (BattlePetHistory fight in shown)
			{
				_WriteUser(req.Out, Accounts.FindChar(fight.EnemyIdx));
				req.Out.Write(fight.Score);
				req.Out.Write(fight.Win);
			}
		}

		/// <summary>Type: the seed left, the opponent's look and score, its battle pet slots and those pets (in slot order), its guild.</summary>
		private static void _BattlePetEnter(Request req)
		{
			GameChar gameChar = req.Char;
			int type = req.In.ReadInt32();
			_DailyTokens(gameChar);
			GameChar enemy = _Opponent(req, c => c.BattlePet.Score);
			if (enemy == null || !_SpendEntry(req, type, 2, () => gameChar.BattlePet.Token, t => gameChar.BattlePet.Token = t))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			int rank, total;
			_RankOf(enemy, c => c.BattlePet.Score, out rank, out total);
						gameChar.BattlePetEnter.CharIdx = gameChar.Info.CharIdx;
			gameChar.BattlePetEnter.BattleType = type;
			gameChar.BattlePetEnter.EnemyIdx = enemy.Info.CharIdx;
			gameChar.BattlePetEnter.EnemyScore = enemy.BattlePet.Score;
			gameChar.BattlePetEnter.WinScore = BATTLE_WIN_SCORE;
			gameChar.BattlePetEnter.LoseScore = BATTLE_LOSE_SCORE;

			CharInfo info = enemy.Info;
			req.Out.Write(gameChar.Info.Seed);
			req.Out.Write(info.CharIdx);
			req.Out.Write(info.CharName);
			req.Out.Write(info.Lev);
			req.Out.Write(info.Job);
			int weapon = -1, wing = -1, avatar = -1;
			foreach (EquipItem item in Equipped(enemy))
			{
				switch (GameData.Category(item.Code))
				{
					case 1: weapon = GameData.No(item.Code); break;
					case 2: wing = GameData.No(item.Code); break;
					case 3: avatar = GameData.No(item.Code); break;
				}
			}
			req.Out.Write(weapon);
			req.Out.Write(wing);
			req.Out.Write(avatar);
			req.Out.Write(enemy.BattlePet.Score);
			req.Out.Write(enemy.BattlePet.Grade);
			req.Out.Write(rank);
			List<CharEquipPet> slots = new List<CharEquipPet>(enemy.EquipPetBattleMap.Values);
			slots.Sort((a, b) => a.SlotNo.CompareTo(b.SlotNo));
			List<PetItem> pets = new List<PetItem>();
			req.Out.Write(slots.Count);
			foreach (CharEquipPet slot in slots)
			{
				req.Out.WriteAllProperties(slot);
				PetItem pet;
				if (slot.PetIdx != 0 && enemy.PetMap.TryGetValue(slot.PetIdx, out pet))
					pets.Add(pet);
			}
			req.Out.Write(pets.Count);
			foreach (PetItem pet in pets)
				req.Out.WriteAllProperties(pet);
			_WriteGuild(req.Out, enemy);
		}

		/// <summary>Win and the opponent's id (the one entered against): the new score, its change and the reward.</summary>
		private static void _BattlePetEnd(Request req)
		{
			GameChar gameChar = req.Char;
			int win = req.In.ReadInt32();
			long enemyIdx = req.In.ReadInt64();
			BattlePetEnter enter = gameChar.BattlePetEnter;
			if (enter.EnemyIdx == 0 || enter.EnemyIdx != enemyIdx)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			enter.EnemyIdx = 0;
			BattlePet battle = gameChar.BattlePet;
			int before = battle.Score;
			if (win == 1)
			{
				battle.Score += enter.WinScore;
				battle.TWin++;
				battle.CWin++;
				battle.ConW++;
			}
			else
			{
				battle.Score = Math.Max(0, battle.Score - enter.LoseScore);
				battle.TLose++;
				battle.CLose++;
				battle.ConW = 0;
			}
			battle.RCount++;
			battle.Time = DateTime.Now;
			_History(_BattlePetHistory, gameChar.Info.CharIdx, new BattlePetHistory { CharIdx = gameChar.Info.CharIdx, EnemyIdx = enemyIdx, Win = win, Score = battle.Score, Time = DateTime.Now });
			req.Out.Write(battle.Score);
			req.Out.Write(battle.Score - before);
			_WriteBattleReward(req, win == 1);
		}

		private static void _BattlePetRank(Request req)
		{
			_WriteRank(req, c => c.BattlePet.Score);
		}

		// ---- guild battle ----

		/// <summary>The members of a guild (characters whose GuildIdx is it).</summary>
		private static List<GameChar> _GuildMembers(long guildIdx)
		{
			List<GameChar> members = new List<GameChar>();
			foreach (GameChar gameChar in Accounts.AllChars())
			{
				if (gameChar.Info.GuildIdx == guildIdx)
					members.Add(gameChar);
			}
			return members;
		}

		/// <summary>The other guild nearest in battle score; 0 when there is none.</summary>
		private static long _EnemyGuild(long guildIdx)
		{
			long enemy = 0;
			foreach (GameChar gameChar in Accounts.AllChars())
			{
				long other = gameChar.Info.GuildIdx;
				if (other <= 0 || other == guildIdx)
					continue;
				if (enemy == 0 || Math.Abs(_GuildScore(other) - _GuildScore(guildIdx)) < Math.Abs(_GuildScore(enemy) - _GuildScore(guildIdx)))
					enemy = other;
			}
			return enemy;
		}

		private static int _GuildScore(long guildIdx)
		{
			int score;
			return _GuildBattleScore.TryGetValue(guildIdx, out score) ? score : 0;
		}

		/// <summary>
		/// Needs a guild and an enemy guild: the enemy guild's id and name, then one record per
		/// enemy member, with the member of my guild who fought it (0 if none yet).
		/// </summary>
		private static void _GuildBattleInfo(Request req)
		{
			long guildIdx = req.Char.Info.GuildIdx;
			long enemyGuild = guildIdx > 0 ? _EnemyGuild(guildIdx) : 0;
			if (enemyGuild == 0)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			List<GameChar> enemies = _GuildMembers(enemyGuild);
			req.Out.Write(enemyGuild);
			req.Out.Write(enemies[0].GuildName);
			req.Out.Write(enemies.Count);
			foreach (GameChar enemy in enemies)
			{
				GuildBattleInfo record = _GuildBattles.Find(b => b.GuildIdx == guildIdx && b.EnemyCharIdx == enemy.Info.CharIdx);
				if (record == null)
				{
					record = new GuildBattleInfo();
					record.GuildIdx = guildIdx;
					record.EnemyGuildIdx = enemyGuild;
					record.EnemyCharIdx = enemy.Info.CharIdx;
					record.MemberName = string.Empty;
				}
				record.EnemyName = enemy.Info.CharName;
				record.EnemyLevel = enemy.Info.Lev;
				record.EnemyJob = enemy.Info.Job;
				record.EnemyScore = enemy.Info.Lev;
				req.Out.WriteAllProperties(record);
			}
		}

		/// <summary>An enemy guild member nobody of my guild has fought yet.</summary>
		private static void _GuildBattleEnter(Request req)
		{
			GameChar gameChar = req.Char;
			long enemyIdx = req.In.ReadInt64();
			GameChar enemy = Accounts.FindChar(enemyIdx);
			long guildIdx = gameChar.Info.GuildIdx;
			if (guildIdx <= 0 || enemy == null || enemy.Info.GuildIdx != _EnemyGuild(guildIdx)
				|| _GuildBattles.Exists(b => b.GuildIdx == guildIdx && b.EnemyCharIdx == enemyIdx))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
						gameChar.GuildBattleEnter.CharIdx = gameChar.Info.CharIdx;
			gameChar.GuildBattleEnter.EnemyIdx = enemyIdx;
			_WriteBattleChar(req.Out, enemy, _GuildScore(enemy.Info.GuildIdx), 0, 0);
		}

		/// <summary>Win and the enemy: a win adds the enemy's level to my guild's score; the guild's score and the reward.</summary>
		private static void _GuildBattleEnd(Request req)
		{
			GameChar gameChar = req.Char;
			int win = req.In.ReadInt32();
			long enemyIdx = req.In.ReadInt64();
			GuildBattleEnter enter = gameChar.GuildBattleEnter;
			GameChar enemy = Accounts.FindChar(enemyIdx);
			if (enter.EnemyIdx == 0 || enter.EnemyIdx != enemyIdx || enemy == null)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			enter.EnemyIdx = 0;
			long guildIdx = gameChar.Info.GuildIdx;
			GuildBattleInfo record = new GuildBattleInfo();
			record.GuildIdx = guildIdx;
			record.EnemyGuildIdx = enemy.Info.GuildIdx;
			record.EnemyCharIdx = enemyIdx;
			record.EnemyName = enemy.Info.CharName;
			record.EnemyLevel = enemy.Info.Lev;
			record.EnemyJob = enemy.Info.Job;
			record.MemberCharIdx = gameChar.Info.CharIdx;
			record.MemberName = gameChar.Info.CharName;
			record.MemberLevel = gameChar.Info.Lev;
			record.MemberJob = gameChar.Info.Job;
			record.WinLose = win;
			record.BattleTime = DateTime.Now;
			if (win == 1)
				_GuildBattleScore[guildIdx] = _GuildScore(guildIdx) + enemy.Info.Lev;
			record.MemberScore = _GuildScore(guildIdx);
			_GuildBattles.Add(record);
			req.Out.Write(_GuildScore(guildIdx));
			_WriteBattleReward(req, win == 1);
		}

		/// <summary>The guilds by battle score, each as a Guild record and its score.</summary>
		private static void _GuildBattleRank(Request req)
		{
			Dictionary<long, Guild> guilds = new Dictionary<long, Guild>();
			foreach (GameChar gameChar in Accounts.AllChars())
			{
				long idx = gameChar.Info.GuildIdx;
				if (idx <= 0)
					continue;
				Guild guild;
				if (!guilds.TryGetValue(idx, out guild))
				{
					guild = new Guild();
					guild.Idx = idx;
					guild.Name = gameChar.GuildName;
					guild.Flag = gameChar.GuildFlag;
					guild.MasterName = string.Empty;
					guild.Notice = string.Empty;
					guild.BattleScore = _GuildScore(idx);
					guilds.Add(idx, guild);
				}
				guild.NowUser++;
			}
			List<Guild> ranked = new List<Guild>(guilds.Values);
			ranked.Sort((a, b) => b.BattleScore.CompareTo(a.BattleScore));
			req.Out.Write(ranked.Count);
			foreach (Guild guild in ranked)
			{
				req.Out.WriteAllProperties(guild);
				req.Out.Write(guild.BattleScore);
			}
		}
	}
}
