/*
 * Lidgren client for chat protocols. SendProtocol queues a GameProtocol and either connects or
 * sends at once; when the status turns Connected, everything queued is flushed. Incoming data
 * messages are built by ProtocolFactory, parsed, and queued. Update, while connected, sends any
 * pending items, then runs OnComplete on each received one and recycles it. A stopwatch starts on
 * each send and stops on any data message. If Update finds it running past the limit, it
 * disconnects.
 */
using System.Diagnostics;
using System.Threading;
using Lidgren.Network;
using UnityEngine;

public class ChatNetwork : Singleton<ChatNetwork>
{
	private NetClient						_Client;
	private NetQueue<GameProtocol>			_SendQueue		= new NetQueue<GameProtocol>( 8 );
	private NetQueue<GameProtocol>			_ReceivedQueue	= new NetQueue<GameProtocol>( 8 );
	private Stopwatch						_StopWatch		= new Stopwatch();
	
	/// <summary>
	/// Milliseconds allowed between a send and the next data message before Update disconnects.
	/// </summary>
	private int								LIMIT_WAIT_TIME		= 5000;

	protected ChatNetwork()
	{
		NetPeerConfiguration config		= new NetPeerConfiguration( "NTales" );
		config.AutoFlushSendQueue		= true;

		_Client							= new NetClient( config );
		SynchronizationContext context	= new SynchronizationContext();
		// Each callback invocation reads at most one message through ReadMessage.
		_Client.RegisterReceivedCallback( new SendOrPostCallback( _ReceivedMessage ), context );
		_Client.Start();
	}
	
	public string IP		{ get; set; }					// 서버 주소
	public int Port			{ get; set; }					// 포트 번호
	
	public void Disconnect()							// 연결 끊기
	{
		_Client.Disconnect( string.Empty );		
	}
	
	private void _ReceivedMessage( object peer )		// 데이터 받기
	{
		NetIncomingMessage message	= _Client.ReadMessage();
		
		if ( message == null )
		{
			return;
		}
		
		switch ( message.MessageType )
		{
			case NetIncomingMessageType.VerboseDebugMessage :
			case NetIncomingMessageType.DebugMessage :
			case NetIncomingMessageType.WarningMessage :
			case NetIncomingMessageType.ErrorMessage :
				
				string log = message.ReadString();
				break;
			
			case NetIncomingMessageType.StatusChanged :
				
				NetConnectionStatus status = ( NetConnectionStatus )message.ReadByte();
				string reason = message.ReadString();
				if ( status == NetConnectionStatus.Connected )
				{
					// Sends what was queued while the connection was still being made.
					_SendMessage();
				}
		
				break;
			
			case NetIncomingMessageType.Data :
			
				int protocol		= message.ReadInt32();
				
				// This path returns before Recycle, and the message is not queued.
				if ( protocol == -1 )
				{
					// 서버 재시작 또는 타임아웃으로 인한 연결 끊김
					ChattingManager.Instance.Login();
					return;
				}
				
				GameProtocol received = ProtocolFactory.Create( protocol );
				if ( received != null )
				{
					received.Parse( message );
					_ReceivedQueue.Enqueue( received );
				}

				// Any data message stops the timer, not just a reply to a specific send.
				_StopWatch.Stop();
				break;
			
			default:
				
				break;
		}
			
		_Client.Recycle( message );
	}
	
	public void SendProtocol( GameProtocol gameProtocol )	// 데이터 보내기
	{
		_SendQueue.Enqueue( gameProtocol );
		
		if ( _Client.ConnectionStatus != NetConnectionStatus.Connected )
		{
			_ConnectNetwork();
		}
		else
		{
			_SendMessage();
		}
	}
	
	private void _SendMessage()
	{
		if ( _SendQueue.Count == 0 )
		{
			return;
		}
		
		_StopWatch.Reset();
		_StopWatch.Start();
		
		// The count is captured first, so only the items queued when the loop starts are sent in
		// this call.
		int size		= _SendQueue.Count;
				
		for ( int i = 0; i < size; ++i )
		{
			GameProtocol gameProtocol		= _SendQueue.Dequeue();
			NetOutgoingMessage message		= _Client.CreateMessage();
			
			// Wire layout is the protocol id as an int, then the body from Convert. The receive
			// side mirrors this by reading Int32 before ProtocolFactory.Create.
			message.Write( gameProtocol.Protocol );
			gameProtocol.Convert( message );

			_Client.SendMessage( message, NetDeliveryMethod.ReliableOrdered );
			_Client.FlushSendQueue();
		}
	}
	
	private void _ReceivedMessage()
	{
		if ( _ReceivedQueue.Count == 0 )
		{
			return;
		}
		
		int size = _ReceivedQueue.Count;
		
		for ( int i = 0; i < size; ++i )
		{
			GameProtocol gameProtocol		= _ReceivedQueue.Dequeue();
			gameProtocol.OnComplete();

			ProtocolFactory.Recycle( gameProtocol );
		}
	}
	
	private void _ConnectNetwork()
	{
		// With no IP or a negative port nothing connects, and the queued protocol waits for a
		// later call.
		if ( string.IsNullOrEmpty( IP ) || Port < 0 )
		{
			return;
		}
		
		_Client.Connect( IP, Port );
	}

	private void Update()
	{
		// While not connected, neither the timeout check nor the queues are processed.
		bool isConCheck	= ( _Client.ConnectionStatus != NetConnectionStatus.Connected );
		
		if ( isConCheck )
		{
			return;
		}
	
		if ( _StopWatch.IsRunning && _StopWatch.ElapsedMilliseconds > LIMIT_WAIT_TIME )
		{
			_StopWatch.Stop();
			Disconnect();
			return;
		}

		_SendMessage();	
		_ReceivedMessage();
	}

	private void OnDestroy()
	{
		Disconnect();
	}
}
