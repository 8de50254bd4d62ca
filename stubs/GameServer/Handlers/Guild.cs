// Stand-in for the game's servers: the game server's guild handlers (CreateGuild 151, JoinGuild 152,
// GuildInfo 153, GuildJoinList 154, SearchGuild 155, GuildMemberList 156, GuildFlagMod 157,
// GuildMod 158, GuildRankList 159). The guilds are kept here by id; a member's character holds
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
			req.Out.Write(0);
			req.Out.Write(0);
			req.Out.Write(guild.Skills.Count);
			foreach (GuildSkill skill in guild.Skills.Values)
			{
				req.Out.Write(skill.SkillCode);
				req.Out.Write(skill.SkillLevel);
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

		/// <summary>Flag: the master's medals after the cost, and the guild's flag.</summary>
		private static void _GuildFlagMod(Request req)
		{
			int flag = req.In.ReadInt32();
			GameChar me = req.Char;
			GuildState guild = _GuildOf(me);
			int cost = _Cost(COST_CHANGE_FLAG);
			if (guild == null || guild.Info.Master != me.Info.CharIdx || me.GuildMedal < cost)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			me.GuildMedal -= cost;
			guild.Info.Flag = flag;
			foreach (long charIdx in guild.Members.Keys)
			{
				GameChar member = Accounts.FindChar(charIdx);
				if (member != null)
					member.GuildFlag = flag;
			}
			req.Out.Write(me.GuildMedal);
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
	}
}
