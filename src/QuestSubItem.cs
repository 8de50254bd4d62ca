/*
 * Shows one sub quest card, or an empty slot with a new quest button when the quest code is 0.
 * RefreshInfo fills the texts and the experience and gold rewards and picks which buttons to show
 * from the quest state; SetListener wires every button to one callback that receives the button's
 * index. As in the main quest card, Update shows the quest NPC only while the card is near the
 * scroll position.
 */
using Lean;

using UnityEngine;
using UnityEngine.UI;

public class QuestSubItem : MonoBehaviour
{
    const int MAX_VIEW_ITEM= 3;

    public const int BTN_TYPE_CHANGE= 0;
    public const int BTN_TYPE_REWARD = 1;
    public const int BTN_TYPE_NEW = 2;
    public const int BTN_TYPE_MOVE = 3;

    public Text TxtLevel;
    public Text TxtTitle;

    public Text TxtSubject;
    public Text TxtDescription;

    public NpcRawImage ObjNpc;
    public RewardInfoUI[] ObjsReward;

    /// <summary>
    /// Indexed by the BTN_TYPE constants, so the button order in the prefab must match them; each
    /// button is shown or hidden through its parent object.
    /// </summary>
    public Button[] BtnsButton;

    public GameObject ObjCompleted;
    public GameObject ObjNone;

    ScrollRect _ParentScrollRect;

    int _MaxCount;
    int _CurrentIndex;

    int _CurrentNpcNo;

    bool _IsShowNpc;

    void Awake()
    {
        _IsShowNpc = false;
        // -1 marks no NPC and is passed to SetNpcNo as it is.
        _CurrentNpcNo= -1;
    }

    void Update()
    {
        if (_ParentScrollRect == null)
        {
            _ParentScrollRect= GetComponentInParent<ScrollRect>();
            return;
        }

        // ParentScrollRect 수평위치 -> 자식 arr 인덱스 구하기 수식
        int nItemIndex= (int)((_MaxCount - MAX_VIEW_ITEM) * _ParentScrollRect.horizontalNormalizedPosition);
        // With 6 items at position 1, (6-3)*1 = 3, so items 3 to 5 show their NPC.
        if (nItemIndex <= _CurrentIndex && nItemIndex + MAX_VIEW_ITEM >= _CurrentIndex)
        {
            _IsShowNpc= true;
            ObjNpc.gameObject.SetActive(_IsShowNpc);
            ObjNpc.SetNpcNo(_CurrentNpcNo);
        }
        else
        {
            if (_IsShowNpc)
            {
                _IsShowNpc= false;
                ObjNpc.gameObject.SetActive(_IsShowNpc);
            }
        }
    }

    void _Initilize()
    {
        for (int i = 0; i < ObjsReward.Length; i++)
        {
            ObjsReward[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < BtnsButton.Length; i++)
        {
            BtnsButton[i].transform.parent.gameObject.SetActive(false);
        }

        ObjCompleted.SetActive(false);
        ObjNone.SetActive(false);
    }

    public void SetListener(System.Action<IntMessage> listener)
    {
        for (int i = 0; i < BtnsButton.Length; i++)
        {
            // A new message is built inside the loop so each lambda captures its own index;
            // RemoveAllListeners keeps repeated calls from stacking handlers.
            IntMessage message = new IntMessage(i);
            BtnsButton[i].onClick.RemoveAllListeners();
            BtnsButton[i].onClick.AddListener(() => {
                listener.Invoke(message);
            });
        }
    }

    public void RefreshInfo(CQuestInfo info, int currentIndex, int maxCount)
    {
        _Initilize();

        int nCode= info.nCode;

        // An empty slot returns before _CurrentIndex and _MaxCount are updated, leaving the NPC
        // number at -1.
        if (info.nCode == 0)
        {
            _CurrentNpcNo = -1;
            _RefreshNoneView();
            return;
        }

        _CurrentIndex = currentIndex;
        _MaxCount = maxCount;
        _CurrentNpcNo= Util.GetNo(DataUtil.GetInfo(nCode, QUEST_TABLE.REQ_NPC_NO));

        // 레벨
        TxtLevel.text = Common.FormatLevel(DataUtil.GetInfo(nCode, QUEST_TABLE.LEVEL));

        // 타이틀
        TxtTitle.text = DataUtil.GetText(nCode, QUEST_TABLE.TITLE, true);

        // 설명
        TxtDescription.text = DataUtil.GetText(nCode, QUEST_TABLE.DESC, true);

        // 주제
        TxtSubject.text= info.desc[0];

        // ** 보상아이템 세팅

        // 경험치        
        int nExp= DataUtil.GetInfo(nCode, QUEST_TABLE.REWARD_EXP);
        ObjsReward[0].gameObject.SetActive(true);
        ObjsReward[0].RefreshInfo(RewardInfoUI.TYPE_EXP, nExp);

        // 골드
        int nGold= DataUtil.GetInfo(nCode, QUEST_TABLE.REWARD_GOLD);
        ObjsReward[1].gameObject.SetActive(true);
        ObjsReward[1].RefreshInfo(RewardInfoUI.TYPE_GOLD, nGold);

        // 버튼
        switch (info.nState)
        {
            // A completed quest shows only the completion mark, a quest in the DOIT_MENU state
            // offers change and reward, and every other state offers move and change.
            case (int)QuestClientManager.QSTATE.COMPLETE:
            {
                ObjCompleted.SetActive(true);
            }
            break;

            case (int)QuestClientManager.QSTATE.DOIT_MENU:
            {
                BtnsButton[BTN_TYPE_CHANGE].transform.parent.gameObject.SetActive(true);
                BtnsButton[BTN_TYPE_REWARD].transform.parent.gameObject.SetActive(true);
            }
            break;

            default:
            {
                BtnsButton[BTN_TYPE_MOVE].transform.parent.gameObject.SetActive(true);
                BtnsButton[BTN_TYPE_CHANGE].transform.parent.gameObject.SetActive(true);
            }
            break;
        }
    }

    void _RefreshNoneView()
    {
        // All four texts are cleared so no earlier quest shows through, and only the new quest
        // button is offered.
        ObjNone.SetActive(true);

        // 레벨
        TxtLevel.text= string.Empty;

        // 타이틀
        TxtTitle.text= string.Empty;

        // 설명
        TxtDescription.text= string.Empty;

        // 주제
        TxtSubject.text= string.Empty;

        BtnsButton[BTN_TYPE_NEW].transform.parent.gameObject.SetActive(true);
    }
}
