// Stand-in for the game's servers: the game server's friend and mail handlers (FriendList 106,
// SearchFriend 107, FriendMod 108, PostList 144, ReceivePost 145). Friends live on each character:
// FriendMap holds the friends (State: FRIEND_GREETED once this side greeted today,
// FRIEND_CHEERED while a greeting from the friend waits to be answered), FriendRequestMap the
// requests others sent to it. Mail is the character's MailMap.
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		// FriendListProtocol's list types.
		public const int FRIEND_LIST_RECEIVE = 1;
		public const int FRIEND_LIST_FRIENDS = 2;
		public const int FRIEND_LIST_RECOMMEND = 3;
		public const int FRIEND_LIST_CHEERING = 4;
		/// <summary>Characters offered on the request tab.</summary>
		public const int FRIEND_RECOMMEND_MAX = 10;
		public const int FRIEND_GREETED = 1;
		// FriendModProtocol's mods.
		public const int FRIEND_MOD_REQUEST = 1;
		public const int FRIEND_MOD_ACCEPT = 2;
		public const int FRIEND_MOD_REMOVE_FRIEND = 3;
		public const int FRIEND_MOD_CHEERING = 4;
		public const int FRIEND_MOD_REMOVE_RECEIVE = 5;
		public const int FRIEND_MOD_GREETING = 6;
		public const int FRIEND_CHEERED = 2;

		/// <summary>
		/// A search that finds nobody: one of the results that the client's NetworkError shows
		/// nothing for, as the search panels show their own not-found alert (chosen: no code is named).
		/// </summary>
		public const int RESULT_NOT_FOUND = 5;

		private static readonly bool _SocialRegistered = _RegisterSocial();

		private static bool _RegisterSocial()
		{
			Register(ProtocolGameServer.FRIEND_LIST, _FriendList);
			Register(ProtocolGameServer.FRIEND_SEARCH, _SearchFriend);
			Register(ProtocolGameServer.FRIEND_MOD, _FriendMod);
			Register(ProtocolGameServer.POST_LIST, _PostList);
			Register(ProtocolGameServer.POST_RECV, _ReceivePost);
			return true;
		}

		/// <summary>List type: the count, then each user; the friends list adds 1 if greeted already.</summary>
		private static void _FriendList(Request req)
		{
			int type = req.In.ReadInt32();
			GameChar me = req.Char;
			List<GameChar> users = new List<GameChar>();
			List<int> values = new List<int>();
			switch (type)
			{
				case FRIEND_LIST_RECEIVE:
					foreach (long charIdx in me.FriendRequestMap.Keys)
						users.Add(Accounts.FindChar(charIdx));
					break;
				case FRIEND_LIST_FRIENDS:
				case FRIEND_LIST_CHEERING:
					foreach (Friend friend in me.FriendMap.Values)
					{
						if (type == FRIEND_LIST_CHEERING && (friend.State & FRIEND_CHEERED) == 0)
							continue;
						users.Add(Accounts.FindChar(friend.FIdx));
						values.Add((friend.State & FRIEND_GREETED) != 0 ? 1 : 0);
					}
					break;
				case FRIEND_LIST_RECOMMEND:
					foreach (GameChar other in Accounts.AllChars())
					{
						if (users.Count >= FRIEND_RECOMMEND_MAX)
							break;
						if (other != me && !me.FriendMap.ContainsKey(other.Info.CharIdx) && !other.FriendRequestMap.ContainsKey(me.Info.CharIdx))
							users.Add(other);
					}
					break;
			}
			users.RemoveAll(user => user == null);
			req.Out.Write(users.Count);
			for (int i = 0; i < users.Count; i++)
			{
				_WriteUser(req.Out, users[i]);
				if (type == FRIEND_LIST_FRIENDS)
					req.Out.Write(values[i]);
			}
		}

		/// <summary>Name: the character of that name; fails for an unknown name or oneself.</summary>
		private static void _SearchFriend(Request req)
		{
			string name = req.In.ReadString().Trim();
			GameChar user = Accounts.FindCharByName(name);
			if (user == null || user == req.Char)
			{
				req.Fail(RESULT_NOT_FOUND);
				return;
			}
			_WriteUser(req.Out, user);
		}

		/// <summary>Mod, the other character: the character's gold and seed after the change.</summary>
		private static void _FriendMod(Request req)
		{
			int mod = req.In.ReadInt32();
			long otherIdx = req.In.ReadInt64();
			GameChar me = req.Char;
			long myIdx = me.Info.CharIdx;
			GameChar other = Accounts.FindChar(otherIdx);
			if (other == null || other == me)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			Friend mine;
			Friend theirs;
			me.FriendMap.TryGetValue(otherIdx, out mine);
			other.FriendMap.TryGetValue(myIdx, out theirs);
			switch (mod)
			{
				case FRIEND_MOD_REQUEST:
					if (mine != null || other.FriendRequestMap.ContainsKey(myIdx))
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					other.FriendRequestMap.Add(myIdx, new Friend { CharIdx = otherIdx, FIdx = myIdx, Init = DateTime.Now });
					break;
				case FRIEND_MOD_ACCEPT:
					if (!me.FriendRequestMap.Remove(otherIdx))
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					me.FriendMap[otherIdx] = new Friend { CharIdx = myIdx, FIdx = otherIdx, Init = DateTime.Now };
					other.FriendMap[myIdx] = new Friend { CharIdx = otherIdx, FIdx = myIdx, Init = DateTime.Now };
					other.FriendRequestMap.Remove(myIdx);
					break;
				case FRIEND_MOD_REMOVE_FRIEND:
					if (mine == null)
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					me.FriendMap.Remove(otherIdx);
					other.FriendMap.Remove(myIdx);
					break;
				case FRIEND_MOD_REMOVE_RECEIVE:
					if (!me.FriendRequestMap.Remove(otherIdx))
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					break;
				case FRIEND_MOD_GREETING:
					if (mine == null || theirs == null || (mine.State & FRIEND_GREETED) != 0)
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					mine.State |= FRIEND_GREETED;
					theirs.State |= FRIEND_CHEERED;
					break;
				case FRIEND_MOD_CHEERING:
					if (mine == null || (mine.State & FRIEND_CHEERED) == 0)
					{
						req.Fail(GameProtocolResult.FAIL);
						return;
					}
					mine.State &= ~FRIEND_CHEERED;
					break;
				default:
					req.Fail(GameProtocolResult.FAIL);
					return;
			}
			req.Out.Write(me.Info.Money);
			req.Out.Write(me.Info.Seed);
		}

		/// <summary>Type: the number of that type's mails, then each PostInfo and its remaining seconds.</summary>
		private static void _PostList(Request req)
		{
			int type = req.In.ReadInt32();
			List<PostInfo> posts = new List<PostInfo>();
			foreach (PostInfo post in req.Char.MailMap.Values)
			{
				if (post.Type == type && post.EndTime > DateTime.Now)
					posts.Add(post);
			}
			req.Out.Write(posts.Count);
			req.Out.Write(posts.Count);
			foreach (PostInfo post in posts)
			{
				req.Out.WriteAllProperties(post);
				req.Out.Write((long)(post.EndTime - DateTime.Now).TotalSeconds);
			}
		}

		/// <summary>
		/// Post id: the mail leaves the mailbox and its content is given: goods (gold, seed, emerald)
		/// as the new total, a consume item as its new FuncItem row.
		/// </summary>
		private static void _ReceivePost(Request req)
		{
			long postIdx = req.In.ReadInt64();
			GameChar me = req.Char;
			PostInfo post;
			if (!me.MailMap.TryGetValue(postIdx, out post) || post.EndTime <= DateTime.Now)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			int category = post.Code / 10000;
			int type = (post.Code % 10000) / 1000;
			if (category == DataCate_COST && type == DefineServer.COST_GOLD)
			{
				me.Info.Money += post.Cnt;
				req.Out.Write(DefineServer.REWARD_TYPE_GOLD);
				req.Out.Write(me.Info.Money);
			}
			else if (category == DataCate_COST && type == DefineServer.COST_SEED)
			{
				me.Info.Seed += post.Cnt;
				req.Out.Write(DefineServer.REWARD_TYPE_SEED);
				req.Out.Write(me.Info.Seed);
			}
			else if (category == DataCate_FUNC)
			{
				FuncItem item;
				if (!me.FuncMap.TryGetValue(post.Code, out item))
				{
					item = new FuncItem { CharIdx = me.Info.CharIdx, Code = post.Code };
					me.FuncMap.Add(post.Code, item);
				}
				item.cnt += post.Cnt;
				req.Out.Write(DefineServer.REWARD_TYPE_FUNC);
				req.Out.WriteAllProperties(new FuncItem { CharIdx = item.CharIdx, Code = item.Code, cnt = post.Cnt });
			}
			else
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			me.MailMap.Remove(postIdx);
			me.Info.Post = me.MailMap.Count > 0 ? 1 : 0;
		}

		private const int DataCate_FUNC = 4;
		private const int DataCate_COST = 16;
	}
}
