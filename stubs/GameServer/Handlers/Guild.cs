// Stand-in for the game's servers: the game server's guild handlers (CreateGuild 151, JoinGuild 152,
// GuildInfo 153, GuildJoinList 154, SearchGuild 155, GuildMemberList 156, GuildFlagMod 157,
// GuildMod 158, GuildRankList 159) and its house, skill and store handlers (ModTheme 191,
// ModFurniture 192, GuildStoreBuy 193, GuildSkillInvest 194). The guilds are kept here by id; a member's character holds
// its guild's id, name and flag (GameChar.GuildIdx, Info.GuildIdx, GuildName, GuildFlag).
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public class GuildState
	{
		public Guild Info;
		/// <summary>Members by character id, the master included.</summary>
		public Dictionary<long, GuildMember> Members = new Dictionary<long, GuildMember>();
		/// <summary>Characters waiting for the master's approval.</summary>
		public List<long> Waiting = new List<long>();
		public Dictionary<int, GuildSkill> Skills = new Dictionary<int, GuildSkill>();
		/// <summary>The themes bought, by code: 1 for the one in use, else 0.</summary>
		public Dictionary<int, int> Themes = new Dictionary<int, int>();
		/// <summary>The furniture bought, by code: 1 where placed, else 0.</summary>
		public Dictionary<int, int> Furnitures = new Dictionary<int, int>();
	}

	public partial class GameServer
	{
		/// <summary>Members of a new guild (no data table gives it).</summary>
		public const int GUILD_MAX_USER = 20;
		// GuildInfoProtocol's types: 0 only asks whether the character is in a guild.
		public const int GUILD_INFO_CREATE_CHECK = 0;
		// GuildMemberListProtocol's lists.
		public const int GUILD_LIST_MEMBER = 1;
		public const int GUILD_LIST_WAITING = 2;
		// GuildModProtocol's mods.
		public const int GUILD_MOD_NOTICE = 1;
		public const int GUILD_MOD_JOINTYPE = 2;
		public const int GUILD_MOD_ACCEPT = 4;
		public const int GUILD_MOD_DELETE = 5;
		public const int GUILD_MOD_BAN = 6;
		public const int GUILD_MOD_MASTER = 7;
		public const int GUILD_MOD_LEAVE = 8;
		/// <summary>Guild.JoinType: anyone joins at once; otherwise the master accepts.</summary>
		public const int GUILD_JOIN_FREE = 0;
		// CostHelper's action types (COST_DEFINE table, column 0 type, column 1 cost).
		private const int COST_CREATE_GUILD = 6;
		private const int COST_CHANGE_FLAG = 10;
		private const int DataCate_COST_DEFINE = 29;
		// House tables (DataCate.HOUSE 25): themes (type 0: 0 medal cost, 1 guild level) and
		// furniture (type 1: 0 theme, 1 type, 2 guild exp, 3 medal cost).
		private const int DataCate_HOUSE = 25;
		// Guild skills (DataCate.SKILL 12, type 2): 0 guild level, 1 type, 2 kind, 3 value, 4 medal cost.
		private const int DataCate_SKILL = 12;
		private const int SKILL_TYPE_GUILD = 2;
		// Guild store rows (DataCate.SHOP, type 1): 0 item code, 1 bundle, 2 emerald cost.
		private const int DataCate_SHOP = 11;
		private const int SHOP_TYPE_GUILD = 1;

		/// <summary>The guilds by id.</summary>
		public static readonly Dictionary<long, GuildState> Guilds = new Dictionary<long, GuildState>();
		private static long _NextGuildIdx = 1;

		private static readonly bool _GuildRegistered = _RegisterGuild();

		private static bool _RegisterGuild()
		{
			Register(ProtocolGameServer.GUILD_CREATE, _CreateGuild);
			Register(ProtocolGameServer.GUILD_JOIN, _JoinGuild);
			Register(ProtocolGameServer.GUILD_INFO, _GuildInfo);
			Register(ProtocolGameServer.GUILD_RECOMMEND_LIST, _GuildJoinList);
			Register(ProtocolGameServer.GUILD_SEARCH, _SearchGuild);
			Register(ProtocolGameServer.GUILD_USER_LIST, _GuildMemberList);
			Register(ProtocolGameServer.GUILD_FLAG_MOD, _GuildFlagMod);
			Register(ProtocolGameServer.GUILD_MOD, _GuildMod);
			Register(ProtocolGameServer.GUILD_RANK_LIST, _GuildRankList);
			Register(ProtocolGameServer.GUILD_THEME_MOD, _ModTheme);
			Register(ProtocolGameServer.GUILD_FURNITURE_MOD, _ModFurniture);
			Register(ProtocolGameServer.GUILD_STORE_BUY, _GuildStoreBuy);
			Register(ProtocolGameServer.GUILD_SKILL_INVEST, _GuildSkillInvest);
			return true;
		}

		/// <summary>The cost of a CostHelper action type from the COST_DEFINE table; 0 if it has none.</summary>
		private static int _Cost(int actionType)
		{
			for (int i = 0; i < GameData.Count(DataCate_COST_DEFINE, 0); i++)
			{
				if (GameData.Get(DataCate_COST_DEFINE, 0, i, 0) == actionType)
					return GameData.Get(DataCate_COST_DEFINE, 0, i, 1);
			}
			return 0;
		}

		private static GuildState _GuildOf(GameChar gameChar)
		{
			GuildState guild;
			return gameChar.GuildIdx > 0 && Guilds.TryGetValue(gameChar.GuildIdx, out guild) ? guild : null;
		}

		private static GuildState _FindGuildByName(string name)
		{
			foreach (GuildState guild in Guilds.Values)
			{
				if (string.Equals(guild.Info.Name, name, StringComparison.OrdinalIgnoreCase))
					return guild;
			}
			return null;
		}

		/// <summary>The character joins the guild as a member.</summary>
		private static void _AddMember(GuildState guild, GameChar gameChar)
		{
			long charIdx = gameChar.Info.CharIdx;
			guild.Members[charIdx] = new GuildMember { Guild = guild.Info.Idx, CharIdx = charIdx, RegTime = DateTime.Now };
			guild.Info.NowUser = guild.Members.Count;
			gameChar.GuildIdx = guild.Info.Idx;
			gameChar.Info.GuildIdx = guild.Info.Idx;
			gameChar.GuildName = guild.Info.Name;
			gameChar.GuildFlag = guild.Info.Flag;
		}

		/// <summary>The character leaves its guild; the guild goes when its last member leaves.</summary>
		private static void _RemoveMember(GuildState guild, GameChar gameChar)
		{
			guild.Members.Remove(gameChar.Info.CharIdx);
			guild.Info.NowUser = guild.Members.Count;
			if (guild.Members.Count == 0)
				Guilds.Remove(guild.Info.Idx);
			gameChar.GuildIdx = 0;
			gameChar.Info.GuildIdx = 0;
			gameChar.GuildName = string.Empty;
			gameChar.GuildFlag = 0;
		}

		/// <summary>A level 1 guild that anyone may join, its master the character.</summary>
		public static GuildState CreateGuild(GameChar master, string name)
		{
			GuildState guild = new GuildState();
			guild.Info = new Guild { Idx = _NextGuildIdx++, Master = master.Info.CharIdx, Name = name, MasterName = master.Info.CharName,
				Notice = string.Empty, Lev = 1, RegTime = DateTime.Now, JoinType = GUILD_JOIN_FREE, MaxUser = GUILD_MAX_USER };
			Guilds.Add(guild.Info.Idx, guild);
			_AddMember(guild, master);
			return guild;
		}

		/// <summary>Name: the new guild (its master the character) and the character's gold after the cost.</summary>
		private static void _CreateGuild(Request req)
		{
			string name = req.In.ReadString().Trim().Replace(" ", string.Empty);
			GameChar me = req.Char;
			int cost = _Cost(COST_CREATE_GUILD);
			if (_GuildOf(me) != null || name.Length < Accounts.NAME_MIN || name.Length > Accounts.NAME_MAX
				|| ServerText.HasBanWord(name) || _FindGuildByName(name) != null || me.Info.Money < cost)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			me.Info.Money -= cost;
			GuildState guild = CreateGuild(me, name);
			req.Out.WriteAllProperties(guild.Info);
			req.Out.Write(me.Info.Money);
		}

		/// <summary>Guild id: 1 if the character joined, 0 if it waits for the master; fails when in a guild or the guild is full.</summary>
		private static void _JoinGuild(Request req)
		{
			long guildIdx = req.In.ReadInt64();
			GameChar me = req.Char;
			GuildState guild;
			if (_GuildOf(me) != null || !Guilds.TryGetValue(guildIdx, out guild) || guild.Members.Count >= guild.Info.MaxUser)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (guild.Info.JoinType == GUILD_JOIN_FREE)
			{
				_AddMember(guild, me);
				req.Out.Write(1);
				return;
			}
			if (!guild.Waiting.Contains(me.Info.CharIdx))
				guild.Waiting.Add(me.Info.CharIdx);
			guild.Info.WaitUser = guild.Waiting.Count;
			req.Out.Write(0);
		}

		/// <summary>
		/// Type: fails (not found) when the character is in no guild. Type 0 answers nothing more; the others the
		/// guild, its rank and score, battle rank and score, 1 on the day's first visit (attendance),
		/// then the history, themes, furniture (none kept) and the guild's skills.
		/// </summary>
		private static void _GuildInfo(Request req)
		{
			int type = req.In.ReadInt32();
			GameChar me = req.Char;
			GuildState guild = _GuildOf(me);
			if (guild == null)
			{
				req.Fail(RESULT_NOT_FOUND);
				return;
			}
			if (type == GUILD_INFO_CREATE_CHECK)
				return;
			GuildMember member = guild.Members[me.Info.CharIdx];
			int attend = member.Attend.Date == DateTime.Today ? 0 : 1;
			member.Attend = DateTime.Now;
			req.Out.WriteAllProperties(guild.Info);
			req.Out.Write(_Ranked().IndexOf(guild) + 1);
			req.Out.Write(guild.Info.LevScore);
			req.Out.Write(0);
			req.Out.Write(guild.Info.BattleScore);
			req.Out.Write(attend);
			req.Out.Write(0);
			_WriteStates(req.Out, guild.Themes);
			_WriteStates(req.Out, guild.Furnitures);
			_WriteSkills(req.Out, guild);
		}

		/// <summary>The count, then each code and its state.</summary>
		private static void _WriteStates(NetOutgoingMessage om, Dictionary<int, int> states)
		{
			om.Write(states.Count);
			foreach (KeyValuePair<int, int> pair in states)
			{
				om.Write(pair.Key);
				om.Write(pair.Value);
			}
		}

		/// <summary>The count, then each skill's code and level.</summary>
		private static void _WriteSkills(NetOutgoingMessage om, GuildState guild)
		{
			om.Write(guild.Skills.Count);
			foreach (GuildSkill skill in guild.Skills.Values)
			{
				om.Write(skill.SkillCode);
				om.Write(skill.SkillLevel);
			}
		}

		/// <summary>The guilds the character could join (not full, not its own).</summary>
		private static void _GuildJoinList(Request req)
		{
			List<GuildState> guilds = new List<GuildState>();
			foreach (GuildState guild in Guilds.Values)
			{
				if (guild.Members.Count < guild.Info.MaxUser && !guild.Members.ContainsKey(req.Char.Info.CharIdx))
					guilds.Add(guild);
			}
			req.Out.Write(guilds.Count);
			foreach (GuildState guild in guilds)
				req.Out.WriteAllProperties(guild.Info);
		}

		/// <summary>Name: the guild of that name; fails if there is none.</summary>
		private static void _SearchGuild(Request req)
		{
			GuildState guild = _FindGuildByName(req.In.ReadString().Trim());
			if (guild == null)
			{
				req.Fail(RESULT_NOT_FOUND);
				return;
			}
			req.Out.WriteAllProperties(guild.Info);
		}

		/// <summary>List (1 members, 2 waiting): the count, then each user; members add 1 if they came today.</summary>
		private static void _GuildMemberList(Request req)
		{
			int list = req.In.ReadInt32();
			GuildState guild = _GuildOf(req.Char);
			if (guild == null)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			List<long> charIdxs = list == GUILD_LIST_MEMBER ? new List<long>(guild.Members.Keys) : guild.Waiting;
			List<GameChar> users = new List<GameChar>();
			foreach (long charIdx in charIdxs)
			{
				GameChar user = Accounts.FindChar(charIdx);
				if (user != null)
					users.Add(user);
			}
			req.Out.Write(users.Count);
			foreach (GameChar user in users)
			{
				_WriteUser(req.Out, user);
				if (list == GUILD_LIST_MEMBER)
					req.Out.Write(guild.Members[user.Info.CharIdx].Attend.Date == DateTime.Today ? 1 : 0);
			}
		}

		/// <summary>Flag: the guild's medals after the cost, and its flag.</summary>
		private static void _GuildFlagMod(Request req)
		{
			int flag = req.In.ReadInt32();
			GameChar me = req.Char;
			GuildState guild = _GuildOf(me);
			int cost = _Cost(COST_CHANGE_FLAG);
			if (guild == null || guild.Info.Master != me.Info.CharIdx || guild.Info.Medal < cost)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			guild.Info.Medal -= cost;
			guild.Info.Flag = flag;
			foreach (long charIdx in guild.Members.Keys)
			{
				GameChar member = Accounts.FindChar(charIdx);
				if (member != null)
					member.GuildFlag = flag;
			}
			req.Out.Write(guild.Info.Medal);
			req.Out.Write(flag);
		}

		/// <summary>Mod and its value (notice, join type or a character): nothing back. All but leaving are the master's.</summary>
		private static void _GuildMod(Request req)
		{
			int mod = req.In.ReadInt32();
			GameChar me = req.Char;
			GuildState guild = _GuildOf(me);
			string notice = null;
			int value = 0;
			long target = 0;
			switch (mod)
			{
				case GUILD_MOD_NOTICE: notice = req.In.ReadString(); break;
				case GUILD_MOD_JOINTYPE: value = req.In.ReadInt32(); break;
				case GUILD_MOD_ACCEPT:
				case GUILD_MOD_DELETE:
				case GUILD_MOD_BAN:
				case GUILD_MOD_MASTER: target = req.In.ReadInt64(); break;
			}
			if (guild == null || (mod != GUILD_MOD_LEAVE && guild.Info.Master != me.Info.CharIdx))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			GameChar other = Accounts.FindChar(target);
			switch (mod)
			{
				case GUILD_MOD_NOTICE:
					guild.Info.Notice = notice;
					break;
				case GUILD_MOD_JOINTYPE:
					guild.Info.JoinType = value;
					break;
				case GUILD_MOD_ACCEPT:
					if (other == null || !guild.Waiting.Remove(target) || _GuildOf(other) != null || guild.Members.Count >= guild.Info.MaxUser)
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					_AddMember(guild, other);
					break;
				case GUILD_MOD_DELETE:
					if (!guild.Waiting.Remove(target))
						req.Fail(GameProtocolResult.FAIL);
					break;
				case GUILD_MOD_BAN:
					if (other == null || target == me.Info.CharIdx || !guild.Members.ContainsKey(target))
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					_RemoveMember(guild, other);
					break;
				case GUILD_MOD_MASTER:
					if (other == null || target == me.Info.CharIdx || !guild.Members.ContainsKey(target))
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					guild.Info.Master = target;
					guild.Info.MasterName = other.Info.CharName;
					break;
				case GUILD_MOD_LEAVE:
					// The master leaves only as the last member.
					if (guild.Info.Master == me.Info.CharIdx && guild.Members.Count > 1)
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					_RemoveMember(guild, me);
					break;
				default:
					req.Fail(GameProtocolResult.FAIL);
					break;
			}
			guild.Info.WaitUser = guild.Waiting.Count;
		}

		/// <summary>The guilds by level score, then level and experience, highest first.</summary>
		private static List<GuildState> _Ranked()
		{
			List<GuildState> guilds = new List<GuildState>(Guilds.Values);
			guilds.Sort((a, b) => a.Info.LevScore != b.Info.LevScore ? b.Info.LevScore.CompareTo(a.Info.LevScore)
				: a.Info.Lev != b.Info.Lev ? b.Info.Lev.CompareTo(a.Info.Lev) : b.Info.Exp.CompareTo(a.Info.Exp));
			return guilds;
		}

		/// <summary>Every guild in rank order with its score.</summary>
		private static void _GuildRankList(Request req)
		{
			List<GuildState> guilds = _Ranked();
			req.Out.Write(guilds.Count);
			foreach (GuildState guild in guilds)
			{
				req.Out.WriteAllProperties(guild.Info);
				req.Out.Write(guild.Info.LevScore);
			}
		}
	
		/// <summary>
		/// Type (the theme's state: 0 not bought, else bought), theme: the master buys the theme (its
		/// medal cost, from its guild level) or takes a bought one; either way it becomes the one in
		/// use. The guild's medals and themes.
		/// </summary>
		private static void _ModTheme(Request req)
		{
			int type = req.In.ReadInt32();
			int theme = req.In.ReadInt32();
			GameChar me = req.Char;
			GuildState guild = _GuildOf(me);
			if (guild == null || guild.Info.Master != me.Info.CharIdx || GameData.Category(theme) != DataCate_HOUSE
				|| GameData.No(theme) >= GameData.Count(DataCate_HOUSE, 0))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (!guild.Themes.ContainsKey(theme))
			{
				int cost = GameData.Get(theme, 0);
				if (guild.Info.Lev < GameData.Get(theme, 1) || guild.Info.Medal < cost)
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
				guild.Info.Medal -= cost;
			}
			foreach (int code in new List<int>(guild.Themes.Keys))
				guild.Themes[code] = 0;
			guild.Themes[theme] = 1;
			req.Out.Write(guild.Info.Medal);
			_WriteStates(req.Out, guild.Themes);
		}

		/// <summary>
		/// Type (0 to buy, else to place a bought one), furniture: the master places it (buying it for
		/// its medal cost, which gives the guild its exp) in the place of the same type; its theme must
		/// be bought. The guild's level, exp, medals and furniture.
		/// </summary>
		private static void _ModFurniture(Request req)
		{
			int type = req.In.ReadInt32();
			int furniture = req.In.ReadInt32();
			GameChar me = req.Char;
			GuildState guild = _GuildOf(me);
			if (guild == null || guild.Info.Master != me.Info.CharIdx || GameData.Category(furniture) != DataCate_HOUSE
				|| GameData.No(furniture) >= GameData.Count(DataCate_HOUSE, 1) || !guild.Themes.ContainsKey(GameData.Get(furniture, 0)))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (!guild.Furnitures.ContainsKey(furniture))
			{
				int cost = GameData.Get(furniture, 3);
				if (guild.Info.Medal < cost)
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
				guild.Info.Medal -= cost;
				guild.Info.Exp += GameData.Get(furniture, 2);
			}
			int place = GameData.Get(furniture, 1);
			foreach (int code in new List<int>(guild.Furnitures.Keys))
			{
				if (GameData.Get(code, 1) == place)
					guild.Furnitures[code] = 0;
			}
			guild.Furnitures[furniture] = 1;
			req.Out.Write(guild.Info.Lev);
			req.Out.Write(guild.Info.Exp);
			req.Out.Write(guild.Info.Medal);
			_WriteStates(req.Out, guild.Furnitures);
		}

		/// <summary>Store code: the member pays its emeralds and the item comes by mail. The emeralds and the guild's medals.</summary>
		private static void _GuildStoreBuy(Request req)
		{
			int code = req.In.ReadInt32();
			GameChar me = req.Char;
			GuildState guild = _GuildOf(me);
			if (guild == null || GameData.Category(code) != DataCate_SHOP || GameData.Type(code) != SHOP_TYPE_GUILD
				|| GameData.No(code) >= GameData.Count(DataCate_SHOP, SHOP_TYPE_GUILD) || me.Info.Emerald < GameData.Get(code, 2))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			me.Info.Emerald -= GameData.Get(code, 2);
			Accounts.Post(me, GameData.Get(code, 0), GameData.Get(code, 1));
			req.Out.Write(me.Info.Emerald);
			req.Out.Write(guild.Info.Medal);
		}

		/// <summary>
		/// Skill code: the master raises the guild skill one level, for its medal cost, once the guild
		/// has the skill's level plus the levels learned. The guild's medals and skills.
		/// </summary>
		private static void _GuildSkillInvest(Request req)
		{
			int skill = req.In.ReadInt32();
			GameChar me = req.Char;
			GuildState guild = _GuildOf(me);
			if (guild == null || guild.Info.Master != me.Info.CharIdx || GameData.Category(skill) != DataCate_SKILL
				|| GameData.Type(skill) != SKILL_TYPE_GUILD || GameData.No(skill) >= GameData.Count(DataCate_SKILL, SKILL_TYPE_GUILD))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			GuildSkill learned;
			guild.Skills.TryGetValue(skill, out learned);
			int level = learned == null ? 0 : learned.SkillLevel;
			int cost = GameData.Get(skill, 4);
			if (guild.Info.Lev < GameData.Get(skill, 0) + level || guild.Info.Medal < cost)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (learned == null)
			{
				learned = new GuildSkill { GuildIdx = guild.Info.Idx, SkillCode = skill, RegTime = DateTime.Now };
				guild.Skills.Add(skill, learned);
			}
			learned.SkillLevel++;
			guild.Info.Medal -= cost;
			req.Out.Write(guild.Info.Medal);
			_WriteSkills(req.Out, guild);
		}
	}
}
