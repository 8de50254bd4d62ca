using UnityEngine;
using UnityEngine.UI;

using System;

/// <summary>
/// 유저 리스트 아이템.
/// </summary>
public class UserListItem : MonoBehaviour
{
    /// <summary>
    /// 이벤트 타입.
    /// </summary>
    public const int EVENT_ACTION = 0;
    public const int EVENT_REMOVE = 1;

    public GameObject ObjCharIcon;          // 캐릭터 아이콘.
    public Text TxtName;                    // 유저 이름.
    public Text TxtTime;                    // 접속 시간.
    public Text TxtAttack;                  // 공격력.
    public Text TxtDefence;                 // 방어력.
    public Image ImgPvpGrade;               // 등급.
    public Text TxtPvpGrade;                // 등급 텍스트.
    public Image ImgPetBattleGrade;         // 펫배틀 등급.
    public Text TxtPetBattleGrade;          // 펫배틀 등급 텍스트.

    public Button BtnRemove;                // 제거 버튼.
    public Text TxtRemove;                  // 제거 버튼 텍스트.
    public Button BtnAction;                // 행동 버튼.
    public Text TxtAction;                  // 행동 버튼 텍스트.

    private Image _ImgCharIcon;             // 캐릭터 아이콘.
    private int _CurrentIndex;              // 현재 인덱스.
    private long _CharIdx;                  // 캐릭터 인덱스.

    private Action<int, int> pListener;     // 리스너.

    /// <summary>
    /// 초기화를 진행한다.
    /// </summary>
    protected void Awake()
    {
        _ImgCharIcon = ObjCharIcon.GetComponent<Image>();

        if (BtnRemove != null)
            BtnRemove.onClick.AddListener(() => { 
                // The listener may be set after Awake, so it is read at click time and may still
                // be null.
                if (pListener != null)
                    pListener(_CurrentIndex, EVENT_REMOVE); });
        if (BtnAction != null)
            BtnAction.onClick.AddListener(() => { 
                if (pListener != null)
                    pListener(_CurrentIndex, EVENT_ACTION); });
        ObjCharIcon.GetComponent<Button>().onClick.AddListener(() => { _OnClickCharIcon(); });
    }

    /// <summary>
    /// 정보를 갱신한다.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="info"></param>
    public void RefreshInfo(int index, CUserInfo info)
    {
        // Index and DBID are stored for the click handlers, which run after this call returns.
        _CurrentIndex = index;
        _CharIdx = info.DBID;

        IconPool pool = IconPool.Instance;
        _ImgCharIcon.sprite = pool.GetClassIcon(info.Class);
        TxtName.text = Common.FormatLevelName(info.Level, info.Name);
        TxtTime.text = info.Connect;
        TxtAttack.text = Util.ValueAddComma(info.Attack);
        TxtDefence.text = Util.ValueAddComma(info.Defence);
        ImgPvpGrade.sprite = pool.GetPvpGradeIcon(info.PvpGrade);
        TxtPvpGrade.text = Util.ChangeGradeToTier(info.PvpGrade);
        ImgPetBattleGrade.sprite = pool.GetPetBattleGradeIcon(info.PetBattleGrade);
        TxtPetBattleGrade.text = Util.ChangeGradeToTier(info.PetBattleGrade);
    }

    /// <summary>
    /// 캐릭터 아이콘을 눌렀을 경우.
    /// </summary>
    void _OnClickCharIcon()
    {
        CharInfoManager.Instance.DoOtherCharInfo(_CharIdx);
    }
    
    /// <summary>
    /// 리스너를 설정한다.
    /// </summary>
    /// <param name="listener"></param>
    public void SetListener(Action<int, int> listener)
    {
        this.pListener = listener;
    }
}
