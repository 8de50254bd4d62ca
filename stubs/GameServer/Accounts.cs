// Stand-in for the game's servers: the small in-memory state of the accounts (no database). Each
// character is a server.GameChar, the same record that EnterGameProtocol carries, so items, pets,
// mail (MailMap), friends (FriendMap) and guild fields live on it.
using System;
using System.Collections.Generic;
using server;

namespace GameServerStandIn
{
	public class Account
	{
		public long UserIdx;
		public int LoginType;
		public string ID;
		public string Email;
		public int MaxSlot = DefineServer.MIN_CHARACTER_SLOT;
		/// <summary>Characters in creation order, deleted ones left out.</summary>
		public List<GameChar> Chars = new List<GameChar>();
	}

	public static class Accounts
	{
		/// <summary>Saved town of a new character: the start map, m_001.</summary>
		public const int START_TOWN = 1;
		/// <summary>Inventory and pet storage of a new character (no data table gives them).</summary>
		public const int START_INVEN = 50;
		public const int START_PET_INVEN = 30;
		public const int NAME_MIN = 2;
		public const int NAME_MAX = 6;

		/// <summary>Held by every server thread while it reads or changes the state.</summary>
		public static readonly object Lock = new object();

		private static readonly Dictionary<string, Account> _ByID = new Dictionary<string, Account>();
		private static readonly Dictionary<long, Account> _ByChar = new Dictionary<long, Account>();
		private static readonly Dictionary<long, GameChar> _Chars = new Dictionary<long, GameChar>();
		private static readonly Dictionary<long, HashSet<string>> _UsedCoupons = new Dictionary<long, HashSet<string>>();
		private static long _NextUserIdx = 1;
		private static long _NextCharIdx = 1;
		private static long _NextItemIdx = 1;

		/// <summary>The account of id, made on its first login.</summary>
		public static Account Login(int loginType, string id, string email)
		{
			Account account;
			if (!_ByID.TryGetValue(id, out account))
			{
				account = new Account();
				account.UserIdx = _NextUserIdx++;
				account.ID = id;
				account.LoginType = loginType;
				account.Email = email;
				_ByID.Add(id, account);
			}
			return account;
		}

		/// <summary>Moves the account to another sign-in id; false if that id has an account already.</summary>
		public static bool Bind(Account account, int loginType, string id, string email)
		{
			if (id != account.ID && _ByID.ContainsKey(id))
				return false;
			_ByID.Remove(account.ID);
			account.ID = id;
			account.LoginType = loginType;
			account.Email = email;
			_ByID[id] = account;
			return true;
		}

		/// <summary>Removes the account and its characters.</summary>
		public static void Delete(Account account)
		{
			_ByID.Remove(account.ID);
			foreach (GameChar gameChar in account.Chars.ToArray())
				DeleteChar(account, gameChar);
		}

		public static GameChar FindChar(long charIdx)
		{
			GameChar gameChar;
			return _Chars.TryGetValue(charIdx, out gameChar) ? gameChar : null;
		}

		public static Account OwnerOf(long charIdx)
		{
			Account account;
			return _ByChar.TryGetValue(charIdx, out account) ? account : null;
		}

		public static GameChar FindCharByName(string name)
		{
			foreach (GameChar gameChar in _Chars.Values)
			{
				if (string.Equals(gameChar.Info.CharName, name, StringComparison.OrdinalIgnoreCase))
					return gameChar;
			}
			return null;
		}

		/// <summary>All characters of all accounts (for lookups such as friend search or ranks).</summary>
		public static IEnumerable<GameChar> AllChars()
		{
			return _Chars.Values;
		}

		public static long NextItemIdx()
		{
			return _NextItemIdx++;
		}

		/// <summary>A level 1 character of class job at the start of the main quest line.</summary>
		public static GameChar CreateChar(Account account, int job, string name, string country)
		{
			GameChar gameChar = new GameChar();
			long charIdx = _NextCharIdx++;
			gameChar.UserIdx = account.UserIdx;
			CharInfo info = gameChar.Info;
			info.UserIdx = account.UserIdx;
			info.CharIdx = charIdx;
			info.CharName = name;
			info.Job = job;
			info.Lev = 1;
			info.Town = START_TOWN;
			info.MaxInven = START_INVEN;
			info.MaxPetInven = START_PET_INVEN;
			info.RegTime = DateTime.Now;
			// Nothing worn yet: no avatar, weapon or wing (-1, as the client's loaders read it).
			info.Avata = info.Weapon = info.Wing = -1;
			info.Country = country;
			info.CountryName = country;

			gameChar.HotKey.CharIdx = charIdx;
			gameChar.Quest.CharIdx = charIdx;
			// The first main quest (row 0 of the quest table), where QuestManager starts too.
			gameChar.Quest.Quest = GameData.Count(DataCate_QUEST, 0) > 0 ? GameData.Code(DataCate_QUEST, 0, 0) : 0;
			gameChar.SubQuest.CharIdx = charIdx;
			gameChar.Battle.CharIdx = charIdx;
			gameChar.BattlePet.CharIdx = charIdx;
			gameChar.Tower.CharIdx = charIdx;
			gameChar.Tower.UserIdx = account.UserIdx;
			gameChar.Dungeon.CharIdx = charIdx;
			gameChar.Reward.CharIdx = charIdx;
			gameChar.InitTimer.CharIdx = charIdx;
			gameChar.SkillInfo.CharIdx = charIdx;
			gameChar.PaymentInfo.CharIdx = charIdx;
			gameChar.Blessing.CharIdx = charIdx;
			gameChar.PetCollect.CharIdx = charIdx;

			account.Chars.Add(gameChar);
			_Chars.Add(charIdx, gameChar);
			_ByChar.Add(charIdx, account);
			return gameChar;
		}

		public static void DeleteChar(Account account, GameChar gameChar)
		{
			gameChar.Info.Del = 1;
			account.Chars.Remove(gameChar);
			_Chars.Remove(gameChar.Info.CharIdx);
			_ByChar.Remove(gameChar.Info.CharIdx);
		}

		private const int DataCate_QUEST = 7;

		// ---- coupons (web) ----

		private class Coupon
		{
			public DateTime End;
			public PostInfo Reward;
		}

		/// <summary>The coupon codes this server knows (upper case), each usable once per character.</summary>
		private static readonly Dictionary<string, Coupon> _Coupons = new Dictionary<string, Coupon>
		{
			{ "WELCOME", new Coupon { End = DateTime.MaxValue, Reward = new PostInfo { Type = 0, Title = 0, Code = 0, Cnt = 1000, ItemEnd = 0 } } },
		};

		/// <summary>success | used | once | endtime | wrong, as CouponInputPopup reads them; success posts the reward to the character's mail.</summary>
		public static string UseCoupon(long charIdx, string code)
		{
			lock (Lock)
			{
				Coupon coupon;
				GameChar gameChar = FindChar(charIdx);
				if (gameChar == null || string.IsNullOrEmpty(code) || !_Coupons.TryGetValue(code.ToUpperInvariant(), out coupon))
					return "wrong";
				if (DateTime.Now > coupon.End)
					return "endtime";
				HashSet<string> used;
				if (!_UsedCoupons.TryGetValue(charIdx, out used))
				{
					used = new HashSet<string>();
					_UsedCoupons.Add(charIdx, used);
				}
				if (!used.Add(code.ToUpperInvariant()))
					return "used";
				PostInfo post = new PostInfo();
				post.Idx = NextItemIdx();
				post.CharIdx = charIdx;
				post.Type = coupon.Reward.Type;
				post.Title = coupon.Reward.Title;
				post.Code = coupon.Reward.Code;
				post.Cnt = coupon.Reward.Cnt;
				post.ItemEnd = coupon.Reward.ItemEnd;
				post.RegTime = DateTime.Now;
				post.AddOption = string.Empty;
				gameChar.MailMap.Add(post.Idx, post);
				gameChar.Info.Post = 1;
				return "success";
			}
		}
	}
}
