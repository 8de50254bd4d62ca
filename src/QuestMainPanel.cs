/*
 * Rebuilds the main quest list on each refresh from QuestManager's main quest history and shows
 * the chapter progress line.
 */
using System.Collections.Generic;
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class QuestMainPanel : BaseListPanel
{
    public Text          TxtChapter;

    private QuestManager          cQuestManager;
    private List<CQuestInfo>      pQuestHistory;

    protected override void Awake()
    {
        base.Awake();

        cQuestManager= QuestManager.Instance;
        // The history list is taken once here and read after RefreshMainHistory in OnRefresh.
        pQuestHistory= cQuestManager.m_pMainQuestHistory;
    }

    public override void OnRefresh()
    {
        _ClearListItems();

        cQuestManager.RefreshMainHistory();

        int nTotalCnt= pQuestHistory.Count;
        // Each item gets its index and the total count, so it can decide whether its face is in
        // view.
        for (int i = 0; i < pQuestHistory.Count; i++)
        {
            // 리스트 아이템 초기화

            QuestMainItem item= _InsertListItem().GetComponent<QuestMainItem>();

            // 리스트 아이템 내용 변경

            item.RefreshInfo(i, pQuestHistory[i], nTotalCnt);
        }

        TxtChapter.text = string.Format( LeanLocalization.GetText("FM_MQUEST_STATUS"), cQuestManager.MainQuestChapter, cQuestManager.MainQuestCurrentNo, cQuestManager.MainQuestMaxNo);
    }
}
