/*
 * Reports that the current main quest is done by sending its code, then reads the player's new
 * level, experience, gold and seed, plus at most one reward item. Parse fills the private fields,
 * and OnComplete applies them to the inventory, quest, hero and mission managers, so Parse must
 * run first. Only the reward field that matches the received type is created, and OnComplete adds
 * only the rewards that are not null.
 */
using UnityEngine;
using server;
using Lidgren.Network;

/// <summary>
/// 메인 퀘스트 완료
/// </summary>
public class CompleteMainQuestProtocol : GameProtocol
{
	public const int PROTOCOL = 168;

    /// <summary>
    /// REWARD_TYPE_NONE, like any code not listed, matches no case in Parse, so all three reward
    /// fields stay null and no item is added.
    /// </summary>
    public const int REWARD_TYPE_NONE = 0;
    public const int REWARD_TYPE_EQUIP = 1;
    public const int REWARD_TYPE_FUNC = 2;
    public const int REWARD_TYPE_PET = 3;

    private int _CurrentLevel;
    private int _CurrentGold;
    private int _CurrentExp;
    private int _CurrentSeed;
    private EquipItem _RewardEquip;
    private FuncItem _RewardFunc;
    private PetItem _RewardPet;

    public CompleteMainQuestProtocol()
		: base(PROTOCOL, true)
	{ 
	}
	public override void Convert(NetOutgoingMessage msg)
    {
        // The code sent is read from QuestManager at the moment of sending, so the current main
        // quest must already be set.
        CQuestInfo quest = QuestManager.Instance.m_pCurMainQuest;
        msg.Write(quest.nCode);
	}
	public override void Parse(NetIncomingMessage msg)
    {
        // The reads come in the order level, exp, gold, seed, which is not the order the fields
        // are declared in, and they must match the reply's byte layout.
        _CurrentLevel = msg.ReadInt32();
        _CurrentExp = msg.ReadInt32();
        _CurrentGold = msg.ReadInt32();
        _CurrentSeed = msg.ReadInt32();
        int rewardType = msg.ReadInt32();

        switch(rewardType)
        {
            case REWARD_TYPE_EQUIP:
                _RewardEquip = new EquipItem();
                msg.ReadAllProperties(_RewardEquip);
                break;
            case REWARD_TYPE_FUNC:
                _RewardFunc = new FuncItem();
                msg.ReadAllProperties(_RewardFunc);
                break;
            case REWARD_TYPE_PET:
                _RewardPet = new PetItem();
                msg.ReadAllProperties(_RewardPet);
                break;
        }
    }
	public override void OnComplete()
    {
        Inventory inventory = Inventory.Instance;
        inventory.SetApplyGold(_CurrentGold);
        inventory.SetApplySeed(_CurrentSeed);

        if (_RewardEquip != null)
        {
            CItem item = inventory.GetNewItem();
            item.ConvertFromServer(_RewardEquip);
            inventory.AddItem(item, true);
        }

        if (_RewardFunc != null)
        {
            inventory.AddFuncItem(_RewardFunc.Code, _RewardFunc.cnt);
        }

        if (_RewardPet != null)
        {
            CPetInfo pet = inventory.GetNewPet();
            pet.ConvertFromServer(_RewardPet);
            inventory.AddPet(pet, true);
        }
        
        QuestManager.Instance.QuestComplete();
        HeroAbilityManager.Instance.SetupExp(_CurrentLevel, _CurrentExp);

        Singleton<MissionManager>.Instance.AddMission(MissionManager.TYPE_QUEST_COMPLETE, 1, true);
	}
}
