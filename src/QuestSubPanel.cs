/*
 * Shows the sub quest list and routes each card's button presses to QuestManager. While LoadedSub
 * is 0, a refresh only asks QuestManager to load sub quest info; the list is rebuilt only when
 * LoadedSub is 2, and any other value leaves the current list as it is.
 */
using System.Collections.Generic;

using Lean;

using UnityEngine;
using UnityEngine.UI;

public class QuestSubPanel : BaseListPanel
{
    public Text TxtStatus;

    private QuestManager cQuestManager;
    private List<CQuestInfo> pQuestHistory;

    protected override void Awake()
    {
        base.Awake();

        cQuestManager= QuestManager.Instance;

        // InitializeSubQuest runs before the history list reference is taken.
        cQuestManager.InitializeSubQuest();

        pQuestHistory= cQuestManager.m_pSubQuestHistory;
    }

    public override void OnRefresh()
    {
        if (cQuestManager.LoadedSub == 0)
        {
            cQuestManager.LoadSubQuestInfo();
        }
        else if(cQuestManager.LoadedSub == 2)
        {
            _ClearListItems();

            int nTotalCnt= pQuestHistory.Count;
            for (int i = 0; i < pQuestHistory.Count; i++)
            {
                // 리스트 아이템 초기화

                QuestSubItem item= _InsertListItem().GetComponent<QuestSubItem>();

                // 리스트 아이템 내용 변경

                item.RefreshInfo(pQuestHistory[i], i, nTotalCnt);
                // Every item shares _OnClickButton and reports its button index, which is matched
                // against QuestSubItem's BTN_TYPE constants.
                item.SetListener(_OnClickButton);
            }

            TxtStatus.text = string.Format( LeanLocalization.GetText("FM_SQUEST_STATUS"), cQuestManager.SubQuestCurrentCount, cQuestManager.SubQuestMaxCount);
        }
    }

    void _OnClickButton(IntMessage message)
    {
        switch( message.value)
        {
            case QuestSubItem.BTN_TYPE_CHANGE:
            {
                cQuestManager.ChangeSubQuest();
            }
            break;

            case QuestSubItem.BTN_TYPE_REWARD:
            {
                cQuestManager.CompleteSubQuest();
            }
            break;

            case QuestSubItem.BTN_TYPE_NEW:
            {
                cQuestManager.NewSubQuest();
            }
            break;

            case QuestSubItem.BTN_TYPE_MOVE:
            {
                // The move button flags one automatic quest run, starts the check and closes this
                // view.
                QuestManager.Instance.m_nTempAutoQuest = 1;
                QuestManager.Instance.AutoQuestCheck();
                Singleton<SceneController>.Instance.CloseView();
            }
            break;
        }
    }
}
