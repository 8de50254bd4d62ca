/*
 * Holds one user's character state on the server and converts it to and from a Lidgren network
 * message. WriteProperties and ReadProperties walk the same members in the same order: single
 * objects go through WriteAllProperties/ReadAllProperties, and each dictionary goes as an Int32
 * count followed by its values. Keys are not sent; the reader rebuilds them from a property of
 * each value. The guild block appears only when Info.GuildIdx is positive, which both sides test
 * after Info has been transferred. MailMap, FriendMap, EventRecvMap and several others are not in
 * the message. User is a separate per-player record.
 */
using Lidgren.Network;
using System;
using System.Collections.Generic;
using System.Linq;

namespace server
{
    // 유저 캐릭정보
    public class GameChar
    {
        /// <summary>
        /// Written first as a 64-bit value and read back with ReadInt64, so it must stay long to
        /// keep the stream aligned.
        /// </summary>
        public long UserIdx;
        /// <summary>
        /// Transferred right after UserIdx. Its GuildIdx decides whether the guild block appears
        /// later in the message.
        /// </summary>
        public CharInfo Info;
        // 장비 캐릭의 장비 리스트
        public Dictionary<long, EquipItem> EquipMap;
        // 펫 (캐릭이 가진펫)
        public Dictionary<long, PetItem> PetMap;
        // 캐리가 가진 기능팩
        public Dictionary<long, FuncItem> FuncMap;
        // 우편함
        public Dictionary<long, PostInfo> MailMap;
        // 단축키
        public HotKey HotKey;
        // 퀘스트
        public QuestInfo Quest;
        // 캐릭터의 펫장출 정보
        public Dictionary<int, CharEquipPet> EquipPetMap;
        // 캐릭터의 펫 장착 정보 (전투시 착용한 펫정보)
        public Dictionary<int, CharEquipPet> EquipPetBattleMap;
        // 캐릭터의 장비 장착 정보
        public Dictionary<int, CharEquipItem> EquipItemMap;
        // 친구
        public Dictionary<long, Friend> FriendMap;
        // 친구 신청자
        public Dictionary<long, Friend> FriendRequestMap;
        // 일반전투 정보
        public Battle Battle;
        /// <summary>
        /// BattlePet, Tower, Dungeon, Reward and InitTimer are each sent whole, in this order,
        /// straight after Battle.
        /// </summary>
        public BattlePet BattlePet;
        public Tower Tower;
        public Dungeon Dungeon;
        public Reward Reward;
        public InitTimer InitTimer;
        // 업적
        public Dictionary<int, Mission> MissionMap;
        // 길드 IDX ( 대외 정보로 전달할수 없기때문에 따로 정보를 넣는다. )
        public long GuildIdx;
        // 길드 플러그 대내 정보
        public int GuildFlag;
        // 길드 이름 대내 만 정보를 제공해야 하기때문에 따로 정보를 넣는다.
        public string GuildName;
        // 길드 메달
        public int GuildMedal;
        // 길드출석체크
        public int GuildAttend;
        // 가진 길드 스킬
        public Dictionary<int, GuildSkill> GuildSkillMap;

        // 오늘 퀘스트
        public SubQuestInfo SubQuest;
        // 펫의 먹이
        public Dictionary<long, PetFood> FoodMap;
        // 넘버 정보 (서버에서만 사용함)
        public Number Number;
        // 반복 수확 정보
        public Dictionary<long, EventRecv> EventRecvMap;
        // 스킬 정보
        public SkillInfo SkillInfo;
        // Payment 정보
        public PaymentInfo PaymentInfo;
        // 축복
        public Blessing Blessing;
        // 몬스터 킬 정보
        public KillMonsterInfo KillMon;
        // 펫 도감
        public PetCollect PetCollect;
        // 전투 진입 정보
        public BattleEnter BattleEnter;
        // 펫 전투 진입 정보
        public BattlePetEnter BattlePetEnter;
        // 길드 전투 진입 정보
        public GuildBattleEnter GuildBattleEnter;

        /// <summary>
        /// Creates every container and sub-object up front, so ReadProperties can fill them in
        /// place and WriteProperties never meets a null member. The guild fields start as zero and
        /// an empty name.
        /// </summary>
        public GameChar()
        {
            Info = new CharInfo();
            EquipMap = new Dictionary<long, EquipItem>();
            PetMap = new Dictionary<long, PetItem>();
            FuncMap = new Dictionary<long, FuncItem>();
            MailMap = new Dictionary<long, PostInfo>();
            HotKey = new HotKey();
            Quest = new QuestInfo();
            EquipPetMap = new Dictionary<int, CharEquipPet>();
            EquipPetBattleMap = new Dictionary<int, CharEquipPet>();
            EquipItemMap = new Dictionary<int, CharEquipItem>();
            FriendMap = new Dictionary<long, Friend>();
            FriendRequestMap = new Dictionary<long, Friend>();
            Battle = new Battle();
            BattlePet = new BattlePet();
            Tower = new Tower();
            Dungeon = new Dungeon();
            Reward = new Reward();
            InitTimer = new InitTimer();
            MissionMap = new Dictionary<int, Mission>();
            GuildIdx = 0;
            GuildFlag = 0;
            GuildName = string.Empty;
            GuildMedal = 0;
            GuildAttend = 0;
            GuildSkillMap = new Dictionary<int, GuildSkill>();
            SubQuest = new SubQuestInfo();
            FoodMap = new Dictionary<long, PetFood>();
            Number = new Number();
            EventRecvMap = new Dictionary<long, EventRecv>();
            SkillInfo = new SkillInfo();
            PaymentInfo = new PaymentInfo();
            Blessing = new Blessing();
            KillMon = new KillMonsterInfo();
            PetCollect = new PetCollect();
            BattleEnter = new BattleEnter();
            BattlePetEnter = new BattlePetEnter();
            GuildBattleEnter = new GuildBattleEnter();
        }

        /// <summary>
        /// The order of writes here is the wire format. Any member added, removed or moved must
        /// change at the same point in ReadProperties, because the stream carries no tags to
        /// resynchronise on.
        /// </summary>
        public void WriteProperties(NetOutgoingMessage om)
        {
            om.Write(UserIdx);
            om.WriteAllProperties(Info);
            // Each dictionary is written as its Count, then every value in enumeration order; the
            // keys themselves are never written.
            om.Write(EquipMap.Count);
            foreach (KeyValuePair<long, EquipItem> pair in EquipMap)
            {
                om.WriteAllProperties(pair.Value);                
            }
            om.Write(PetMap.Count);
            foreach (KeyValuePair<long, PetItem> pair in PetMap)
            {
                om.WriteAllProperties(pair.Value);
            }
            om.Write(FuncMap.Count);
            foreach (KeyValuePair<long, FuncItem> pair in FuncMap)
            {
                om.WriteAllProperties(pair.Value);
            }
            om.WriteAllProperties(HotKey);
            om.WriteAllProperties(Quest);
            om.Write(EquipPetMap.Count);
            foreach (KeyValuePair<int, CharEquipPet> pair in EquipPetMap)
            {
                om.WriteAllProperties(pair.Value);
            }
            om.Write(EquipPetBattleMap.Count);
            foreach (KeyValuePair<int, CharEquipPet> pair in EquipPetBattleMap)
            {
                om.WriteAllProperties(pair.Value);
            }
            om.Write(EquipItemMap.Count);
            foreach (KeyValuePair<int, CharEquipItem> pair in EquipItemMap)
            {
                om.WriteAllProperties(pair.Value);
            }
            om.WriteAllProperties(Battle);
            om.WriteAllProperties(BattlePet);
            om.WriteAllProperties(Tower);
            om.WriteAllProperties(Dungeon);
            om.WriteAllProperties(Reward);
            om.WriteAllProperties(InitTimer);
            om.Write(MissionMap.Count);
            foreach (KeyValuePair<int, Mission> pair in MissionMap)
            {
                om.WriteAllProperties(pair.Value);
            }
            // Info.GuildIdx was already written above, so the reader knows it before deciding
            // whether to read this block. The values written here come from this object's own
            // GuildIdx and guild fields, not from Info. Example: with Info.GuildIdx 0, SubQuest
            // follows the Mission values directly.
            if (Info.GuildIdx > 0)
            {
                om.Write(GuildIdx);
                om.Write(GuildFlag);
                om.Write(GuildName);
                om.Write(GuildMedal);
                om.Write(GuildAttend);
                om.Write(GuildSkillMap.Count);
                foreach (KeyValuePair<int, GuildSkill> pair in GuildSkillMap)
                {
                    om.WriteAllProperties(pair.Value);
                }                
            }   
            om.WriteAllProperties(SubQuest);
            om.Write(FoodMap.Count);
            foreach (KeyValuePair<long, PetFood> pair in FoodMap)
            {
                om.WriteAllProperties(pair.Value);
            }            
            om.WriteAllProperties(SkillInfo);      
            om.WriteAllProperties(PaymentInfo);
            om.WriteAllProperties(Blessing);
            om.WriteAllProperties(PetCollect);
        }
        /// <summary>
        /// Fills this object from a message produced by WriteProperties. It adds into the existing
        /// dictionaries, so it expects a freshly constructed GameChar; a key already present, or
        /// repeated in the message, makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void ReadProperties(NetIncomingMessage im)
        {
            // Reused for every dictionary's element count in turn.
            int count = 0;
            UserIdx = im.ReadInt64();
            im.ReadAllProperties(Info);
            count = im.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                EquipItem ei = new EquipItem();
                im.ReadAllProperties(ei);
                // Keys come from each value's own property, so the rebuilt map matches the
                // sender's only if its keys equalled those properties. EquipMap and PetMap use
                // Idx.
                EquipMap.Add(ei.Idx, ei);
            }
            count = im.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                PetItem pi = new PetItem();
                im.ReadAllProperties(pi);
                PetMap.Add(pi.Idx, pi);                
            }
            count = im.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                FuncItem fi = new FuncItem();
                im.ReadAllProperties(fi);
                // FuncMap is keyed by the item's Code rather than Idx.
                FuncMap.Add(fi.Code, fi);
            }
            im.ReadAllProperties(HotKey);
            im.ReadAllProperties(Quest);

            count = im.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                CharEquipPet cep = new CharEquipPet();
                im.ReadAllProperties(cep);
                // Both pet maps are keyed by SlotNo, so each slot number may appear at most once
                // per map.
                EquipPetMap.Add(cep.SlotNo, cep);               
            }
            count = im.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                CharEquipPet cep = new CharEquipPet();
                im.ReadAllProperties(cep);
                EquipPetBattleMap.Add(cep.SlotNo, cep);
            }

            count = im.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                CharEquipItem cei = new CharEquipItem();
                im.ReadAllProperties(cei);
                // Equipped items are likewise keyed by SlotNo.
                EquipItemMap.Add(cei.SlotNo, cei);
            }

            im.ReadAllProperties(Battle);
            im.ReadAllProperties(BattlePet);
            im.ReadAllProperties(Tower);
            im.ReadAllProperties(Dungeon);
            im.ReadAllProperties(Reward);
            im.ReadAllProperties(InitTimer);
            count = im.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                Mission mi = new Mission();
                im.ReadAllProperties(mi);
                // Missions are keyed by Code.
                MissionMap.Add(mi.Code, mi);
            }
            // Mirrors the writer's test on the Info just read. A character with a guild index of
            // zero or below has no guild bytes in the message, and the fields keep their
            // constructor defaults.
            if (Info.GuildIdx > 0)
            {
                GuildIdx = im.ReadInt64();
                GuildFlag = im.ReadInt32();
                GuildName = im.ReadString();
                GuildMedal = im.ReadInt32();
                GuildAttend = im.ReadInt32();
                count = im.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    GuildSkill gsi = new GuildSkill();
                    im.ReadAllProperties(gsi);
                    // Guild skills are keyed by SkillCode.
                    GuildSkillMap.Add(gsi.SkillCode, gsi);
                }
            }
            im.ReadAllProperties(SubQuest);

            count = im.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                PetFood fi = new PetFood();
                im.ReadAllProperties(fi);
                // Pet food is keyed by Code.
                FoodMap.Add(fi.Code, fi);
            }    
            im.ReadAllProperties(SkillInfo);
            im.ReadAllProperties(PaymentInfo);
            im.ReadAllProperties(Blessing);
            im.ReadAllProperties(PetCollect);
        }
    }

    /// <summary>
    /// Plain per-player record with no behaviour of its own. Name starts as an empty string; every
    /// other field starts at zero or null until assigned.
    /// </summary>
    class User
    {
        public int Country;
        public int Channel;
        public long CharIdx;
        public string Name = string.Empty;
        public long Unique;
        public NetConnection Connection;
        public long Guild;

        public int Map;

        //0 : free , 1 : pvp
        public int Type;
    }
}
