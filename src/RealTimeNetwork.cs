/*
 * Keeps a second Lidgren connection for continuous traffic, with no request/response pairing as in
 * GameNetwork. Every queued protocol is sent at once. Every incoming data message is parsed into a
 * new or pooled protocol, queued, and completed later in Update. MapEntrance is 0 after a plain
 * disconnect and 2 after a forced one, and 1 turns on the per-frame info sends and the drop check.
 * Update does nothing else while the link is down or after 10 seconds have passed since the last
 * send without any data.
 */
using UnityEngine;
using System.Diagnostics;
using System;

using System.Threading;
using Lidgren.Network;

public class RealTimeNetwork : Singleton<RealTimeNetwork>
{
    private NetClient _Client;
    private readonly NetQueue<GameProtocol> _SendQueue = new NetQueue<GameProtocol>(8);
    /// <summary>
    /// Filled on the callback's thread-pool thread and drained in Update, so OnComplete runs on the
    /// main thread.
    /// </summary>
    private readonly NetQueue<GameProtocol> _ReceivedQueue = new NetQueue<GameProtocol>(8);
    private Stopwatch _StopWatch = new Stopwatch();//지연 시간
    private int LIMIT_WAIT_TIME = 10000;//최대 대기 시간

    protected RealTimeNetwork()
    {
        NetPeerConfiguration config = new NetPeerConfiguration("NTales");
        config.AutoFlushSendQueue = true;
        _Client = new NetClient(config);
        SynchronizationContext syncContext = new SynchronizationContext();
        // As in GameNetwork, a plain SynchronizationContext delivers callbacks on thread-pool
        // threads.
        _Client.RegisterReceivedCallback(_ReceivedMessage, syncContext);
        _Client.Start();
        MapEntrance = 0;
    }

    public string IP { get; set; }

    public int Port { get; set; }

    public int MapEntrance { get; set; }

    public void Disconnect(bool bDisconnected)
    {
        _Client.Disconnect(string.Empty);

        if(bDisconnected == true)
        {
            // 2 marks a forced disconnect; Update reacts only to 1, so the cleanup below runs once
            // per drop and not every frame.
            MapEntrance = 2;
            BattleChar.Instance.AllLeaveBattle();
            Monster.Instance.AllLeaveMonster();
        }
        else
            MapEntrance = 0;
    }

    void _ReceivedMessage(object peer)
    {
        NetIncomingMessage message = _Client.ReadMessage();
        if (message != null)
        {
            switch (message.MessageType)
            {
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
                        GameGlobal.m_bDisplayPause = false;
                        // Flushes the protocols queued while connecting; this runs on the callback
                        // thread, not in Update.
                        _SendMessage();
                    }
                    break;

                case NetIncomingMessageType.UnconnectedData:
                case NetIncomingMessageType.Data:
                    // The layout here is protocol id then body, with no key or result code as in
                    // GameNetwork; an unregistered id throws from Create.
                    int protocolID = message.ReadInt32();
                    GameProtocol gameProtocol = ProtocolFactory.Create(protocolID);
                    if (gameProtocol != null)
                    {
                        gameProtocol.Parse(message);
                        _ReceivedQueue.Enqueue(gameProtocol);
                    }
                    // Any data, whatever protocol it holds, stops the timeout clock started by the
                    // last send.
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
    public void SendProtocol(GameProtocol gameProtocol)
    {
        // No unique key is assigned and requests are not serialized; everything queued goes out
        // together.
        _SendQueue.Enqueue(gameProtocol);
        if (_Client.ConnectionStatus != NetConnectionStatus.Connected)
        {
            _ConnectNetwork();
        }
        else
        {
            _SendMessage();
        }
    }

    void _SendMessage()
    {
        if (_SendQueue.Count == 0)
            return;
        _StopWatch.Reset();
        _StopWatch.Start();//지연 측정

        // i fixes the count first, so protocols queued during the loop wait for the next call.
        for (int i = _SendQueue.Count, j = 0; j < i; j++)
        {
            GameProtocol gameProtocol = _SendQueue.Dequeue();
            NetOutgoingMessage message = _Client.CreateMessage();
            message.Write(gameProtocol.Protocol);
            gameProtocol.Convert(message);
            _Client.SendMessage(message, NetDeliveryMethod.ReliableOrdered);
            _Client.FlushSendQueue();              
        }
    }

    /// <summary>
    /// This parameterless overload runs OnComplete for each received protocol in arrival order and
    /// then returns it to ProtocolFactory. There is no result check and no OnFinish, unlike
    /// GameNetwork.
    /// </summary>
    void _ReceivedMessage()
    {
        if (_ReceivedQueue.Count == 0)
            return;
        
        for (int i = _ReceivedQueue.Count, j = 0; j < i; j++)
        {
            //응답을 받았으니 다음 프로토콜로 진행
            GameProtocol gameProtocol = _ReceivedQueue.Dequeue();

            gameProtocol.OnComplete();

            ProtocolFactory.Recycle(gameProtocol);
        }
    }

    void _ConnectNetwork()
    {
        if (string.IsNullOrEmpty(this.IP) || this.Port < 0)
            return;
        // Unlike GameNetwork, no clock is started here, so a connect attempt that never completes
        // does not raise the retry popup.
        _Client.Connect(this.IP, this.Port);
                   
    }

    void _ShowRetryPopup() {
        GameGlobal.m_bDisplayPause = true;
        var popup = PopupController.Instance.AppendPopup<RetryNetworkPopup>("prefabs/popup/etc/retry_network_popup");
        popup.AddListener((result) => {
            // This only reconnects; the pause flag is cleared by the Connected status in the
            // receive callback.
            _ConnectNetwork();
        });
    }

    void Update()
    {
        // While disconnected with MapEntrance at 1, Disconnect(true) sets it to 2, so the cleanup
        // happens once; nothing is sent or completed while the link is down.
        if(_Client.ConnectionStatus != NetConnectionStatus.Connected) {
            if(MapEntrance == 1) {
                Disconnect(true);
            }
        }
        else if(_StopWatch.IsRunning && _StopWatch.ElapsedMilliseconds > LIMIT_WAIT_TIME) {
            //10초가 지났을 경우 네트워크 재접속
            _StopWatch.Stop();
            // A timeout also counts as forced, so battle characters and monsters are cleared
            // before the popup appears.
            Disconnect(true);
            _ShowRetryPopup();
        }
        else {
            // Order each frame: repeat info, then the flush of the send queue, then completion of
            // received protocols.
            _SendRepeatInfo();
            _SendMessage();
            _ReceivedMessage();
        }
    }

    void _SendRepeatInfo()
    {
        // Both calls below run on every frame while MapEntrance is 1.
        if (MapEntrance != 1)
            return;
        Hero.Instance.SendRaidMyInfo();

        CharSummon.Instance.SendRaidSummonInfo();

    }
}
