// Stand-in for the game's servers: the raid server of the co-op boss dungeon (rooms of up to four
// players). Its wire format (src/RealTimeNetwork.cs) has no key: a request is [int protocol][the
// fields of Convert], a message to a client is [int protocol][the fields of Parse]. Players are
// known by their character id (the game server's characters).
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public class RaidServer : ServerLoop
	{
		public const int MAX_USER_COUNT = 4;
		/// <summary>RoomStatusProtocol's failure that keeps the client connected (start refused).</summary>
		public const int RESULT_NOT_READY = 10002;
		public const int RESULT_NO_ROOM = 1;

		// RoomStatusProtocol's types.
		private const int TYPE_LEAVE = 0;
		private const int TYPE_START = 1;
		private const int TYPE_READY = 2;
		private const int TYPE_UNREADY = 3;
		private const int TYPE_LOAD_COMPLETE = 5;
		private const int TYPE_PLAY = 6;
		private const int TYPE_BREAK_ROOM = 100;

		// MemberStatus of the client.
		private const int STATUS_PLAY = 0;
		private const int STATUS_READY = 1;
		/// <summary>The owner in the wait list: BossDungeonWaitMenu's start waits for no member left at 0.</summary>
		private const int STATUS_OWNER = -1;

		private class RaidSession
		{
			public long CharIdx;
			public int HP;
			public int Status;
			public bool Loaded;
			public Room Room;
		}

		private class Room
		{
			public int Number;
			public int DungeonCode;
			public bool Started;
			/// <summary>The owner first.</summary>
			public List<NetConnection> Members = new List<NetConnection>();
		}

		private readonly List<Room> _Rooms = new List<Room>();
		private int _NextRoom = 1;

		public RaidServer()
			: base("RaidServer")
		{
		}

		protected override void OnConnected(NetConnection connection)
		{
			connection.Tag = new RaidSession();
		}

		protected override void OnDisconnected(NetConnection connection)
		{
			RaidSession session = connection.Tag as RaidSession;
			if (session != null && session.Room != null)
				_Leave(connection, session);
		}

		protected override void OnData(NetIncomingMessage msg)
		{
			NetConnection connection = msg.SenderConnection;
			RaidSession session = (RaidSession)connection.Tag;
			int protocol = msg.ReadInt32();
			switch (protocol)
			{
				case ProtocolRaidServer.CREATE_ROOM:
				case ProtocolRaidServer.ENTER_ROOM:
				{
					// Character id, dungeon code, HP: the result and the room number; then every
					// member gets the wait list.
					session.CharIdx = msg.ReadInt64();
					int dungeonCode = msg.ReadInt32();
					session.HP = msg.ReadInt32();
					session.Status = STATUS_PLAY;
					session.Loaded = false;
					if (session.Room != null)
						_Leave(connection, session);
					Room room = null;
					if (protocol == ProtocolRaidServer.CREATE_ROOM)
					{
						room = new Room();
						room.Number = _NextRoom++;
						room.DungeonCode = dungeonCode;
						_Rooms.Add(room);
					}
					else
					{
						foreach (Room open in _Rooms)
						{
							if (!open.Started && open.DungeonCode == dungeonCode && open.Members.Count < MAX_USER_COUNT)
							{
								room = open;
								break;
							}
						}
					}
					NetOutgoingMessage reply = _Begin(protocol);
					if (room == null || Accounts.FindChar(session.CharIdx) == null)
					{
						reply.Write(RESULT_NO_ROOM);
						Send(connection, reply);
						break;
					}
					room.Members.Add(connection);
					session.Room = room;
					reply.Write(0);
					reply.Write(room.Number);
					Send(connection, reply);
					_SendWaitMembers(room);
					break;
				}
				case ProtocolRaidServer.WAIT_INFO:
					if (session.Room != null)
						Send(connection, _WaitMembers(session.Room));
					break;
				case ProtocolRaidServer.ROOM_STATUS:
					_RoomStatus(connection, session, msg.ReadInt32());
					break;
				case ProtocolRaidServer.USER_INFO:
				{
					// One object's state as the client wrote it: passed on to the other members as a
					// list of one.
					if (session.Room == null)
						break;
					byte[] body = RestOf(msg);
					foreach (NetConnection other in session.Room.Members)
					{
						if (other == connection)
							continue;
						NetOutgoingMessage message = _Begin(protocol);
						message.Write((byte)1);
						message.Write(body);
						Send(other, message);
					}
					break;
				}
				case ProtocolRaidServer.USER_DIE:
				{
					if (session.Room == null)
						break;
					foreach (NetConnection other in session.Room.Members)
					{
						if (other != connection)
							Send(other, _Begin(protocol));
					}
					break;
				}
				case ProtocolRaidServer.RAID_END:
					break;
			}
		}

		private void _RoomStatus(NetConnection connection, RaidSession session, int type)
		{
			Room room = session.Room;
			if (room == null)
			{
				// Not in a room (for example after the room broke): the leave is confirmed.
				if (type == TYPE_LEAVE)
					Send(connection, _Status(TYPE_LEAVE, session.CharIdx));
				return;
			}
			switch (type)
			{
				case TYPE_LEAVE:
					_Leave(connection, session);
					break;
				case TYPE_READY:
				case TYPE_UNREADY:
					session.Status = type == TYPE_READY ? STATUS_READY : STATUS_PLAY;
					_SendAll(room, _Status(type, session.CharIdx));
					break;
				case TYPE_START:
				{
					// Only the owner starts, and only when every other member is ready.
					bool ready = room.Members[0] == connection;
					for (int i = 1; i < room.Members.Count; i++)
						ready &= ((RaidSession)room.Members[i].Tag).Status == STATUS_READY;
					if (!ready)
					{
						NetOutgoingMessage refuse = _Begin(ProtocolRaidServer.ROOM_STATUS);
						refuse.Write(RESULT_NOT_READY);
						Send(connection, refuse);
						break;
					}
					room.Started = true;
					NetOutgoingMessage start = _Begin(ProtocolRaidServer.ROOM_STATUS);
					start.Write(0);
					start.Write(TYPE_START);
					start.Write(room.Members.Count);
					foreach (NetConnection member in room.Members)
						_WritePlayUser(start, Accounts.FindChar(((RaidSession)member.Tag).CharIdx));
					_SendAll(room, start);
					break;
				}
				case TYPE_LOAD_COMPLETE:
				{
					// Play starts once every member has loaded the raid map.
					session.Loaded = true;
					bool all = true;
					foreach (NetConnection member in room.Members)
						all &= ((RaidSession)member.Tag).Loaded;
					if (all)
					{
						NetOutgoingMessage play = _Begin(ProtocolRaidServer.ROOM_STATUS);
						play.Write(0);
						play.Write(TYPE_PLAY);
						_SendAll(room, play);
					}
					break;
				}
			}
		}

		/// <summary>
		/// The member leaves: everyone in the room, the leaver too, gets the leave. When the owner
		/// leaves a room that has not started, the room breaks and the others are told so.
		/// </summary>
		private void _Leave(NetConnection connection, RaidSession session)
		{
			Room room = session.Room;
			bool breaks = !room.Started && room.Members[0] == connection;
			NetOutgoingMessage leave = _Status(TYPE_LEAVE, session.CharIdx);
			if (connection.Status == NetConnectionStatus.Connected)
				Send(connection, leave);
			room.Members.Remove(connection);
			session.Room = null;
			if (breaks)
			{
				_SendAll(room, _Status(TYPE_BREAK_ROOM, session.CharIdx));
				foreach (NetConnection member in room.Members)
					((RaidSession)member.Tag).Room = null;
				room.Members.Clear();
			}
			else
			{
				_SendAll(room, _Status(TYPE_LEAVE, session.CharIdx));
				if (!room.Started)
					_SendWaitMembers(room);
			}
			if (room.Members.Count == 0)
				_Rooms.Remove(room);
		}

		private void _SendWaitMembers(Room room)
		{
			foreach (NetConnection member in room.Members)
				Send(member, _WaitMembers(room));
		}

		/// <summary>Result, dungeon code, count, then status, id, name, class, level, attack and defence of each member.</summary>
		private NetOutgoingMessage _WaitMembers(Room room)
		{
			NetOutgoingMessage message = _Begin(ProtocolRaidServer.WAIT_INFO);
			message.Write(0);
			message.Write(room.DungeonCode);
			message.Write(room.Members.Count);
			foreach (NetConnection member in room.Members)
			{
				RaidSession session = (RaidSession)member.Tag;
				CharInfo info = Accounts.FindChar(session.CharIdx).Info;
				message.Write(member == room.Members[0] ? STATUS_OWNER : session.Status);
				message.Write(info.CharIdx);
				message.Write(info.CharName);
				message.Write(info.Job);
				message.Write(info.Lev);
				message.Write(info.Attack);
				message.Write(info.Def);
			}
			return message;
		}

		/// <summary>One member as CDungeonPlayUser.Parse reads it.</summary>
		private static void _WritePlayUser(NetOutgoingMessage msg, GameChar gameChar)
		{
			CharInfo info = gameChar.Info;
			msg.Write(info.CharIdx);
			msg.Write(info.CharName);
			msg.Write(info.Lev);
			msg.Write(info.Job);
			msg.Write(info.STRInvest);
			msg.Write(info.DEXInvest);
			msg.Write(info.INTInvest);
			msg.Write(info.VITInvest);
			msg.Write(info.LUKInvest);
			msg.Write(info.STRElxer);
			msg.Write(info.DEXElxer);
			msg.Write(info.INTElxer);
			msg.Write(info.VITElxer);
			msg.Write(info.LUKElxer);
			msg.WriteAllProperties(gameChar.HotKey);
			List<EquipItem> equips = GameServer.Equipped(gameChar);
			msg.Write(equips.Count);
			foreach (EquipItem item in equips)
				msg.WriteAllProperties(item);
			msg.Write(info.GuildIdx);
			if (info.GuildIdx > 0)
			{
				msg.Write(gameChar.GuildName);
				msg.Write(gameChar.GuildFlag);
			}
			msg.WriteAllProperties(gameChar.SkillInfo);
		}

		private NetOutgoingMessage _Status(int type, long charIdx)
		{
			NetOutgoingMessage message = _Begin(ProtocolRaidServer.ROOM_STATUS);
			message.Write(0);
			message.Write(type);
			message.Write(charIdx);
			return message;
		}

		private NetOutgoingMessage _Begin(int protocol)
		{
			NetOutgoingMessage message = Server.CreateMessage();
			message.Write(protocol);
			return message;
		}

		private void _SendAll(Room room, NetOutgoingMessage message)
		{
			foreach (NetConnection member in room.Members)
				Send(member, message);
		}
	}
}
