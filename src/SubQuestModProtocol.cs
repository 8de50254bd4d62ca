/*
 * Sends a sub quest action chosen by Type (new, change or complete) and applies the result. Parse
 * and OnComplete both branch on the same Type that was sent, and the reply layout depends on it,
 * so Type must not change between sending and completion. The base OnComplete runs after the
 * branch.
 */
using UnityEngine;
using Lidgren.Network;

/// <summary>
/// 발송 퀘스트 변경
/// </summary>
public class SubQuestModProtocol : GameProtocol
{
	public const int PROTOCOL = 161;

    public const int TYPE_NEW = 1;
    public const int TYPE_CHANGE = 2;
    public const int TYPE_COMPLETE = 3;

    public int Type { get; set; }

    private int _CurrentCode;
    private int _CurrentLevel;
    private int _CurrentGold;
    private int _CurrentSeed;
    private int _CurrentExp;

    public SubQuestModProtocol()
		: base(PROTOCOL, true)
	{ 
	}
	public override void Convert(NetOutgoingMessage msg)
    {
		msg.Write(Type);
	}
	public override void Parse(NetIncomingMessage msg)
    {
        _CurrentCode = msg.ReadInt32();
        // Every reply starts with the quest code. After it, a change reply carries gold, a new
        // reply carries seed, and a complete reply carries level, exp and gold in that order. Any
        // other Type reads only the code.
        switch(Type)
        {
            case TYPE_CHANGE:
                _CurrentGold = msg.ReadInt32();
                break;
            case TYPE_NEW:
                _CurrentSeed = msg.ReadInt32();
                break;
            case TYPE_COMPLETE:
                _CurrentLevel = msg.ReadInt32();
                _CurrentExp = msg.ReadInt32();
                _CurrentGold = msg.ReadInt32();
                break;
        }
    }
	public override void OnComplete()
    {
        switch(Type)
        {
            case TYPE_CHANGE:
                {
                    Inventory inventory = Inventory.Instance;
                    inventory.SetApplyGold(_CurrentGold);
                    QuestManager.Instance.ResetSubQuest(_CurrentCode);
                }
                break;
            case TYPE_NEW:
                {
                    Inventory inventory = Inventory.Instance;
                    inventory.SetApplySeed(_CurrentSeed);
                    QuestManager.Instance.ResetSubQuest(_CurrentCode);
                }
                break;
            case TYPE_COMPLETE:
                {
                    QuestManager.Instance.CompletedSubQuest(_CurrentCode);
                    Inventory inventory = Inventory.Instance;
                    inventory.SetApplyGold(_CurrentGold);
                    HeroAbilityManager.Instance.SetupExp(_CurrentLevel, _CurrentExp);
                    Singleton<MissionManager>.Instance.AddMission(MissionManager.TYPE_QUEST_COMPLETE, 1, true);
                }
                break;
        }

        // This runs after every branch, including when Type matches no case.
        base.OnComplete();
	}
}
