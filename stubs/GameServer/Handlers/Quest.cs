// Stand-in for the game's servers: the game server's handlers of the sub (daily) quests
// (SubQuestInfo 160, SubQuestMod 161, UpdateSubQuest 162). The character's SubQuestInfo holds the
// current quest (Quest), its count (Count) and state (State), the four last finished quests
// (Quest1 newest .. Quest4) and how many were finished today (Complete).
using System;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>Sub quests a character may finish a day (no data table gives it).</summary>
		public const int SUBQUEST_DAILY_MAX = 5;
		/// <summary>Gold that changing the current sub quest for another costs (no data table gives it).</summary>
		public const int SUBQUEST_CHANGE_GOLD = 100;

		// SubQuestModProtocol's types.
		private const int SUBQUEST_NEW = 1;
		private const int SUBQUEST_CHANGE = 2;
		private const int SUBQUEST_COMPLETE = 3;

		// The sub quest table (7/1) and its columns (DataOffset.SUBQUEST_*).
		private const int TYPE_QUEST_SUB = 1;
		private const int SUBQUEST_LEVEL = 0;
		private const int SUBQUEST_RESULT_COUNT = 4;
		private const int SUBQUEST_REWARDEXP = 6;
		private const int SUBQUEST_REWARDGOLD = 7;

		private static readonly bool _QuestRegistered = _RegisterQuest();

		private static bool _RegisterQuest()
		{
			Register(ProtocolGameServer.SUB_QUEST_INFO, _SubQuestInfo);
			Register(ProtocolGameServer.SUB_QUEST_MOD, _SubQuestMod);
			Register(ProtocolGameServer.SUB_QUEST_UPDATE, _UpdateSubQuest);
			return true;
		}

		/// <summary>Nothing asked. Reply: the daily limit, finished today, the current quest, the four last finished.</summary>
		private static void _SubQuestInfo(Request req)
		{
			SubQuestInfo sub = req.Char.SubQuest;
			_NewDay(sub);
			req.Out.Write(SUBQUEST_DAILY_MAX);
			req.Out.Write(sub.Complete);
			req.Out.Write(sub.Quest);
			req.Out.Write(sub.Quest1);
			req.Out.Write(sub.Quest2);
			req.Out.Write(sub.Quest3);
			req.Out.Write(sub.Quest4);
		}

		/// <summary>
		/// Type: new (a quest when there is none and today's limit is not reached; reply: code, seed),
		/// change (another quest for gold; reply: code, gold), complete (the current quest's count
		/// reached: its exp and gold are given; reply: the finished code, level, exp, gold).
		/// </summary>
		private static void _SubQuestMod(Request req)
		{
			SubQuestInfo sub = req.Char.SubQuest;
			CharInfo info = req.Char.Info;
			int type = req.In.ReadInt32();
			_NewDay(sub);
			switch (type)
			{
				case SUBQUEST_NEW:
				{
					int code = sub.Quest == 0 && sub.Complete < SUBQUEST_DAILY_MAX ? _NextSubQuest(info, 0) : 0;
					if (code == 0)
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					_StartSubQuest(sub, code);
					req.Out.Write(code);
					req.Out.Write(info.Seed);
					break;
				}
				case SUBQUEST_CHANGE:
				{
					int code = sub.Quest != 0 && info.Money >= SUBQUEST_CHANGE_GOLD ? _NextSubQuest(info, sub.Quest) : 0;
					if (code == 0)
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					info.Money -= SUBQUEST_CHANGE_GOLD;
					_StartSubQuest(sub, code);
					req.Out.Write(code);
					req.Out.Write(info.Money);
					break;
				}
				case SUBQUEST_COMPLETE:
				{
					int code = sub.Quest;
					if (code == 0 || sub.Count < GameData.Get(code, SUBQUEST_RESULT_COUNT))
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					info.Money += GameData.Get(code, SUBQUEST_REWARDGOLD);
					AddExp(info, GameData.Get(code, SUBQUEST_REWARDEXP));
					sub.Quest4 = sub.Quest3;
					sub.Quest3 = sub.Quest2;
					sub.Quest2 = sub.Quest1;
					sub.Quest1 = code;
					sub.Quest = 0;
					sub.Count = 0;
					sub.State = 0;
					sub.Complete++;
					req.Out.Write(code);
					req.Out.Write(info.Lev);
					req.Out.Write(info.Exp);
					req.Out.Write(info.Money);
					break;
				}
				default:
					req.Fail(GameProtocolResult.FAIL);
					break;
			}
		}

		/// <summary>Code, state and count of the current sub quest: kept when the code is the current one. Nothing back.</summary>
		private static void _UpdateSubQuest(Request req)
		{
			SubQuestInfo sub = req.Char.SubQuest;
			int code = req.In.ReadInt32();
			int state = req.In.ReadInt32();
			int count = req.In.ReadInt32();
			if (code != sub.Quest)
				return;
			sub.State = state;
			sub.Count = Math.Min(count, GameData.Get(code, SUBQUEST_RESULT_COUNT));
		}

		/// <summary>The first sub quest row after the one of code "after" (0: from the start, wrapping) that the character's level allows and that is not "after"; 0 if none.</summary>
		private static int _NextSubQuest(CharInfo info, int after)
		{
			int count = GameData.Count(CATE_QUEST, TYPE_QUEST_SUB);
			int start = after == 0 ? 0 : GameData.No(after) + 1;
			for (int i = 0; i < count; i++)
			{
				int code = GameData.Code(CATE_QUEST, TYPE_QUEST_SUB, (start + i) % count);
				if (code != after && GameData.Get(code, SUBQUEST_LEVEL) <= info.Lev)
					return code;
			}
			return 0;
		}

		private static void _StartSubQuest(SubQuestInfo sub, int code)
		{
			sub.Quest = code;
			sub.Count = 0;
			sub.State = 0;
		}

		/// <summary>The daily count starts again on a new day.</summary>
		private static void _NewDay(SubQuestInfo sub)
		{
			if (sub.Init.Date != DateTime.Today)
			{
				sub.Init = DateTime.Today;
				sub.Complete = 0;
			}
		}
	}
}
