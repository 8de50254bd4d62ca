/*
 * Maps numeric protocol ids to GameProtocol subclasses and builds instances for them, reusing
 * pooled instances for five ids. Initilize registers every id and creates the pools. It must run
 * exactly once before Create, because Create throws for an unregistered id and a second Initilize
 * throws on the duplicate keys. GameNetwork calls Initilize in its constructor, and both
 * GameNetwork and RealTimeNetwork hand finished protocols back through Recycle, which pools only
 * those five ids.
 */
using System;
using System.Collections.Generic;
public class ProtocolFactory
{
    /// <summary>
    /// The private constructor means the type is used only through its static members.
    /// </summary>
    private ProtocolFactory() {}
    /// <summary>
    /// One entry per id; Dictionary.Add throws on a repeated id, so every id in both registration
    /// lists must be unique.
    /// </summary>
    private static readonly Dictionary<int, Type> _TypeDict = new Dictionary<int, Type>();
    /// <summary>
    /// Only ids registered in _InitilizeRecycleProtocol have an entry here, and only those ids are
    /// ever reused.
    /// </summary>
    private static readonly Dictionary<int, Stack<GameProtocol>> _RecycleDict = new Dictionary<int, Stack<GameProtocol>>();
    public static void Initilize()
    {
        Register<GlobalLoginProtocol>(11);
        Register<BindAccountProtocol>(30002);
        Register<DeleteAccountProtocol>(30001);
        Register<CharacterListProtocol>(2);
        Register<CreateCharProtocol>(3);
        Register<EnterGameProtocol>(4);
        Register<EquipItemProtocol>(109);
        Register<UpdateCharInfoProtocol>(101);
        Register<ChangeHotkeyProtocol>(105);
        Register<KillMonsterProtocol>(120);
        Register<EquipPetProtocol>(110);
        Register<ChangeClassProtocol>(124);
        Register<UpdateMainQuestProtocol>(103);
        Register<UpdateSubQuestProtocol>(162);
        Register<CompleteMainQuestProtocol>(168);
        Register<SubQuestModProtocol>(161);
        Register<SubQuestInfoProtocol>(160);
        Register<DeleteCharProtocol>(5);
        Register<SellProtocol>(122);
        Register<MultiSellProtocol>(165);
        Register<BuyProtocol>(123);
        Register<ExpandProtocol>(132);
        Register<UseItemProtocol>(143);
        Register<DisassembleItemsProtocol>(173);

        Register<PvpInfoProtocol>(125);
        Register<PvpEntranceProtocol>(126);
        Register<PvpResultProtocol>(127);
        Register<PvpRankListProtocol>(141);

        Register<PetBattleInfoProtocol>(129);
        Register<PetBattleEntranceProtocol>(130);
        Register<PetBattleResultProtocol>(131);
        Register<PetBattleRankListProtocol>(142);

        Register<ReceivePlayRewardProtocol>(146);

        Register<ReceiveGameEventProtocol>(150);
        Register<GameEventInfoProtocol>(149);

        Register<EnchantItemProtocol>(111);
        Register<ComposeItemProtocol>(112);
        Register<SmeltItemProtocol>(113);
        Register<TranscendItemProtocol>(114);

        Register<EnchantPetProtocol>(115);
        Register<ComposePetProtocol>(116);
        Register<EvolutionPetProtocol>(117);
        Register<TranscendPetProtocol>(118);

        Register<PureEngineProtocol>(133);

        Register<InfiniteInfoProtocol>(135);
        Register<InfiniteEntranceProtocol>(136);
        Register<InfiniteResultProtocol>(137);
        Register<InfiniteRankListProtocol>(138);

        Register<CreateRoomProtocol>(1003);
        Register<EnterRoomProtocol>(1004);
        Register<RoomStatusProtocol>(1005);
        Register<WaitMembersProtocol>(1011);
        Register<EndDungeonProtocol>(1012);
        Register<ReviveSeedProtocol>(148);
        Register<FriendListProtocol>(106);
        Register<FriendModProtocol>(108);
        Register<SearchFriendProtocol>(107);
        Register<PostListProtocol>(144);
        Register<ReceivePostProtocol>(145);

        Register<ChatChangeProtocol>(2003);
        Register<ChatLeaveProtocol>(2004);
        Register<ChatLoginProtocol>(2001);

        Register<TownLoginProtocol>(3001);
        Register<TownLeaveProtocol>(3003);

        Register<CreateGuildProtocol>(151);
        Register<GuildInfoProtocol>(153);
        Register<GuildJoinListProtocol>(154);
        Register<JoinGuildProtocol>(152);
        Register<SearchGuildProtocol>(155);
        Register<GuildMemberListProtocol>(156);
        Register<GuildModProtocol>(158);
        Register<GuildRankListProtocol>(159);

        Register<EnterDungeonProtocol>(139);
        Register<ResultDungeonProtocol>(140);

        Register<OneMorePetProtocol>(163);

        Register<UpdateMissionProtocol>(166);
        Register<RewardMissionProtocol>(167);

        Register<RaisePetProtocol>(164);

        Register<WeekTodayProtocol>(169);
        Register<ChangeOptionProtocol>(170);
        Register<OtherCharInfoProtocol>(171);

        Register<SkillEnchantProtocol>(174);
        Register<InvestStatProtocol>(175);

        Register<AdvanceItemProtocol>(176);

        Register<RefreshSeedProtocol>(180);

        Register<VipDailyRewardProtocol>(182);

        Register<EventUserRankListProtocol>(183);
        Register<StatInitProtocol>(184);

        Register<GuildBattleInfoProtocol>(185);
        Register<GuildBattleEnterProtocol>(186);
        Register<GuildBattleEndProtocol>(187);
        Register<GuildBattleRankListProtocol>(188);
        Register<HackUserProtocol>(20001);

        Register<ChangeModeProtocol>(189);
        Register<SpecialStoreBuyProtocol>(190);
        Register<GuildFlgModProtocol>(157);
        Register<ModThemeProtocol>(191);
        Register<ModFurnitureProtocol>(192);
        Register<GuildStoreBuyProtocol>(193);
        Register<GuildSkillInvestProtocol>(194);

        // The pooled ids are registered only in this call, so registering one of them above as
        // well would throw.
        _InitilizeRecycleProtocol();
    }

    /// <summary>
    /// Registers five ids and gives each one an empty stack; a pool grows only through Recycle, so
    /// the first Create for each id still builds a new object.
    /// </summary>
    static void _InitilizeRecycleProtocol() {
        Register<RaidInfoProtocol>(1007);
        Register<RaidHPProtocol>(1016);
        Register<ChatMessageProtocol>(2002);
        Register<TownMessageProtocol>(3002);
        Register<RaidDieProtocol>(1008);

        _RecycleDict.Add(1007, new Stack<GameProtocol>());
        _RecycleDict.Add(1016, new Stack<GameProtocol>());
        _RecycleDict.Add(2002, new Stack<GameProtocol>());
        _RecycleDict.Add(3002, new Stack<GameProtocol>());
        _RecycleDict.Add(1008, new Stack<GameProtocol>());
    }

    /// <summary>
    /// A pooled instance comes first: for id 2002 with two recycled instances, the one recycled
    /// last is returned and one stays in the stack; once it is empty, a new one is built.
    /// </summary>
    public static GameProtocol Create(int id) {
        if(_RecycleDict.ContainsKey(id) && _RecycleDict[id].Count > 0) {
            return _RecycleDict[id].Pop();
        }
        Type type = null;
        // Activator.CreateInstance needs a public parameterless constructor on the registered
        // type, otherwise it throws.
        if(_TypeDict.TryGetValue(id, out type)) {
            return (GameProtocol)Activator.CreateInstance(type);
        }
        // Create never returns null, because an unknown id ends here with an exception.
        throw new ArgumentException("No type registered for this id");
    }

    public static void Register<Tderived>(int id) where Tderived : GameProtocol {
        var type = typeof(Tderived);
        // The generic constraint still admits abstract subclasses of GameProtocol, which Activator
        // could not build, so they are refused at registration.
        if(type.IsInterface || type.IsAbstract) {
            throw new ArgumentException("...");
        }
        _TypeDict.Add(id, type);
    }

    public static void Recycle(GameProtocol protocol) {
        if(protocol == null)
            return;
        // Any exception from the reset or the push is swallowed, and the instance is then simply
        // not pooled.
        try {
            // The pool is chosen by the instance's Protocol value, so for pooled types that value
            // must equal the registered id; all other instances are left to the garbage collector.
            if(_RecycleDict.ContainsKey(protocol.Protocol)) {
                // Initilize resets the instance before it is pushed, since Create hands pooled
                // objects out with no further setup.
                protocol.Initilize();
                _RecycleDict[protocol.Protocol].Push(protocol);
            }
        }
        catch(Exception e) {
        }
    }
}
