/*
 * Sends the current main quest's code, state and count, reads no reply payload, and on completion
 * asks QuestManager to check whether the tutorial is done.
 */
using UnityEngine;
using Lidgren.Network;

/// <summary>
/// 메인 퀘스트 갱신
/// </summary>
public class UpdateMainQuestProtocol : GameProtocol
{
	public const int PROTOCOL = 103;

    public UpdateMainQuestProtocol()
		: base(PROTOCOL, false)
	{ 
	}
	public override void Convert(NetOutgoingMessage msg)
    {
        CQuestInfo quest = QuestManager.Instance.m_pCurMainQuest;
        msg.Write(quest.nCode);
        msg.Write(quest.nState);
        msg.Write(quest.prCount.GetValue());
	}
	public override void Parse(NetIncomingMessage msg)
    {
	}
	public override void OnComplete()
    {
        QuestManager.Instance.CheckCompleteTutorial();
	}
}
