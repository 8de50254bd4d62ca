/*
 * Sends GlobalLoginProtocol's request over a real local Lidgren connection. A server peer reads
 * the fields in the order Convert wrote them, answers with a hand-built reply, and the protocol's
 * Parse must read that reply back. Both peers use the same app identifier, which Lidgren checks in
 * its handshake.
 */
using System.Threading;
using Lidgren.Network;
using Xunit;

// A protocol's request, written by its Convert, crosses the Lidgren replacement to a server-side
// reader, and the reply is read back by the same protocol's Parse.
public class ProtocolWireTests
{
    /// <summary>
    /// Waits up to 100 times for 100 ms each, about 10 s in all. Messages of other types are
    /// skipped. Returns null on timeout, which the callers' asserts then catch.
    /// </summary>
    static NetIncomingMessage _Wait(NetPeer peer, NetIncomingMessageType type)
    {
        for (int i = 0; i < 100; i++)
        {
            NetIncomingMessage msg = peer.WaitMessage(100);
            if (msg != null && msg.MessageType == type)
                return msg;
        }
        return null;
    }

    [Fact]
    public void GlobalLoginRequestAndReplyCrossTheWire()
    {
        // Port 0 lets the system pick a free port; host.Port gives the bound port after Start.
        NetServer host = new NetServer(new NetPeerConfiguration("NTales") { Port = 0 });
        host.Start();
        NetClient client = new NetClient(new NetPeerConfiguration("NTales"));
        client.Start();
        client.Connect("127.0.0.1", host.Port);
        // The first status change shows that the connection attempt has reached the client.
        Assert.NotNull(_Wait(client, NetIncomingMessageType.StatusChanged));

        GlobalLoginProtocol protocol = new GlobalLoginProtocol();
        protocol.LoginType = 4;
        protocol.ID = "guest-7";
        protocol.Email = "";
        protocol.PackageName = "pkg";
        protocol.Version = "1.0.0";
        protocol.Signature = "sig";
        NetOutgoingMessage request = client.CreateMessage();
        protocol.Convert(request);
        client.SendMessage(request, NetDeliveryMethod.ReliableOrdered);

        NetIncomingMessage received = _Wait(host, NetIncomingMessageType.Data);
        // Convert writes the login type as an int and then the ID string, in that order.
        Assert.Equal(4, received.ReadInt32());
        Assert.Equal("guest-7", received.ReadString());

        NetOutgoingMessage reply = host.CreateMessage();
        // The reply layout Parse must read: two ints, then CharInfo's properties. From this reply,
        // CharCount comes out as 1.
        reply.Write(3);
        reply.Write(1);
        server.CharInfo info = new server.CharInfo();
        info.CharIdx = 42;
        info.CharName = "Hero";
        reply.WriteAllProperties(info);
        host.SendMessage(reply, received.SenderConnection, NetDeliveryMethod.ReliableOrdered);

        protocol.Parse(_Wait(client, NetIncomingMessageType.Data));
        Assert.Equal(1, protocol.CharCount);

        client.Disconnect(string.Empty);
        host.Shutdown(string.Empty);
    }
}
