// Stand-in for the game's servers: the game server's mission handlers (UpdateMission 166,
// RewardMission 167) and the missions a new character is given.
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		// Mission tables (DataCate.MISSION; types 0 event, 1 daily, 2 weekly, 3 monthly, 4 honor)
		// and their columns (DataOffset.MISSION_*).
		private const int CATE_MISSION = 18;
		private const int MISSION_TYPES = 5;
		private const int MISSION_HONOR = 4;
		private const int MISSION_COMPLETE_COUNT = 2;
		private const int MISSION_REWARD_CODE = 4;
		private const int MISSION_REWARD_COUNT = 5;
		private const int MISSION_A_NEXT_CODE = 7;
		// An event mission's second reward (MISSION_E_REWARD_*).
		private const int MISSION_EVENT = 0;
		private const int MISSION_E_REWARD_CODE = 6;
		private const int MISSION_E_REWARD_COUNT = 7;

		private static readonly bool _MissionRegistered = _RegisterMission();

		private static bool _RegisterMission()
		{
			Register(ProtocolGameServer.MISSION_UPDATE, _UpdateMission);
			Register(ProtocolGameServer.MISSION_REWARD, _RewardMission);
			return true;
		}

		/// <summary>Every mission of the mission tables, at count 0, for a new character.</summary>
		public static void AddMissions(GameChar gameChar)
		{
			for (int type = 0; type < MISSION_TYPES; type++)
			{
				for (int no = 0, count = GameData.Count(CATE_MISSION, type); no < count; no++)
				{
					// An honor mission is a chain: only its first step is given, the next comes with the reward.
					if (type == MISSION_HONOR && _IsNextStep(GameData.Code(CATE_MISSION, type, no)))
						continue;
					Mission mission = new Mission();
					mission.CharIdx = gameChar.Info.CharIdx;
					mission.Code = GameData.Code(CATE_MISSION, type, no);
					gameChar.MissionMap[mission.Code] = mission;
				}
			}
		}

		private static bool _IsNextStep(int code)
		{
			for (int no = 0, count = GameData.Count(CATE_MISSION, MISSION_HONOR); no < count; no++)
				if (GameData.Get(GameData.Code(CATE_MISSION, MISSION_HONOR, no), MISSION_A_NEXT_CODE) == code)
					return true;
			return false;
		}

		/// <summary>The count, then each mission's code and count: the counts are kept. Nothing back.</summary>
		private static void _UpdateMission(Request req)
		{
			Dictionary<int, Mission> missions = req.Char.MissionMap;
			int count = req.In.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int code = req.In.ReadInt32();
				int cnt = req.In.ReadInt32();
				Mission mission;
				if (missions.TryGetValue(code, out mission) && mission.Reward == 0)
					mission.Cnt = cnt;
			}
		}

		/// <summary>
		/// Code of a finished mission: its reward goes to the mailbox and the mission is marked
		/// rewarded; an honor mission moves on to its next step, whose code is the reply. A mission
		/// not finished, or rewarded already, fails.
		/// </summary>
		private static void _RewardMission(Request req)
		{
			GameChar gameChar = req.Char;
			int code = req.In.ReadInt32();
			Mission mission;
			if (!gameChar.MissionMap.TryGetValue(code, out mission) || mission.Reward == 1
				|| mission.Cnt < GameData.Get(code, MISSION_COMPLETE_COUNT))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			_PostReward(gameChar, GameData.Get(code, MISSION_REWARD_CODE), GameData.Get(code, MISSION_REWARD_COUNT));
			if ((code / 1000) % 10 == MISSION_EVENT && GameData.Get(code, MISSION_E_REWARD_CODE) > 0)
				_PostReward(gameChar, GameData.Get(code, MISSION_E_REWARD_CODE), GameData.Get(code, MISSION_E_REWARD_COUNT));

			int next = (code / 1000) % 10 == MISSION_HONOR ? GameData.Get(code, MISSION_A_NEXT_CODE) : 0;
			if (next == 0)
			{
				mission.Reward = 1;
			}
			else
			{
				gameChar.MissionMap.Remove(code);
				mission.Code = next;
				mission.Cnt = 0;
				gameChar.MissionMap[next] = mission;
			}
			if ((code / 1000) % 10 == MISSION_HONOR)
				req.Out.Write(next);
		}

		private static void _PostReward(GameChar gameChar, int code, int count)
		{
			PostInfo post = new PostInfo();
			post.Idx = Accounts.NextItemIdx();
			post.CharIdx = gameChar.Info.CharIdx;
			post.Code = code;
			post.Cnt = count;
			post.RegTime = DateTime.Now;
			post.AddOption = string.Empty;
			gameChar.MailMap.Add(post.Idx, post);
			gameChar.Info.Post = 1;
		}
	}
}
