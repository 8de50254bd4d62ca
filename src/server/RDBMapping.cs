/*
 * Data records covering users, characters, pets, rewards, posts, towers, guilds, missions,
 * payments, skills and timers, each a set of virtual auto-properties with an empty-bodied or
 * near-empty parameterless constructor. Several types override Equals and GetHashCode so two
 * instances count as the same when a pair of key properties match; the hash comes from those two
 * values joined by a bar into a string. The other types keep reference equality. PetItem is the
 * only constructor that sets a value, starting Lev at 1. Until assigned, every other int is 0,
 * every long is 0, every DateTime is DateTime.MinValue and every string is null.
 */
using System;
using UnityEngine;

namespace server
{
    /// <summary>
    /// No equality override, so two instances with the same UserIdx are still different objects to
    /// Equals and to hashed collections.
    /// </summary>
    public class UserInfo
    {
        public UserInfo() { }

        public virtual long UserIdx
        { get; set; }
        public virtual int Slot
        { get; set; }
        public virtual int Developer
        { get; set; }
    }

    /// <summary>
    /// IsAmount, IsAmountReward and AmountEnd come in three numbered groups. The Secret and Limited
    /// pairs of Today and LastReward likewise each come in three numbered copies. Code handling one
    /// copy reaches the others only by naming each property. The constructor assigns nothing, so
    /// RewardInit, AmountEnd, AmountEnd2, AmountEnd3 and GlobalStart all start at
    /// DateTime.MinValue.
    /// </summary>
    public class Reward
    {
        public Reward() { }

        public virtual long CharIdx
        { get; set; }
        public virtual DateTime RewardInit
        { get; set; }
        public virtual int Today
        { get; set; }
        public virtual int LastReward
        { get; set; }
        public virtual int Lev
        { get; set; }
        public virtual int IsAmount
        { get; set; }
        public virtual int IsAmountReward
        { get; set; }
        public virtual DateTime AmountEnd
        { get; set; }
        public virtual int BossPetToday
        { get; set; }
        public virtual int BossPetLastReward
        { get; set; }
        public virtual int IsAmount2
        { get; set; }
        public virtual int IsAmountReward2
        { get; set; }
        public virtual DateTime AmountEnd2
        { get; set; }
        public virtual int IsAmount3
        { get; set; }
        public virtual int IsAmountReward3
        { get; set; }
        public virtual DateTime AmountEnd3
        { get; set; }
        public virtual int SecretToday1
        { get; set; }
        public virtual int SecretLastReward1
        { get; set; }
        public virtual int SecretToday2
        { get; set; }
        public virtual int SecretLastReward2
        { get; set; }
        public virtual int SecretToday3
        { get; set; }
        public virtual int SecretLastReward3
        { get; set; }
        public virtual int LimitedToday1
        { get; set; }
        public virtual int LimitedLastReward1
        { get; set; }
        public virtual int LimitedToday2
        { get; set; }
        public virtual int LimitedLastReward2
        { get; set; }
        public virtual int LimitedToday3
        { get; set; }
        public virtual int LimitedLastReward3
        { get; set; }
        public virtual DateTime GlobalStart
        { get; set; }
        public virtual int GlobalToday
        { get; set; }
        public virtual int GlobalReward
        { get; set; }
    }

    /// <summary>
    /// Identity is the pair CharIdx and Code. cnt takes no part in Equals or GetHashCode, so two
    /// items differing only in cnt are equal, and a HashSet keeps just one of them.
    /// </summary>
    public class FuncItem
    {
        public FuncItem() { }

        public virtual long CharIdx
        { get; set; }
        public virtual int Code
        { get; set; }
        public virtual int cnt
        { get; set; }

        /// <summary>
        /// The as cast yields null for a null argument or one that is not a FuncItem, and the first
        /// check turns that into false. The reference check is a shortcut that skips the key
        /// comparison when both sides are the same object.
        /// </summary>
        public override bool Equals(object obj)
        {
            FuncItem _obj = obj as FuncItem;
            if (object.ReferenceEquals(null, _obj))
            {
                return false;
            }
            if (object.ReferenceEquals(this, _obj))
            {
                return true;
            }
            return CharIdx == _obj.CharIdx && Code == _obj.Code;
        }

        /// <summary>
        /// Joins the key as text: CharIdx 42 and Code 7 give "42|7". The bar keeps the pairs 1, 23
        /// and 12, 3 apart as "1|23" and "12|3". Equal keys always produce equal strings and so
        /// equal hashes, matching Equals. Changing CharIdx or Code while the object is inside a
        /// hashed collection leaves it filed under the old hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (CharIdx + "|" + Code).GetHashCode();
        }
    }

    /// <summary>
    /// Same key pair and equality rules as FuncItem, with cnt again outside the key.
    /// </summary>
    public class PetFood
    {
        public PetFood() { }

        public virtual long CharIdx
        { get; set; }
        public virtual int Code
        { get; set; }
        public virtual int cnt
        { get; set; }

        /// <summary>
        /// Null or non-PetFood arguments give false. Otherwise only CharIdx and Code are compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            PetFood _obj = obj as PetFood;
            if (object.ReferenceEquals(null, _obj))
            {
                return false;
            }
            if (object.ReferenceEquals(this, _obj))
            {
                return true;
            }
            return CharIdx == _obj.CharIdx && Code == _obj.Code;
        }

        public override int GetHashCode()
        {
            return (CharIdx + "|" + Code).GetHashCode();
        }
    }

    /// <summary>
    /// No equality override, so each instance is distinct to Equals even with the same CharIdx and
    /// Quest.
    /// </summary>
    public class QuestInfo
    {
        public QuestInfo() { }

        public virtual long CharIdx
        { get; set; }
        public virtual int Quest
        { get; set; }
        public virtual int Count
        { get; set; }
        public virtual int State
        { get; set; }
    }

    /// <summary>
    /// Holds no owner index at all, only counters and values plus StartTime, which is
    /// DateTime.MinValue until assigned.
    /// </summary>
    public class KillMonsterInfo
    {
        public KillMonsterInfo() { }

        public virtual int MonCount
        { get; set; }
        public virtual int MonLevel
        { get; set; }
        public virtual int OriExp
        { get; set; }
        public virtual int AddExp
        { get; set; }
        public virtual int DmgCnt
        { get; set; }
        public virtual int DmgValue
        { get; set; }
        public virtual int AtkCnt
        { get; set; }
        public virtual int AtkValue
        { get; set; }
        public virtual int CriCnt
        { get; set; }
        public virtual int MissCnt
        { get; set; }
        public virtual int RecoveryHP
        { get; set; }
        public virtual int RecoveryMP
        { get; set; }
        public virtual DateTime StartTime
        { get; set; }
    }

    public class PetItem
    {
        /// <summary>
        /// Lev starts at 1 rather than 0. Exp, Grade, Enchant, EnExp and Transcend start at 0 and
        /// RegTime at DateTime.MinValue.
        /// </summary>
        public PetItem() 
        {
            this.Lev = 1;
        }

        public virtual long CharIdx
        { get; set; }
        public virtual long Idx
        { get; set; }
        public virtual int Code
        { get; set; }
        public virtual int Lev
        { get; set; }
        public virtual int Exp
        { get; set; }
        public virtual int Grade
        { get; set; }
        public virtual int Enchant
        { get; set; }
        public virtual int EnExp
        { get; set; }
        public virtual int Transcend
        { get; set; }
        public virtual DateTime RegTime
        { get; set; }
    }

    /// <summary>
    /// Mixes counts with two DateTime values. Guild is a DateTime here, whereas GuildMember.Guild
    /// is a long, so the same name carries different types in the two records.
    /// </summary>
    public class Number
    {
        public Number() { }

        public virtual long CharIdx
        { get; set; }
        public virtual int SendCheerUp
        { get; set; }
        public virtual int RecvCheerUp
        { get; set; }
        public virtual DateTime InitTime
        { get; set; }
        public virtual DateTime Guild
        { get; set; }
        public virtual int ReqFriend
        { get; set; }
        public virtual int SeedRewardCnt
        { get; set; }
    }

    /// <summary>
    /// EnterAt and ExpiredAt are independent properties, and nothing here keeps ExpiredAt later
    /// than EnterAt.
    /// </summary>
    public class BattleEnterReward
    {
        public BattleEnterReward() { }

        public virtual long CharIdx
        { get; set; }
        public virtual int BattleType
        { get; set; }
        public virtual long EnemyCharIdx
        { get; set; }
        public virtual int EnemyCharPower
        { get; set; }
        public virtual int WinLose
        { get; set; }
        public virtual int Exp
        { get; set; }
        public virtual int Gold
        { get; set; }
        public virtual int ItemCode
        { get; set; }
        public virtual int ItemCount
        { get; set; }
        public virtual DateTime EnterAt
        { get; set; }
        public virtual DateTime ExpiredAt
        { get; set; }
    }

    /// <summary>
    /// Title is an int, not text. AddOption is the only string and stays null until set.
    /// </summary>
    public class PostInfo
    {
        public PostInfo() { }

        public virtual long Idx
        { get; set; }
        public virtual long CharIdx
        { get; set; }
        public virtual int Type
        { get; set; }
        public virtual int Title
        { get; set; }
        public virtual int Code
        { get; set; }
        public virtual int Cnt
        { get; set; }
        public virtual int ItemEnd
        { get; set; }
        public virtual DateTime RegTime
        { get; set; }
        public virtual DateTime EndTime
        { get; set; }
        public virtual string AddOption
        { get; set; }
    }

    /// <summary>
    /// Carries both UserIdx and CharIdx, with no equality override, so instances compare by
    /// reference.
    /// </summary>
    public class Tower
    {
        public Tower() { }

        public virtual long UserIdx
        { get; set; }
        public virtual long CharIdx
        { get; set; }
        public virtual int Token
        { get; set; }
        public virtual int BScore
        { get; set; }
        public virtual int BFloor
        { get; set; }
        public virtual DateTime Init
        { get; set; }
    }

    /// <summary>
    /// No index or key properties, only four int values.
    /// </summary>
    public class TowerClearInfo
    {
        public TowerClearInfo() { }

        public virtual int Score
        { get; set; }
        public virtual int Gold
        { get; set; }
        public virtual int ItemCode
        { get; set; }
        public virtual int ItemCnt
        { get; set; }
    }

    /// <summary>
    /// MaxUser, NowUser and WaitUser are stored independently, and nothing in this class keeps
    /// NowUser at or below MaxUser.
    /// </summary>
    public class Guild
    {
        public Guild() { }

        public virtual long Idx
        { get; set; }
        public virtual long Master
        { get; set; }
        public virtual string Name
        { get; set; }
        public virtual string MasterName
        { get; set; }
        public virtual string Notice
        { get; set; }
        public virtual int Lev
        { get; set; }
        public virtual int Exp
        { get; set; }
        public virtual int Skill
        { get; set; }
        public virtual DateTime RegTime
        { get; set; }
        public virtual int Flag
        { get; set; }
        public virtual int JoinType
        { get; set; }
        public virtual int MaxUser
        { get; set; }
        public virtual int NowUser
        { get; set; }
        public virtual int WaitUser
        { get; set; }
        public virtual int BattleScore
        { get; set; }
        public virtual int LevScore
        { get; set; }
        public virtual int Medal
        { get; set; }
    }

    /// <summary>
    /// Identity is the pair Guild and CharIdx, where Guild is a long. Position, Medal, Score,
    /// Attend and RegTime do not affect equality.
    /// </summary>
    public class GuildMember
    {
        public GuildMember() { }

        public virtual long Guild
        { get; set; }
        public virtual long CharIdx
        { get; set; }
        public virtual int Position
        { get; set; }
        public virtual int Medal
        { get; set; }
        public virtual int Score
        { get; set; }
        public virtual DateTime Attend
        { get; set; }
        public virtual DateTime RegTime
        { get; set; }

        /// <summary>
        /// Same null, type and reference checks as FuncItem.Equals, then compares Guild and
        /// CharIdx.
        /// </summary>
        public override bool Equals(object obj)
        {
            GuildMember _obj = obj as GuildMember;
            if (object.ReferenceEquals(null, _obj))
            {
                return false;
            }
            if (object.ReferenceEquals(this, _obj))
            {
                return true;
            }
            return Guild == _obj.Guild && CharIdx == _obj.CharIdx;
        }

        public override int GetHashCode()
        {
            // Example: Guild 5 and CharIdx 900 hash the string "5|900", as any other member with
            // the same two values would.
            return (Guild + "|" + CharIdx).GetHashCode();
        }
    }

    /// <summary>
    /// Key is GuildIdx and SkillCode, with SkillLevel left out. A hashed set therefore holds at
    /// most one entry per guild and skill pair whatever its level.
    /// </summary>
    public class GuildSkill
    {
        public GuildSkill() { }

        public virtual long GuildIdx
        { get; set; }
        public virtual int SkillCode
        { get; set; }
        public virtual int SkillLevel
        { get; set; }
        public virtual DateTime RegTime
        { get; set; }

        public override bool Equals(object obj)
        {
            GuildSkill _obj = obj as GuildSkill;
            if (object.ReferenceEquals(null, _obj))
            {
                return false;
            }
            if (object.ReferenceEquals(this, _obj))
            {
                return true;
            }
            return GuildIdx == _obj.GuildIdx && SkillCode == _obj.SkillCode;
        }

        public override int GetHashCode()
        {
            return (GuildIdx + "|" + SkillCode).GetHashCode();
        }
    }

    /// <summary>
    /// Key is Guild and Furniture. Type and Position are left out, so an instance with a changed
    /// Position still equals one holding the old Position.
    /// </summary>
    public class GuildFurniture
    {
        public GuildFurniture() { }

        public virtual long Guild
        { get; set; }
        public virtual int Furniture
        { get; set; }
        public virtual int Type
        { get; set; }
        public virtual int Position
        { get; set; }
        public virtual DateTime RegTime
        { get; set; }

        public override bool Equals(object obj)
        {
            GuildFurniture _obj = obj as GuildFurniture;
            if (object.ReferenceEquals(null, _obj))
            {
                return false;
            }
            if (object.ReferenceEquals(this, _obj))
            {
                return true;
            }
            return Guild == _obj.Guild && Furniture == _obj.Furniture;
        }

        public override int GetHashCode()
        {
            return (Guild + "|" + Furniture).GetHashCode();
        }
    }

    /// <summary>
    /// Key is Guild and Theme. Position and RegTime are outside it, following the same pattern as
    /// GuildFurniture.
    /// </summary>
    public class GuildTheme
    {
        public GuildTheme() { }

        public virtual long Guild
        { get; set; }
        public virtual int Theme
        { get; set; }
        public virtual int Position
        { get; set; }
        public virtual DateTime RegTime
        { get; set; }

        public override bool Equals(object obj)
        {
            GuildTheme _obj = obj as GuildTheme;
            if (object.ReferenceEquals(null, _obj))
            {
                return false;
            }
            if (object.ReferenceEquals(this, _obj))
            {
                return true;
            }
            return Guild == _obj.Guild && Theme == _obj.Theme;
        }

        public override int GetHashCode()
        {
            return (Guild + "|" + Theme).GetHashCode();
        }
    }

    /// <summary>
    /// No equality override despite holding two guild indexes, so two instances with identical
    /// values remain unequal.
    /// </summary>
    public class GuildBattle
    {
        public GuildBattle() { }

        public virtual long GuildIdx
        { get; set; }
        public virtual long EnemyGuildIdx
        { get; set; }
        public virtual DateTime BattleTime
        { get; set; }
    }

    /// <summary>
    /// Key is GuildIdx and EnemyCharIdx only. MemberCharIdx, EnemyGuildIdx and BattleTime fall
    /// outside it, so records for the same guild and enemy character compare equal even when those
    /// differ. WinLose is a long here, unlike the int WinLose in BattleEnterReward.
    /// </summary>
    public class GuildBattleInfo
    {
        public GuildBattleInfo() { }

        public virtual long GuildIdx
        { get; set; }
        public virtual long EnemyCharIdx
        { get; set; }
        public virtual string EnemyName
        { get; set; }
        public virtual int EnemyLevel
        { get; set; }
        public virtual int EnemyJob
        { get; set; }
        public virtual int EnemyScore
        { get; set; }
        public virtual long MemberCharIdx
        { get; set; }
        public virtual string MemberName
        { get; set; }
        public virtual int MemberLevel
        { get; set; }
        public virtual int MemberJob
        { get; set; }
        public virtual int MemberScore
        { get; set; }
        public virtual long EnemyGuildIdx
        { get; set; }
        public virtual long WinLose
        { get; set; }
        public virtual DateTime BattleTime
        { get; set; }

        public override bool Equals(object obj)
        {
            GuildBattleInfo _obj = obj as GuildBattleInfo;
            if (object.ReferenceEquals(null, _obj))
            {
                return false;
            }
            if (object.ReferenceEquals(this, _obj))
            {
                return true;
            }
            return GuildIdx == _obj.GuildIdx && EnemyCharIdx == _obj.EnemyCharIdx;
        }

        public override int GetHashCode()
        {
            return (GuildIdx + "|" + EnemyCharIdx).GetHashCode();
        }
    }

    /// <summary>
    /// Three plain values with no equality override.
    /// </summary>
    public class GuildBattleEnter
    {
        public GuildBattleEnter() { }

        public virtual long CharIdx
        { get; set; }
        public virtual int BattleType
        { get; set; }
        public virtual long EnemyIdx
        { get; set; }
    }

    /// <summary>
    /// Key is CharIdx and Code. Cnt and Reward are outside it, so updating progress on a stored
    /// instance keeps its hash stable.
    /// </summary>
    public class Mission
    {
        public Mission() { }

        public virtual long CharIdx
        { get; set; }
        public virtual int Code
        { get; set; }
        public virtual int Cnt
        { get; set; }
        public virtual int Reward
        { get; set; }

        public override bool Equals(object obj)
        {
            Mission _obj = obj as Mission;
            if (object.ReferenceEquals(null, _obj))
            {
                return false;
            }
            if (object.ReferenceEquals(this, _obj))
            {
                return true;
            }
            return CharIdx == _obj.CharIdx && Code == _obj.Code;
        }

        public override int GetHashCode()
        {
            return (CharIdx + "|" + Code).GetHashCode();
        }
    }

    /// <summary>
    /// Only int properties plus DailyInit. All start at 0 or DateTime.MinValue, since the
    /// constructor sets nothing.
    /// </summary>
    public class PaymentInfo
    {
        public PaymentInfo() { }

        public virtual long CharIdx
        { get; set; }
        public virtual DateTime DailyInit
        { get; set; }
        public virtual int VipLevel
        { get; set; }
        public virtual int TotalPayment
        { get; set; }
        public virtual int FirstPayment
        { get; set; }
        public virtual int MoveScroll
        { get; set; }
        public virtual int Present
        { get; set; }
        public virtual int SeedShop
        { get; set; }
        public virtual int GoldDrop
        { get; set; }
        public virtual int BossDungeonFree
        { get; set; }
        public virtual int BossDungeonFree2
        { get; set; }
        public virtual int EventDungeonFree
        { get; set; }
        public virtual int TimeDungeonFree
        { get; set; }
        public virtual int AncientFree
        { get; set; }
        public virtual int MaxPvpToken
        { get; set; }
        public virtual int MaxInfiniteToken
        { get; set; }
        public virtual int MaxPetBattleToken
        { get; set; }
        public virtual int PvpTick
        { get; set; }
        public virtual int PetBattleTick
        { get; set; }
        public virtual int PetIslandReward
        { get; set; }
        public virtual int EventDungeonReward
        { get; set; }
        public virtual int AncientReward
        { get; set; }
        public virtual int BossDungeonReward
        { get; set; }
        public virtual int SkillCoolTime
        { get; set; }
        public virtual int DailyReward
        { get; set; }
        public virtual int VipDisCount
        { get; set; }
        public virtual int BuyBlessing
        { get; set; }
        public virtual int PetIslandFree
        { get; set; }
    }

    /// <summary>
    /// Key is Type and Slot with no character index, and Code is outside it. A set therefore holds
    /// one Code per type and slot pair.
    /// </summary>
    public class ServerMisison
    {
        public ServerMisison() { }

        public virtual int Type
        { get; set; }
        public virtual int Slot
        { get; set; }
        public virtual int Code
        { get; set; }

        public override bool Equals(object obj)
        {
            ServerMisison _obj = obj as ServerMisison;
            if (object.ReferenceEquals(null, _obj))
            {
                return false;
            }
            if (object.ReferenceEquals(this, _obj))
            {
                return true;
            }
            return Type == _obj.Type && Slot == _obj.Slot;
        }

        /// <summary>
        /// Type + "|" becomes a string before Slot is appended, so the values are joined, not
        /// added: Type 2 and Slot 5 give "2|5" rather than a sum.
        /// </summary>
        public override int GetHashCode()
        {
            return (Type + "|" + Slot).GetHashCode();
        }
    }

    /// <summary>
    /// Sixteen separate int properties from Skill0 to Skill15 rather than an array, so picking one
    /// by a runtime index needs a switch or reflection.
    /// </summary>
    public class SkillInfo
    {
        public SkillInfo() { }

        public virtual long CharIdx
        { get; set; }
        public virtual int Skill0
        { get; set; }
        public virtual int Skill1
        { get; set; }
        public virtual int Skill2
        { get; set; }
        public virtual int Skill3
        { get; set; }
        public virtual int Skill4
        { get; set; }
        public virtual int Skill5
        { get; set; }
        public virtual int Skill6
        { get; set; }
        public virtual int Skill7
        { get; set; }
        public virtual int Skill8
        { get; set; }
        public virtual int Skill9
        { get; set; }
        public virtual int Skill10
        { get; set; }
        public virtual int Skill11
        { get; set; }
        public virtual int Skill12
        { get; set; }
        public virtual int Skill13
        { get; set; }
        public virtual int Skill14
        { get; set; }
        public virtual int Skill15
        { get; set; }
    }

    /// <summary>
    /// Quest plus Quest1 to Quest4 are five independent ints, while a single Count, State, Complete
    /// and Init cover the whole record.
    /// </summary>
    public class SubQuestInfo
    {
        public SubQuestInfo() { }

        public virtual long CharIdx
        { get; set; }
        public virtual int Quest
        { get; set; }
        public virtual int Quest1
        { get; set; }
        public virtual int Quest2
        { get; set; }
        public virtual int Quest3
        { get; set; }
        public virtual int Quest4
        { get; set; }
        public virtual int Count
        { get; set; }
        public virtual int State
        { get; set; }
        public virtual int Complete
        { get; set; }
        public virtual DateTime Init
        { get; set; }
    }

    /// <summary>
    /// Only CharIdx and Code, with no equality override.
    /// </summary>
    public class HotKey
    {
        public HotKey() { }

        public virtual long CharIdx
        { get; set; }
        public virtual int Code
        { get; set; }
    }

    /// <summary>
    /// Collect0 to Collect15 follow the same sixteen-property layout as SkillInfo, with the same
    /// need for a switch or reflection to index them.
    /// </summary>
    public class PetCollect
    {
        public PetCollect() { }

        public virtual long CharIdx
        { get; set; }
        public virtual int Collect0
        { get; set; }
        public virtual int Collect1
        { get; set; }
        public virtual int Collect2
        { get; set; }
        public virtual int Collect3
        { get; set; }
        public virtual int Collect4
        { get; set; }
        public virtual int Collect5
        { get; set; }
        public virtual int Collect6
        { get; set; }
        public virtual int Collect7
        { get; set; }
        public virtual int Collect8
        { get; set; }
        public virtual int Collect9
        { get; set; }
        public virtual int Collect10
        { get; set; }
        public virtual int Collect11
        { get; set; }
        public virtual int Collect12
        { get; set; }
        public virtual int Collect13
        { get; set; }
        public virtual int Collect14
        { get; set; }
        public virtual int Collect15
        { get; set; }
    }

    /// <summary>
    /// Four DateTime properties, each DateTime.MinValue until set. The type has no logic of its
    /// own.
    /// </summary>
    public class InitTimer
    {
        public InitTimer() { }

        public virtual long CharIdx
        { get; set; }
        public virtual DateTime Daily
        { get; set; }
        public virtual DateTime Weekly
        { get; set; }
        public virtual DateTime Monthly
        { get; set; }
        public virtual DateTime TestTimer
        { get; set; }
    }
}
