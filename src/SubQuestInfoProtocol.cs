/*
 * Fetches the current sub quest's code and progress plus up to four history codes, and brings
 * QuestManager in line with them. The sub quest is reset only when the received code differs from
 * the one already held.
 */
using UnityEngine;
using Lidgren.Network;
using System.Collections.Generic;

/// <summary>
/// 발송 퀘스트 정보
/// </summary>
public class SubQuestInfoProtocol : GameProtocol
{
	public const int PROTOCOL = 160;

    private int _MaxCount;
    private int _CurrentCount;
    private int _CurrentCode;
    private List<int> _Histories;

    public SubQuestInfoProtocol()
		: base(PROTOCOL, true)
	{ 
	}
	public override void Convert(NetOutgoingMessage msg)
    {
	}
	public override void Parse(NetIncomingMessage msg)
    {
        _MaxCount = msg.ReadInt32();
        _CurrentCount = msg.ReadInt32();
        _CurrentCode = msg.ReadInt32();
        _Histories = new List<int>(4);

        // Exactly four codes are always read, and zeros are skipped, so the history list ends up
        // with zero to four entries.
        for (int i = 0; i < 4; ++i)
        {
            int code = msg.ReadInt32();
            if (code == 0) continue;

            _Histories.Add(code);
        }
    }
	public override void OnComplete()
    {
        QuestManager manager = QuestManager.Instance;

        if(_CurrentCode != manager.m_pCurSubQuest.nCode)
            manager.ResetSubQuest(_CurrentCode);
        manager.SetSubQuestStatus(_CurrentCount, _MaxCount);
        manager.RefreshSubQuestHistory(_Histories);
	}
}
