/*
 * Claims a PVP or pet-battle play reward by type. It reads back the current guild medal total,
 * posts a guild history entry for the reward kind, and applies that total to GuildManager.
 */
using System;
using Lidgren.Network;

public class ReceivePlayRewardProtocol : GameProtocol
{
    public const int PROTOCOL = 146;

    public const int TYPE_PVP = 1;
    public const int TYPE_PETBATTLE = 2;
    
    int _CurrentMedal = 0;

    public ReceivePlayRewardProtocol()
        : base(PROTOCOL, true)
    {
    }

    public int Type { get; set; }

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Type);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        _CurrentMedal = msg.ReadInt32();
    }

    public override void OnComplete()
    {
        // Any type other than TYPE_PVP, not only TYPE_PETBATTLE, posts the pet-battle history
        // entry.
        if (Type == TYPE_PVP)
            ChattingManager.Instance.SendGuildHistory(DataOffset.GUILD_REWARD_PVP, 1);
        else
            ChattingManager.Instance.SendGuildHistory(DataOffset.GUILD_REWARD_PETBATTLE, 1);

        GuildManager.Instance.SetApplyGuildMedal(_CurrentMedal);
    }
}
