// Stand-in for the game's servers: the chat server, with numbered public channels and guild chat.
// Its wire format (src/ChatNetwork.cs) has no key and no result: a request is [int protocol][the
// fields of Convert], a message to a client is [int protocol][the fields of Parse]. Every request
// gets a message back, as the client waits for one.
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public class ChatServer : ServerLoop
	{
		public const int MIN_CHANNEL = 1;
		public const int MAX_CHANNEL = 10;
		/// <summary>Players per channel before login puts a newcomer in the next one.</summary>
		public const int CHANNEL_SIZE = 100;

		// ChatLoginProtocol / ChatLeaveProtocol types and ChatMessageProtocol types.
		private const int TYPE_NORMAL = 0;
		private const int TYPE_GUILD = 1;
		private const int MSG_PUBLIC = 0;
		private const int MSG_GUILD = 1;
		private const int MSG_OBTAIN = 2;
		private const int MSG_GUILD_MSG = 5;

		private class ChatSession
		{
			public long CharIdx;
			public long GuildIdx;
			/// <summary>The public channel; 0 when in none.</summary>
			public int Channel;
			public bool InGuild;
		}

		public ChatServer()
			: base("ChatServer")
		{
		}

		protected override void OnConnected(NetConnection connection)
		{
			connection.Tag = new ChatSession();
		}

		protected override void OnData(NetIncomingMessage msg)
		{
			NetConnection connection = msg.SenderConnection;
			ChatSession session = (ChatSession)connection.Tag;
			int protocol = msg.ReadInt32();
			NetOutgoingMessage reply = Server.CreateMessage();
			reply.Write(protocol);
			switch (protocol)
			{
				case ProtocolChatServer.LOGIN:
				{
					// Type, character id, guild id: the type, and for the public chat the channel
					// range (max, min) and the channel given.
					int type = msg.ReadInt32();
					session.CharIdx = msg.ReadInt64();
					session.GuildIdx = msg.ReadInt64();
					reply.Write(type);
					if (type == TYPE_NORMAL)
					{
						if (session.Channel == 0)
							session.Channel = _FreeChannel();
						reply.Write(MAX_CHANNEL);
						reply.Write(MIN_CHANNEL);
						reply.Write(session.Channel);
					}
					else
						session.InGuild = session.GuildIdx > 0;
					Send(connection, reply);
					break;
				}
				case ProtocolChatServer.CHAT_MESSAGE:
				{
					// Type, sender id, name, then the text, obtain record or guild kind and value:
					// the same layout the clients read, sent to the sender's channel (public,
					// obtain) or guild, the sender included.
					byte[] body = RestOf(msg);
					int type = msg.ReadInt32();
					List<NetConnection> targets = new List<NetConnection>();
					foreach (NetConnection other in Server.Connections)
					{
						ChatSession otherSession = other.Tag as ChatSession;
						if (otherSession == null)
							continue;
						if (type == MSG_PUBLIC || type == MSG_OBTAIN)
						{
							if (session.Channel != 0 && otherSession.Channel == session.Channel)
								targets.Add(other);
						}
						else if (type == MSG_GUILD || type == MSG_GUILD_MSG)
						{
							if (session.GuildIdx > 0 && otherSession.InGuild && otherSession.GuildIdx == session.GuildIdx)
								targets.Add(other);
						}
					}
					if (!targets.Contains(connection))
						targets.Add(connection);
					foreach (NetConnection target in targets)
					{
						NetOutgoingMessage message = Server.CreateMessage();
						message.Write(protocol);
						message.Write(body);
						Send(target, message);
					}
					break;
				}
				case ProtocolChatServer.CHANGE_CHANNEL:
				{
					// Channel: the channel given (kept within the range).
					int channel = msg.ReadInt32();
					session.Channel = Math.Min(MAX_CHANNEL, Math.Max(MIN_CHANNEL, channel));
					reply.Write(session.Channel);
					Send(connection, reply);
					break;
				}
				case ProtocolChatServer.LEAVE:
				{
					// Type: nothing but the id back.
					int type = msg.ReadInt32();
					if (type == TYPE_NORMAL)
						session.Channel = 0;
					else
						session.InGuild = false;
					Send(connection, reply);
					break;
				}
			}
		}

		/// <summary>The lowest channel with room.</summary>
		private int _FreeChannel()
		{
			for (int channel = MIN_CHANNEL; channel < MAX_CHANNEL; channel++)
			{
				int count = 0;
				foreach (NetConnection connection in Server.Connections)
				{
					ChatSession session = connection.Tag as ChatSession;
					if (session != null && session.Channel == channel)
						count++;
				}
				if (count < CHANNEL_SIZE)
					return channel;
			}
			return MAX_CHANNEL;
		}
	}
}
