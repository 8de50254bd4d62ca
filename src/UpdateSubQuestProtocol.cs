/*
 * Sends the current sub quest's code, state and count in that order. It reads nothing back and
 * does not override OnComplete.
 */
using UnityEngine;
using Lidgren.Network;

/// <summary>
/// 발송 퀘스트 갱신
/// </summary>
public class UpdateSubQuestProtocol : GameProtocol
{
	public const int PROTOCOL = 162;

    public UpdateSubQuestProtocol()
		: base(PROTOCOL, false)
	{ 
	}
	public override void Convert(NetOutgoingMessage msg)
    {
        CQuestInfo quest = QuestManager.Instance.m_pCurSubQuest;
        msg.Write(quest.nCode);
        msg.Write(quest.nState);
        msg.Write(quest.prCount.GetValue());
	}
	public override void Parse(NetIncomingMessage msg)
    {
	}
}
