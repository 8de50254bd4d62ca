using System.Collections.Generic;
using Lidgren.Network;

namespace server
{
    /// <summary>
    /// One raid object's state as the raid server relays it (1007): who it is (kind 0 character,
    /// 1 monster, 2 summon), where it is, what it does, and the damage it dealt since the last send.
    /// </summary>
    public class RaidUserInfo
    {
        public RaidUserInfo() { }

        public virtual int UserKind
        { get; set; }
        public virtual long UserID
        { get; set; }
        public virtual int XPos
        { get; set; }
        public virtual int YPos
        { get; set; }
        public virtual int Action
        { get; set; }
        public virtual int SkillNo
        { get; set; }
        public virtual int Angle
        { get; set; }

        public List<RaidDamage> DmgInfo = new List<RaidDamage>();

        public void Memset()
        {
            UserKind    = 0;
            UserID      = 0;
            XPos        = 0;
            YPos        = 0;
            Action      = 0;
            SkillNo     = 0;
            Angle       = 0;
            DmgInfo.Clear();
        }

        /// <summary>
        /// Sets the position and action to send. Damage added with CopyToDamage is kept.
        /// </summary>
        public void CopyToInfo(int kind, long id, int x, int y, int action, int skillNo, int angle)
        {
            UserKind    = kind;
            UserID      = id;
            XPos        = x;
            YPos        = y;
            Action      = action;
            SkillNo     = skillNo;
            Angle       = angle;
        }

        /// <summary>
        /// Adds one hit on a target (kind 0 character, 1 monster) to the next send.
        /// </summary>
        public void CopyToDamage(int targetKind, long targetID, int dmgKind, int dmgValue)
        {
            RaidDamage dmg  = new RaidDamage();
            dmg.TargetKind  = targetKind;
            dmg.TargetID    = targetID;
            dmg.DmgKind     = dmgKind;
            dmg.DmgValue    = dmgValue;
            DmgInfo.Add(dmg);
        }

        /// <summary>
        /// Kind and counts are one byte, positions two. The damage list is sent once and then
        /// cleared, so each hit reaches the server a single time.
        /// </summary>
        public void InfoWrite(NetOutgoingMessage msg)
        {
            msg.Write((byte)UserKind);
            msg.Write(UserID);
            msg.Write((short)XPos);
            msg.Write((short)YPos);
            msg.Write((byte)Action);
            msg.Write(SkillNo);
            msg.Write((short)Angle);
            msg.Write((byte)DmgInfo.Count);
            for (int i = 0; i < DmgInfo.Count; i++)
            {
                DmgInfo[i].InfoWrite(msg);
            }
            DmgInfo.Clear();
        }

        public void InfoRead(NetIncomingMessage msg)
        {
            UserKind    = msg.ReadByte();
            UserID      = msg.ReadInt64();
            XPos        = msg.ReadInt16();
            YPos        = msg.ReadInt16();
            Action      = msg.ReadByte();
            SkillNo     = msg.ReadInt32();
            Angle       = msg.ReadInt16();
            DmgInfo.Clear();
            int count   = msg.ReadByte();
            for (int i = 0; i < count; i++)
            {
                RaidDamage dmg = new RaidDamage();
                dmg.InfoRead(msg);
                DmgInfo.Add(dmg);
            }
        }
    }

    /// <summary>
    /// One hit carried in RaidUserInfo.DmgInfo.
    /// </summary>
    public class RaidDamage
    {
        public RaidDamage() { }

        public virtual int TargetKind
        { get; set; }
        public virtual long TargetID
        { get; set; }
        public virtual int DmgKind
        { get; set; }
        public virtual int DmgValue
        { get; set; }

        public void InfoWrite(NetOutgoingMessage msg)
        {
            msg.Write((byte)TargetKind);
            msg.Write(TargetID);
            msg.Write((byte)DmgKind);
            msg.Write(DmgValue);
        }

        public void InfoRead(NetIncomingMessage msg)
        {
            TargetKind  = msg.ReadByte();
            TargetID    = msg.ReadInt64();
            DmgKind     = msg.ReadByte();
            DmgValue    = msg.ReadInt32();
        }
    }

    /// <summary>
    /// A target's HP after damage, from the raid server (1016), read with ReadAllProperties.
    /// TargetKind 1 is a monster.
    /// </summary>
    public class RaidHPInfo
    {
        public RaidHPInfo() { }

        public virtual int TargetKind
        { get; set; }
        public virtual long TargetID
        { get; set; }
        public virtual int CurHP
        { get; set; }
    }
}
