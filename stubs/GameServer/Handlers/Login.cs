// Stand-in for the game's servers: the game server's sign-in and character handlers
// (GlobalLogin 11, CharacterList 2, CreateChar 3, EnterGame 4, DeleteChar 5, DeleteAccount 30001,
// BindAccount 30002).
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		// CreateCharProtocol's results.
		public const int RESULT_FAIL_OVERLAP = -1;
		public const int RESULT_FAIL_ALREADY = -2;
		public const int RESULT_FAIL_BANWORD = -3;
		/// <summary>GlobalLogin's answer to a client whose game data is not the server's (NetworkError -3: update).</summary>
		public const int RESULT_OLD_VERSION = -3;

		private static readonly bool _LoginRegistered = _RegisterLogin();

		private static bool _RegisterLogin()
		{
			Register(ProtocolGameServer.GLOBAL_LOGIN, _GlobalLogin);
			Register(ProtocolGameServer.CHARACTER_LIST, _CharacterList);
			Register(ProtocolGameServer.CREATE_CHARACTER, _CreateChar);
			Register(ProtocolGameServer.ENTER_CHARACTER, _EnterGame);
			Register(ProtocolGameServer.DELETE_CHARACTER, _DeleteChar);
			Register(ProtocolGameServer.DELETE_ACCOUNT, _DeleteAccount);
			Register(ProtocolGameServer.BIND_ACCOUNT, _BindAccount);
			return true;
		}

		/// <summary>MaxSlot, the count, then each character's CharInfo (GlobalLogin and CharacterList read the same).</summary>
		private static void _WriteCharList(Request req)
		{
			List<GameChar> chars = req.Account.Chars;
			req.Out.Write(req.Account.MaxSlot);
			req.Out.Write(chars.Count);
			foreach (GameChar gameChar in chars)
				req.Out.WriteAllProperties(gameChar.Info);
		}

		/// <summary>LoginType, ID, Email, PackageName, Version, Signature, data version: the account named by ID (made on first login); a data version other than the server's fails with -3.</summary>
		private static void _GlobalLogin(Request req)
		{
			int loginType = req.In.ReadInt32();
			string id = req.In.ReadString();
			string email = req.In.ReadString();
			string packageName = req.In.ReadString();
			string version = req.In.ReadString();
			string signature = req.In.ReadString();
			long dataVersion = req.In.ReadInt64();
			if (string.IsNullOrEmpty(id))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (dataVersion != GameData.Version())
			{
				req.Fail(RESULT_OLD_VERSION);
				return;
			}
			req.Session.Account = Accounts.Login(loginType, id, email);
			req.Session.Char = null;
			_WriteCharList(req);
		}

		/// <summary>Back to the character list: the character leaves the game.</summary>
		private static void _CharacterList(Request req)
		{
			req.Session.Char = null;
			_WriteCharList(req);
		}

		/// <summary>ClassIndex, Name: the new character's CharInfo.</summary>
		private static void _CreateChar(Request req)
		{
			int job = req.In.ReadInt32();
			string name = req.In.ReadString().Trim();
			Account account = req.Account;
			if (account.Chars.Count >= account.MaxSlot)
			{
				req.Fail(RESULT_FAIL_ALREADY);
				return;
			}
			if (name.Length < Accounts.NAME_MIN || name.Length > Accounts.NAME_MAX || ServerText.HasBanWord(name))
			{
				req.Fail(RESULT_FAIL_BANWORD);
				return;
			}
			if (Accounts.FindCharByName(name) != null)
			{
				req.Fail(RESULT_FAIL_OVERLAP);
				return;
			}
			GameChar gameChar = Accounts.CreateChar(account, job, name, string.Empty);
			req.Out.WriteAllProperties(gameChar.Info);
		}

		/// <summary>CharID, the client's seconds, Country: the whole GameChar, then the server's time offset in seconds.</summary>
		private static void _EnterGame(Request req)
		{
			long charID = req.In.ReadInt64();
			double clientSeconds = req.In.ReadDouble();
			string country = req.In.ReadString();
			GameChar gameChar = _FindOwnChar(req.Account, charID);
			if (gameChar == null)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			gameChar.Info.LoginTime = DateTime.Now;
			if (!string.IsNullOrEmpty(country))
			{
				gameChar.Info.Country = country;
				gameChar.Info.CountryName = country;
			}
			req.Session.Char = gameChar;
			gameChar.WriteProperties(req.Out);
			req.Out.Write(ServerText.TotalSeconds() - clientSeconds);
		}

		/// <summary>CharID: nothing back.</summary>
		private static void _DeleteChar(Request req)
		{
			long charID = req.In.ReadInt64();
			GameChar gameChar = _FindOwnChar(req.Account, charID);
			if (gameChar == null)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (req.Session.Char == gameChar)
				req.Session.Char = null;
			Accounts.DeleteChar(req.Account, gameChar);
		}

		/// <summary>Removes the signed-in account and its characters; nothing back.</summary>
		private static void _DeleteAccount(Request req)
		{
			Accounts.Delete(req.Account);
			req.Session.Account = null;
			req.Session.Char = null;
		}

		/// <summary>LoginType, ID, Email: the signed-in (guest) account moves to that sign-in; fails if it has an account already.</summary>
		private static void _BindAccount(Request req)
		{
			int loginType = req.In.ReadInt32();
			string id = req.In.ReadString();
			string email = req.In.ReadString();
			if (string.IsNullOrEmpty(id) || !Accounts.Bind(req.Account, loginType, id, email))
				req.Fail(GameProtocolResult.FAIL);
		}

		private static GameChar _FindOwnChar(Account account, long charID)
		{
			foreach (GameChar gameChar in account.Chars)
			{
				if (gameChar.Info.CharIdx == charID)
					return gameChar;
			}
			return null;
		}
	}
}
