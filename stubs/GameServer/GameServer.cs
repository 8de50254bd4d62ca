// Stand-in for the game's servers: the game server. A request is [int uniqueKey][int protocolId]
// [the fields that protocol's Convert writes]; the reply is [int uniqueKey][int result (0 =
// success)][on success, the fields in the order that protocol's Parse reads them].
// Handlers are kept by protocol id in a registry: each Handlers/*.cs file adds its own through
// Register (see Handlers/Login.cs), so a new file adds handlers without touching others.
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	/// <summary>What a connection to the game server has: the signed-in account and the character in game.</summary>
	public class Session
	{
		public Account Account;
		public GameChar Char;
	}

	/// <summary>One request to the game server and the reply being built for it.</summary>
	public class Request
	{
		public NetConnection Connection;
		public Session Session;
		public int UniqueKey;
		public int Protocol;
		/// <summary>The request, positioned after the protocol id.</summary>
		public NetIncomingMessage In;
		/// <summary>The reply's fields (after key and result); sent only when Result is 0.</summary>
		public NetOutgoingMessage Out;
		public int Result;

		public Account Account { get { return Session.Account; } }
		public GameChar Char { get { return Session.Char; } }

		/// <summary>Marks the request failed with result (non-zero).</summary>
		public void Fail(int result)
		{
			Result = result;
		}
	}

	public partial class GameServer : ServerLoop
	{
		private static Dictionary<int, Action<Request>> _Handlers;

		static GameServer()
		{
		}

		public GameServer()
			: base("GameServer")
		{
		}

		/// <summary>
		/// Adds the handler of a protocol id. Call it from a static field initializer of a partial
		/// GameServer class in Handlers/, e.g.
		/// <c>private static readonly bool _ItemsRegistered = _RegisterItems();</c>
		/// </summary>
		public static bool Register(int protocol, Action<Request> handler)
		{
			if (_Handlers == null)
				_Handlers = new Dictionary<int, Action<Request>>();
			_Handlers[protocol] = handler;
			return true;
		}

		public static bool IsRegistered(int protocol)
		{
			return _Handlers != null && _Handlers.ContainsKey(protocol);
		}

		protected override void OnConnected(NetConnection connection)
		{
			connection.Tag = new Session();
		}

		protected override void OnData(NetIncomingMessage msg)
		{
			Request request = new Request();
			request.Connection = msg.SenderConnection;
			request.Session = msg.SenderConnection.Tag as Session;
			if (request.Session == null)
			{
				request.Session = new Session();
				msg.SenderConnection.Tag = request.Session;
			}
			request.UniqueKey = msg.ReadInt32();
			request.Protocol = msg.ReadInt32();
			request.In = msg;
			request.Out = Server.CreateMessage();

			Action<Request> handler;
			if (_Handlers != null && _Handlers.TryGetValue(request.Protocol, out handler))
			{
				// A request that can't be answered (for example one that needs a character before
				// EnterGame) fails, so the client is not left waiting.
				try
				{
					handler(request);
				}
				catch (Exception e)
				{
					Console.WriteLine("GameServer: protocol " + request.Protocol + ": " + e);
					request.Result = GameProtocolResult.FAIL;
				}
			}
			else
			{
				Console.WriteLine("GameServer: no handler for protocol " + request.Protocol);
				request.Result = GameProtocolResult.FAIL;
			}

			NetOutgoingMessage reply = Server.CreateMessage();
			reply.Write(request.UniqueKey);
			reply.Write(request.Result);
			if (request.Result == GameProtocolResult.SUCCESS)
			{
				byte[] body = new byte[request.Out.LengthBytes];
				Buffer.BlockCopy(request.Out.Data, 0, body, 0, body.Length);
				reply.Write(body);
			}
			Send(request.Connection, reply);
		}
	}

	/// <summary>GameProtocol.RESULT_SUCCESS and RESULT_FAIL of the client.</summary>
	public static class GameProtocolResult
	{
		public const int SUCCESS = 0;
		public const int FAIL = 1;
	}
}
