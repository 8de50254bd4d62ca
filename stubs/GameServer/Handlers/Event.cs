// Stand-in for the game's servers: the game server's event handlers (GameEventInfo 149,
// ReceiveGameEvent 150 for the daily attendance, EventUserRankList 183).
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		// Event rewards table (DataCate 19, type 0): each row is TYPE, CONDITION, ITEM, COUNT; the rows
		// of one type and condition together are one reward (GameEventManager._LoadData).
		private const int CATE_EVENT = 19;
		private const int EVENT_TYPE = 0;
		private const int EVENT_CONDITION = 1;
		private const int EVENT_ITEM = 2;
		private const int EVENT_COUNT = 3;
		// GameEventManager.TYPE_DAILY: the attendance; its condition is the day of the round.
		private const int EVENT_TYPE_DAILY = 1;
		// How many players the event ranking lists.
		private const int EVENT_RANK_COUNT = 50;

		private static readonly bool _EventRegistered = _RegisterEvent();

		private static bool _RegisterEvent()
		{
			Register(ProtocolGameServer.REWARD_INFO, _GameEventInfo);
			Register(ProtocolGameServer.REWARD_RECEIVE, _ReceiveGameEvent);
			Register(ProtocolGameServer.EVENT_RANK_LIST, _EventUserRankList);
			return true;
		}

		/// <summary>
		/// Nothing asked: the character's Reward record, with Today the day of its attendance round
		/// (1 on the first day; a new round starts after the last day of the daily rewards).
		/// </summary>
		private static void _GameEventInfo(Request req)
		{
			Reward reward = req.Char.Reward;
			DateTime today = DateTime.Now.Date;
			int days = 0;
			for (int no = 0, count = GameData.Count(CATE_EVENT, 0); no < count; no++)
				if (GameData.Get(CATE_EVENT, 0, no, EVENT_TYPE) == EVENT_TYPE_DAILY)
					days = Math.Max(days, GameData.Get(CATE_EVENT, 0, no, EVENT_CONDITION));
			if (reward.RewardInit == default(DateTime) || (today - reward.RewardInit.Date).Days + 1 > days)
			{
				reward.RewardInit = today;
				reward.LastReward = 0;
			}
			reward.Today = (today - reward.RewardInit.Date).Days + 1;
			req.Out.WriteAllProperties(reward);
		}

		/// <summary>
		/// Type, Code (the reward's first row), Index (daily: 0 today, 1 yesterday for a character
		/// with the VIP present): the reward's items go to the mailbox. A day not reached or taken
		/// already, or another type, fails. Nothing back.
		/// </summary>
		private static void _ReceiveGameEvent(Request req)
		{
			GameChar gameChar = req.Char;
			Reward reward = gameChar.Reward;
			int type = req.In.ReadInt32();
			int code = req.In.ReadInt32();
			int index = req.In.ReadInt32();
			int day = index == 1 && gameChar.PaymentInfo.Present == 1 ? reward.Today - 1 : reward.Today;
			if (type != EVENT_TYPE_DAILY || (index != 0 && day == reward.Today) || day <= 0
				|| GameData.Category(code) != CATE_EVENT
				|| GameData.Get(code, EVENT_TYPE) != type || GameData.Get(code, EVENT_CONDITION) != day
				|| ((reward.LastReward >> (day % 32)) & 1) == 1)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			reward.LastReward |= 1 << (day % 32);
			for (int no = code % 1000, count = GameData.Count(CATE_EVENT, 0); no < count; no++)
			{
				if (GameData.Get(CATE_EVENT, 0, no, EVENT_TYPE) != type || GameData.Get(CATE_EVENT, 0, no, EVENT_CONDITION) != day)
					break;
				PostInfo post = new PostInfo();
				post.Idx = Accounts.NextItemIdx();
				post.CharIdx = gameChar.Info.CharIdx;
				post.Code = GameData.Get(CATE_EVENT, 0, no, EVENT_ITEM);
				post.Cnt = GameData.Get(CATE_EVENT, 0, no, EVENT_COUNT);
				post.RegTime = DateTime.Now;
				post.AddOption = string.Empty;
				gameChar.MailMap.Add(post.Idx, post);
				gameChar.Info.Post = 1;
			}
		}

		/// <summary>
		/// Nothing asked: the count, then the top players by level and exp, each as id, name,
		/// seconds since login, level, class, attack, defence, guild flag, the two battle grades and
		/// the attack again as the ranked value.
		/// </summary>
		private static void _EventUserRankList(Request req)
		{
			List<GameChar> chars = new List<GameChar>(Accounts.AllChars());
			chars.Sort((a, b) => a.Info.Lev != b.Info.Lev ? b.Info.Lev.CompareTo(a.Info.Lev) : b.Info.Exp.CompareTo(a.Info.Exp));
			int count = Math.Min(EVENT_RANK_COUNT, chars.Count);
			req.Out.Write(count);
			for (int i = 0; i < count; i++)
			{
				CharInfo info = chars[i].Info;
				req.Out.Write(info.CharIdx);
				req.Out.Write(info.CharName);
				req.Out.Write((int)Math.Max(0, (DateTime.Now - info.LoginTime).TotalSeconds));
				req.Out.Write(info.Lev);
				req.Out.Write(info.Job);
				req.Out.Write(info.Attack);
				req.Out.Write(info.Def);
				req.Out.Write(chars[i].GuildFlag);
				req.Out.Write(chars[i].Battle.Grade);
				req.Out.Write(chars[i].BattlePet.Grade);
				req.Out.Write((long)info.Attack);
			}
		}
	}
}
