// Stand-in for the game's servers: the town server, which shows the players of a town map to each
// other. Its wire format (src/TownNetwork.cs) has no key and no result: a request is [int protocol]
// [the fields of Convert], a message to a client is [int protocol][the fields of Parse].
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public class TownServer : ServerLoop
	{
		private class TownSession
		{
			public long CharIdx;
			public long GuildIdx;
			/// <summary>The town map the player is in; 0 when in none.</summary>
			public int Map;
			/// <summary>The player's last entrance (type 0) and info (type 1) messages, as sent (after the protocol id), for players who come later.</summary>
			public byte[] Entrance;
			public byte[] Info;
		}

		public TownServer()
			: base("TownServer")
		{
		}

		protected override void OnConnected(NetConnection connection)
		{
			connection.Tag = new TownSession();
		}

		protected override void OnDisconnected(NetConnection connection)
		{
			TownSession session = connection.Tag as TownSession;
			if (session != null && session.Map != 0)
				_Leave(connection, session, false);
		}

		protected override void OnData(NetIncomingMessage msg)
		{
			NetConnection connection = msg.SenderConnection;
			TownSession session = (TownSession)connection.Tag;
			int protocol = msg.ReadInt32();
			switch (protocol)
			{
				case ProtocolTownServer.TOWN_SERVER_LOGIN:
				{
					// MapCode, character id, guild id: the count of players in the map and the map;
					// then the players already there, as their own entrance and info messages.
					int map = msg.ReadInt32();
					long charIdx = msg.ReadInt64();
					long guildIdx = msg.ReadInt64();
					if (session.Map != 0)
						_Leave(connection, session, false);
					session.CharIdx = charIdx;
					session.GuildIdx = guildIdx;
					session.Map = map;
					session.Entrance = null;
					session.Info = null;
					List<NetConnection> others = _Others(connection, map);
					NetOutgoingMessage reply = Server.CreateMessage();
					reply.Write(ProtocolTownServer.TOWN_SERVER_LOGIN);
					reply.Write(others.Count + 1);
					reply.Write(map);
					Send(connection, reply);
					foreach (NetConnection other in others)
					{
						TownSession otherSession = (TownSession)other.Tag;
						if (otherSession.Entrance != null)
							Send(connection, _Message(otherSession.Entrance));
						if (otherSession.Info != null)
							Send(connection, _Message(otherSession.Info));
					}
					break;
				}
				case ProtocolTownServer.TOWN_SERVER_MESSAGE:
				{
					// Character id, message type, then the entrance or info record: passed on as it
					// is to the other players of the map.
					byte[] body = RestOf(msg);
					long charIdx = msg.ReadInt64();
					int type = msg.ReadInt32();
					if (type == (int)ProtocolTownServer.MESSAGETYPE.TYPE_ENTRANCE)
						session.Entrance = body;
					else if (type == (int)ProtocolTownServer.MESSAGETYPE.TYPE_USERINFO)
						session.Info = body;
					if (session.Map == 0)
						break;
					foreach (NetConnection other in _Others(connection, session.Map))
						Send(other, _Message(body));
					break;
				}
				case ProtocolTownServer.TOWN_SERVER_LEAVE:
				{
					// Character id: everyone in the map, the leaver too, gets the id.
					long charIdx = msg.ReadInt64();
					if (session.Map != 0)
						_Leave(connection, session, true);
					break;
				}
			}
		}

		private void _Leave(NetConnection connection, TownSession session, bool tellLeaver)
		{
			List<NetConnection> targets = _Others(connection, session.Map);
			if (tellLeaver)
				targets.Add(connection);
			foreach (NetConnection target in targets)
			{
				NetOutgoingMessage leave = Server.CreateMessage();
				leave.Write(ProtocolTownServer.TOWN_SERVER_LEAVE);
				leave.Write(session.CharIdx);
				Send(target, leave);
			}
			session.Map = 0;
			session.Entrance = null;
			session.Info = null;
		}

		private List<NetConnection> _Others(NetConnection self, int map)
		{
			List<NetConnection> result = new List<NetConnection>();
			foreach (NetConnection connection in Server.Connections)
			{
				TownSession session = connection.Tag as TownSession;
				if (connection != self && session != null && session.Map == map)
					result.Add(connection);
			}
			return result;
		}

		private NetOutgoingMessage _Message(byte[] body)
		{
			NetOutgoingMessage message = Server.CreateMessage();
			message.Write(ProtocolTownServer.TOWN_SERVER_MESSAGE);
			message.Write(body);
			return message;
		}
	}
}
