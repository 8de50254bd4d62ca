/*
 * Tells the player a feature is still closed and names the main quest that opens it. The caller
 * passes a tutorial number, and the description is filled in only when a quest in the main quest
 * chain lists that number. OK closes the popup with result 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SystemClosedPopup : BasePopup
{
    public const string PATH = "prefabs/popup/etc/systemclosed_popup";

    public Button BtnOK;

    public SystemClosedPopup() : base(PATH)
    { }

    protected override void Awake()
    {
        base.Awake();

        SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_SYS_CLOSED_TITLE"));

        BtnOK.onClick.AddListener(() => 
        {
            _ClosePopup(0);
        });
    }

    public void InitializeDescription(int tutorial)
    {
        // i is the current quest's index in the main quest list and starts at the first entry.
        int i = 0;
        int iCnt = DataUtil.GetCount(7, 0);
        // The loop count only caps the walk at the number of quest entries in data set 7; progress
        // comes from following next-quest links.
        for (int n = 0; n < iCnt; ++n)
        {
            CQuestInfo quest = QuestManager.Instance.m_pMainQuest[i];
            if (quest.nCode == 0)
            {
                // A zero code ends the chain, and the description is left unset.
                return;
            }

            // Field 17 holds the tutorial number the quest unlocks.
            int t = DataUtil.GetInfo(quest.nCode, 17);
            if (tutorial == t)
            {
                string s = DataUtil.GetText(quest.nCode, 0);
                SetDescription(string.Format(Lean.LeanLocalization.GetText("DT_POPUP_SYS_CLOSED_DESC"), s,  DefineColor.HEXCOLOR_GREEN));
                return;
            }

            int nextQuest = DataUtil.GetInfo(quest.nCode, 15);
            // Field 15 holds the next quest's code; GetNo turns it into a list index. For example,
            // a next-quest code that maps to 4 moves the walk to m_pMainQuest[4].
            i = Util.GetNo(nextQuest);
        }  
    }
}
