/*
 * Sends the VIP daily reward request with no body and reads nothing from the reply.
 */
using System;
using Lidgren.Network;

public class VipDailyRewardProtocol : GameProtocol
{

    public const int PROTOCOL = 182;

    public VipDailyRewardProtocol()
        : base(PROTOCOL, true)
    {
    }

    public override void Convert(NetOutgoingMessage msg)
    {
    }

    public override void Parse(NetIncomingMessage msg)
    {
    }
}
