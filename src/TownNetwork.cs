/*
 * Runs the town connection on a Lidgren client. Sends are queued and flushed once connected.
 * Incoming data packets are parsed on the receive callback into a second queue. A per-frame
 * coroutine drains that queue by calling OnComplete and recycling each packet. The coroutine works
 * only while SuccessEnterTown has set IsEntrance, and it also emits periodic move and info
 * updates.
 */
using System;
using System.Collections;

using UnityEngine;

using Lidgren.Network;

public class TownNetwork : Singleton<TownNetwork>
{
	public const int REPEAT_MYINFO_TICK = 180;
	public const int REPEAT_MYMOVE_TICK = 60;

	private NetClient _Client;

	private TownUser		cTownUser;

	private int				_nSendFrame;
	/// <summary>
	/// Both queues are used from the client's receive callback as well as from the frame coroutine
	/// and SendProtocol.
	/// </summary>
	private NetQueue<GameProtocol> _SendQueue = new NetQueue<GameProtocol>(8);
	private NetQueue<GameProtocol> _ReceivedQueue = new NetQueue<GameProtocol>(8);

	#region Property
	public string IP { get; set; }
	public int Port { get; set; }
	public int CurrentMap { get; private set; }
	public bool IsEntrance { get; private set; }
	#endregion // Property

	protected TownNetwork()
	{
		cTownUser = TownUser.Instance;

		NetPeerConfiguration config = new NetPeerConfiguration("NTales");
		config.AutoFlushSendQueue = true;
		_Client = new NetClient(config);
		System.Threading.SynchronizationContext context = new System.Threading.SynchronizationContext();
		_Client.RegisterReceivedCallback(new System.Threading.SendOrPostCallback(_ReceivedMessage), context);
		_Client.Start();

		IsEntrance = false;
		_nSendFrame = 0;
		CurrentMap = 0;
	}

	private void OnEnable()
	{
		StartCoroutine(_OnUpdate());
	}

	#region Public Method
	public void Disconnect()
	{
		_Client.Disconnect(string.Empty);
		CurrentMap = 0;
		IsEntrance = false;
		_nSendFrame = 0;
	}
	#endregion // Public Method

	#region Receive Method
	private void _ReceivedMessage(object peer)
	{
		// Each callback reads at most one message, and a null read does nothing.
		NetIncomingMessage message = _Client.ReadMessage();
		if (message != null)
		{
			switch (message.MessageType)
			{
				case NetIncomingMessageType.DebugMessage:
				case NetIncomingMessageType.WarningMessage:
				case NetIncomingMessageType.ErrorMessage:
				case NetIncomingMessageType.VerboseDebugMessage:
					{
						string text = message.ReadString();
					}
					break;
				case NetIncomingMessageType.StatusChanged:
					{
						NetConnectionStatus status = (NetConnectionStatus)message.ReadByte();
						string reason = message.ReadString();
						// A completed connect flushes whatever SendProtocol queued while
						// disconnected.
						if (status == NetConnectionStatus.Connected)
						{
							_SendMessage();
						}
					}
					break;
				case NetIncomingMessageType.Data:
					{
						int protocol = message.ReadInt32();
						// Protocol id -1 has no packet body; it triggers CheckTown and stops
						// handling.
						if (protocol == -1)
						{
							Map.Instance.CheckTown(true);
							return;
						}
						GameProtocol recvdata = ProtocolFactory.Create(protocol);
						// If the factory returns null, the message is dropped. Otherwise the
						// packet is parsed here but applied later by the frame loop.
						if (recvdata != null)
						{
							recvdata.Parse(message);
							_ReceivedQueue.Enqueue(recvdata);
						}
					}
					break;
				default:
					Console.WriteLine("Unhandled type: " + message.MessageType + " " + message.LengthBytes + " bytes");
					break;
			}

			_Client.Recycle(message);
		}
	}
	#endregion // Receive Method
	
	#region Send Method
	public void SendProtocol(GameProtocol gameProtocol)
	{
		_SendQueue.Enqueue(gameProtocol);

		// While not connected, the packet only waits in the queue; the Connected status event
		// sends it.
		if (_Client.ConnectionStatus != NetConnectionStatus.Connected)
		{
			_ConnectNetwork();
		}
		else
		{
			_SendMessage();
		}
	}

    public void ClearQueue()
    {
		_SendQueue.Clear();
		_nSendFrame = 0;
		IsEntrance = false;

		_ReceivedQueue.Clear();
    }

    private void _SendMessage()
	{
		if (_Client.ConnectionStatus != NetConnectionStatus.Connected)
		{
			return;
		}

		if (_SendQueue.Count == 0)
		{
			return;
		}

		// The count is fixed first, so packets queued during the loop wait for the next call.
		int cnt = _SendQueue.Count;
		for (int i = 0; i < cnt; i++)
		{
			GameProtocol protocol = _SendQueue.Dequeue();
			NetOutgoingMessage message = _Client.CreateMessage();
			message.Write(protocol.Protocol);
			protocol.Convert(message);
			_Client.SendMessage(message, NetDeliveryMethod.ReliableOrdered);
			_Client.FlushSendQueue();
		}
	}

	private void _ReceivedMessage()
	{
		if (_ReceivedQueue.Count == 0)
		{
			return;
		}

		// Taking the count up front leaves packets the callback adds mid-loop for the next frame.
		// Each protocol is recycled right after OnComplete, so it must not be kept.
		int cnt = _ReceivedQueue.Count;
		for (int i = 0; i < cnt; i++)
		{
			GameProtocol protocol = _ReceivedQueue.Dequeue();
			protocol.OnComplete();
			ProtocolFactory.Recycle(protocol);
		}
	}

	private void _ConnectNetwork()
	{
		// With no IP or a negative port, no connection is attempted and queued packets stay
		// queued.
		if (string.IsNullOrEmpty(IP) || Port < 0) { return; }

		_Client.Connect(IP, Port);
	}

	private IEnumerator _OnUpdate()
	{
		while (true)
		{
			yield return GameGlobal.EndFrame;

			if (IsEntrance)
			{
				_SendRepeatMyInfo();
				_SendMessage();
				_ReceivedMessage();
			}
		}
	}
	#endregion // Send Method

	#region Enter
	public void SuccessEnterTown(int mapCode)
	{
		_nSendFrame = 0;
		CurrentMap = mapCode;
		IsEntrance = true;
	}

	private void _SendRepeatMyInfo()
	{
		// Counting frames since entering, a move is sent at 60 and 120. At 180 only info is sent,
		// because the else skips the move. Moves follow at 240 and 300, and info at 360.
		_nSendFrame++;

		//모션, 상태
		if (_nSendFrame % REPEAT_MYINFO_TICK == 0)
		{
			cTownUser.SendMyInfo();
		}

		//이동경로
		else if (_nSendFrame % REPEAT_MYMOVE_TICK == 0)
		{
			cTownUser.SendMyMove();
		}
	}
    #endregion // Enter

    private void OnDestroy()
	{
		Disconnect();
	}
}
