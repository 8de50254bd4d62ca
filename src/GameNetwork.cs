using Lidgren.Network;
using System;
using System.Diagnostics;
using System.Threading;

/// <summary>
/// Sends one request at a time: a new one leaves _SendQueue only after the reply to
/// _CurrentProtocol has been handled in Update.
/// </summary>
public class GameNetwork : Singleton<GameNetwork> {
    private NetClient _Client;
    private readonly NetQueue<GameProtocol> _SendQueue = new NetQueue<GameProtocol>(8);
    private GameProtocol _CurrentProtocol = null;//현재 진행중인 프로토콜
    /// <summary>
    /// Holds the request that timed out, so that after reconnecting it is sent again before
    /// anything still in _SendQueue.
    /// </summary>
    private GameProtocol _WaitProtocol = null;//타임 아웃으로 인한 대기
    private bool _IsReceived;//응답이 왔는지
    private bool _IsSendMessage;
    private Stopwatch _StopWatch = new Stopwatch();//지연 시간
    /// <summary>
    /// Milliseconds. It bounds both the wait for a reply and the wait for a connection, because
    /// _ConnectNetwork also starts _StopWatch.
    /// </summary>
    private int LIMIT_WAIT_TIME = 10000;//최대 대기 시간
    /// <summary>
    /// Starts at 1 and goes up by one per SendProtocol call; it is written first in each request
    /// and read back first from each reply.
    /// </summary>
    int UniqueKey;//구별키

    ProgressController _ProgressController = null;

	protected GameNetwork ()
	{
        _ProgressController = Singleton<ProgressController>.Instance;

		//Protocol 정보를 초기화
		ProtocolFactory.Initilize();

		NetPeerConfiguration config = new NetPeerConfiguration("NTales");
		config.AutoFlushSendQueue = true;
        _Client = new NetClient(config);
        // A plain SynchronizationContext posts the callback to the thread pool, not to Unity's
        // main thread, so the callback only sets flags and queues actions for Update.
        SynchronizationContext syncContext = new SynchronizationContext();
        _Client.RegisterReceivedCallback(_ReceivedMessage, syncContext);
        _Client.Start();
        UniqueKey = 1;

        _IsReceived = false;
        _IsSendMessage = false;
    }

    public string IP { get; set; }

    public int Port { get; set; }

    public void Disconnect() {
        _Client.Disconnect(string.Empty);
    }

    static readonly NetQueue<Action> _ExecuteError = new NetQueue<Action>();
    void _ReceivedMessage(object peer) {
        NetIncomingMessage message = _Client.ReadMessage();
        if(message != null) {
            switch(message.MessageType) {
                case NetIncomingMessageType.VerboseDebugMessage:
                case NetIncomingMessageType.DebugMessage:
                case NetIncomingMessageType.WarningMessage:
                case NetIncomingMessageType.ErrorMessage:
                    var text = message.ReadString();
                    break;

                case NetIncomingMessageType.StatusChanged:
                    NetConnectionStatus status = (NetConnectionStatus)message.ReadByte();
                    string reason = message.ReadString();
                    if(status == NetConnectionStatus.Connected) {
                        // Sending is put off to Update, which also clears the pause set by the
                        // retry popup.
                        _IsSendMessage = true;
                        //네트워크 연결 완료.
                    }
                    break;

                case NetIncomingMessageType.UnconnectedData:
                case NetIncomingMessageType.Data:
                    // A reply that arrives with no request in flight (for example after a timeout
                    // cleared it) is dropped here, before Recycle, so that message is not
                    // recycled.
                    if(_CurrentProtocol == null)
                        return;
                    // The key is read only to be quoted in the parse error; it is not compared
                    // with the one sent.
                    int uniqueKey = message.ReadInt32();
                    int result = message.ReadInt32();
                    // Result is stored before parsing, and Update runs OnComplete only when it is
                    // 0.
                    _CurrentProtocol.Result = result;
                    try {
                        if(result != 0) {
                            // The error handler shows popups and touches scene objects, so it is
                            // queued and run on Update's thread.
                            _ExecuteError.Enqueue(() => { NetworkError.OnProcess(result); });
                        }
                        else {
                            _CurrentProtocol.Parse(message);
                        }
                    }
                    catch(Exception e) {
                        throw new Exception("Network pasing 오류!! : " + uniqueKey);
                    }
                    // Set only after parsing, so Update never completes a half-read reply.
                    _IsReceived = true;
                    _StopWatch.Stop();
                    break;
                default:
                    Console.WriteLine("Unhandled type: " + message.MessageType + " " + message.LengthBytes + " bytes");
                    break;
            }
            _Client.Recycle(message);
        }
    }

    /// <summary>
    /// 프로토콜 전송
    /// </summary>
    public void SendProtocol(GameProtocol gameProtocol) {
        if(gameProtocol.IsProgress)
            _ProgressController.Show();

        // The key is handed out when the request is queued, so keys stay in queue order even if a
        // timed-out request is resent later.
        gameProtocol.UniqueKey = UniqueKey++;
        _SendQueue.Enqueue(gameProtocol);
        // When the link is not up, the request waits in the queue until the Connected status makes
        // Update call _SendMessage.
        if(_Client.ConnectionStatus != NetConnectionStatus.Connected) {
            _ConnectNetwork();
        }
        else {
            // While another request is in flight, this one waits. Update sends it after the
            // current reply has been handled.
            if(_CurrentProtocol == null)
                _SendMessage();
        }
    }
    void _SendMessage() {
        if(_CurrentProtocol != null)
            return;
        // A request that timed out goes ahead of the queue, so order is kept across a reconnect.
        if(_WaitProtocol != null) {
            _CurrentProtocol = _WaitProtocol;
            _WaitProtocol = null;
        }
        else
            _CurrentProtocol = _SendQueue.Dequeue();
        if(_CurrentProtocol != null) {
            _StopWatch.Reset();
            _StopWatch.Start();//지연 측정


            NetOutgoingMessage message = _Client.CreateMessage();
            // Wire layout: unique key, protocol id, then the fields written by Convert.
            message.Write(_CurrentProtocol.UniqueKey);
            message.Write(_CurrentProtocol.Protocol);
            _CurrentProtocol.Convert(message);
            _Client.SendMessage(message, NetDeliveryMethod.ReliableOrdered);
            _Client.FlushSendQueue();

            // The spinner follows the request now in flight. It is hidden when the queue is empty.
            if(_CurrentProtocol.IsProgress)
                _ProgressController.Show();
            else
                _ProgressController.Hide();
        }
        else
            _ProgressController.Hide();
    }

    void _ConnectNetwork() {
        // Without an address or with a negative port, nothing is attempted and the stopwatch does
        // not start, so no timeout popup follows.
        if(string.IsNullOrEmpty(this.IP) || this.Port < 0)
            return;
        _StopWatch.Reset();
        _StopWatch.Start();
        _Client.Connect(this.IP, this.Port);

    }

    void _ShowRetryPopup() {
        GameGlobal.m_bDisplayPause = true;
        _ProgressController.Hide();
        var popup = PopupController.Instance.AppendPopup<RetryNetworkPopup>("prefabs/popup/etc/retry_network_popup");
        // Any answer in the popup reconnects. The pending request is sent again once Connected
        // arrives.
        popup.AddListener((result) => {
            _ProgressController.Show();
            _ConnectNetwork();
        });
    }

    void Update() {
        if(_IsSendMessage) {
            //네트워크 메시지 전송
            _SendMessage();
            _IsSendMessage = false;
            GameGlobal.m_bDisplayPause = false;
        }
        else if(_StopWatch.IsRunning && _StopWatch.ElapsedMilliseconds > LIMIT_WAIT_TIME) {
            //10초가 지났을 경우 네트워크 재접속
            _StopWatch.Stop();
            // The request is kept for resend and not recycled, and its late reply is dropped
            // because _CurrentProtocol is null.
            _WaitProtocol = _CurrentProtocol;
            _CurrentProtocol = null;
            Disconnect();
            _ShowRetryPopup();
        }
        else {
            // Queued error handlers run before the reply is completed, so the error popup appears
            // before OnFinish.
            while(_ExecuteError.Count > 0) {
                _ExecuteError.Dequeue()();
            }

            //응답을 받았다면
            if(!_IsReceived)
                return;
            //진행중인 프로토콜이 없다면
            if(_CurrentProtocol == null)
                return;

            //응답을 받았으니 다음 프로토콜로 진행
            GameProtocol gameProtocol = _CurrentProtocol;
            _CurrentProtocol = null;
            // Cleared before OnComplete: a request that OnComplete sends may be answered (on the
            // receive thread) before this method ends.
            _IsReceived = false;
            // A failed request skips OnComplete but still gets OnFinish and is recycled.
            if(gameProtocol.Result == 0) {
                try {
                    gameProtocol.OnComplete();
                }
                catch(System.Exception e) {
                    // An exception in OnComplete is caught, so the queue keeps moving and the
                    // spinner is not left up.
                    _ProgressController.Hide();
                    //ex : 패킷 에러났을때 크래쉬방지.
                }
            }
            gameProtocol.OnFinish();
            ProtocolFactory.Recycle(gameProtocol);
            gameProtocol = null;
            // Moves on to the next queued request straight away, in the same frame.
            _SendMessage();
        }
    }

    void OnDestroy() {
        Disconnect();
    }

}
