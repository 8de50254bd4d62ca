/*
 * Shows one main quest card in a horizontal list: level, title, description, completion mark,
 * experience, gold and an optional third reward, plus a lock label when the player's level is
 * below the requirement. RefreshInfo must be given the card's index and the list length, so that
 * Update can tell from the parent ScrollRect's horizontal position whether the card is near the
 * visible range and only then show the quest giver's face.
 */
using Lean;

using UnityEngine;
using UnityEngine.UI;

public class QuestMainItem : MonoBehaviour
{
    const int MAX_VIEW_ITEM= 3;

    const int ACTION_MONSTER= 1;
    const int ACTION_NPC= 4;

    public Text TxtLevel;
    public Text TxtTitle;
    public Text TxtDescription;

    public FaceRawImage ObjHalfNpc;
    public RewardInfoUI[] ObjsReward;

    public GameObject ObjCompleted;

    public GameObject ObjLevel;
    public Text TxtOpen;

    /// <summary>
    /// Looked up lazily in Update; the frame that finds it returns at once.
    /// </summary>
    ScrollRect _ParentScrollRect;

    int _MaxCount;
    int _CurrentIndex;

    int _CurrentFaceNo;

    bool _IsShowFace;

    void Awake()
    {
        _IsShowFace = false;
    }

    void Update()
    {
        if (_ParentScrollRect == null)
        {
            _ParentScrollRect = GetComponentInParent<ScrollRect>();
            return;
        }

        // ParentScrollRect 수평위치 -> 자식 arr 인덱스 구하기 수식
        int nItemIndex = (int)((_MaxCount - MAX_VIEW_ITEM) * _ParentScrollRect.horizontalNormalizedPosition);
        // With 10 items at scroll position 0.5, (10-3)*0.5 = 3.5 is cast to 3, so items 3 to 6
        // show their face; both ends are inclusive.
        if (nItemIndex <= _CurrentIndex && nItemIndex + MAX_VIEW_ITEM >= _CurrentIndex)
        {
            _IsShowFace = true;
            ObjHalfNpc.gameObject.SetActive(_IsShowFace);
            // ChangeSprite runs every frame while the card is in range; hiding happens only once,
            // on leaving it.
            ObjHalfNpc.ChangeSprite(_CurrentFaceNo);
        }
        else
        {
            if (_IsShowFace)
            {
                _IsShowFace = false;
                ObjHalfNpc.gameObject.SetActive(_IsShowFace);
            }
        }
    }

    void _Initilize()
    {
        for (int i = 0; i < ObjsReward.Length; i++)
        {
            ObjsReward[i].gameObject.SetActive(false);
        }

        ObjCompleted.SetActive(false);

        ObjLevel.SetActive(false);
    }

    public void RefreshInfo(int nIndex, CQuestInfo info, int maxCount)
    {
        // Hides every reward slot, the completion mark and the level lock, so a reused item keeps
        // nothing from its previous quest.
        _Initilize();

        _MaxCount = maxCount;
        _CurrentIndex = nIndex;

        _SetFace(DataUtil.GetInfo(info.nCode, DataOffset.QUEST_STARTNPC));

        int nCode= info.nCode;

        // 레벨
        TxtLevel.text = Common.FormatLevel(DataUtil.GetInfo(nCode, QUEST_TABLE.LEVEL));

        // 타이틀
        TxtTitle.text = DataUtil.GetText(nCode, QUEST_TABLE.TITLE, true);

        // 설명
        TxtDescription.text = DataUtil.GetText(nCode, QUEST_TABLE.DESC, true);

        // 완료
        if (info.nState == (int)QuestClientManager.QSTATE.COMPLETE)
        {
            ObjCompleted.SetActive(true);
        }

        // ** 보상아이템 세팅

        // 경험치        
        int nExp = DataUtil.GetInfo(nCode, QUEST_TABLE.REWARD_EXP);
        // Slots 0 and 1 are always shown for experience and gold, so ObjsReward needs at least
        // three entries.
        ObjsReward[0].gameObject.SetActive(true);
        ObjsReward[0].RefreshInfo(RewardInfoUI.TYPE_EXP, nExp);

        // 골드
        int nGold = DataUtil.GetInfo(nCode, QUEST_TABLE.REWARD_GOLD);
        ObjsReward[1].gameObject.SetActive(true);
        ObjsReward[1].RefreshInfo(RewardInfoUI.TYPE_GOLD, nGold);

        int nNo = DataUtil.GetInfo(nCode, QUEST_TABLE.REWARD_NO);
        int nCount = DataUtil.GetInfo(nCode, QUEST_TABLE.REWARD_COUNT);

        // The third slot prefers REWARD_NO; only when that is 0 or less and a count is set does it
        // fall back to REWARD_ITEM_CODE, and with neither it stays hidden.
        if (nNo > 0)
        {
            ObjsReward[2].gameObject.SetActive(true);
            ObjsReward[2].RefreshInfo(RewardInfoUI.TYPE_ETC, nCount, nNo);
        }
        else if(nCount > 0)
        {
            ObjsReward[2].gameObject.SetActive(true);
            int nItemCode = DataUtil.GetInfo(nCode, QUEST_TABLE.REWARD_ITEM_CODE);
            ObjsReward[2].RefreshInfo(RewardInfoUI.TYPE_ETC, nCount, nItemCode);
        }

        // 레벨 체크 여부
        int nReqLevel = DataUtil.GetInfo(nCode, QUEST_TABLE.REQ_LEVEL);
        int nCurrentLevel = GameGlobal.m_pSlotInfo.prLevel.GetValue();
        if (nCurrentLevel < nReqLevel)
        {
            ObjLevel.SetActive(true);
            TxtOpen.text = Common.FormatLevelName(nReqLevel, LeanLocalization.GetText("UI_TEXT_937"));
        }
    }

    void _SetFace(int nCode)
    {
        // The start NPC code's type picks the face table: 4 uses the NPC face, 1 the monster face,
        // and any other type the player's own class face, read with class minus one as the index.
        int nType = Util.GetType(nCode);

        int nFaceNo = -1;
        if (nType == ACTION_NPC)
        {
            nFaceNo = DataUtil.GetInfo(nCode, DataOffset.NPC_FACE);
        }
        else if (nType == ACTION_MONSTER)
        {            
            nFaceNo = DataUtil.GetInfo(nCode, DataOffset.MONSTER_FACE);
        }
        else // ACTION_PC
        {
            nFaceNo = DataUtil.GetInfo(DataCate.UNIT, 0, GameGlobal.m_pSlotInfo.nClass - 1, DataOffset.CHARACTER_FACE);
        }

        _CurrentFaceNo = Util.GetNo(nFaceNo);
    }
}
