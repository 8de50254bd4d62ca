/*
 * Fills one reward slot with an icon, an amount and, for some items, stars and a level label.
 * Currency and experience types take a fixed icon from IconPool. TYPE_ETC reads the item's
 * category from its code and looks up the icon and level through DataUtil. The star images are
 * collected once in Awake and shown by _ShowStars.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 보상 정보 UI.
/// </summary>
public class RewardInfoUI : MonoBehaviour
{
    public const int						TYPE_GOLD					= 0;				// 골드.
    public const int						TYPE_SEED					= 1;				// 비료.
    public const int						TYPE_EMERALD				= 2;				// 에메.
    public const int						TYPE_EXP					= 3;				// 경험치.
    public const int						TYPE_ETC					= 4;				// 기타.

    public Image                            ImgIcon;                                    // 아이콘
    public Text                             TxtBundle;                                  // 묶음
    public GameObject                       ObjStars;                                   // 별 오브젝트.
    public Text                             TxtLevel;                                   // 텍스트.

    private Image[]                         _StarChildren;                              // 별 이미지 리스트.

    /// <summary>
    /// 초기화를 진행한다.
    /// </summary>
    private void Awake()
    {                
        if (ObjStars != null)
        {
            // Collected before ObjStars is hidden, because this call skips inactive objects by
            // default; TxtLevel must be assigned whenever ObjStars is.
            _StarChildren = ObjStars.GetComponentsInChildren<Image>();
            ObjStars.SetActive(false);
            TxtLevel.gameObject.SetActive(false);
        }        
    }
    
    /// <summary>
    /// 정보를 갱신한다.
    /// </summary>
    public void RefreshInfo(int type, int value)
    {
        // Passes a code of -1; only TYPE_ETC reads the code.
        RefreshInfo(type, value, -1);
    }
    /// <summary>
    /// 정보를 갱신한다.
    /// </summary>
    public void RefreshInfo(int type, int value, int code)
    {
        switch (type)
        {
            // Types 0 to 3 use fixed icons 0 to 3 and leave the stars and level label as an
            // earlier call left them.
            case TYPE_GOLD:
                ImgIcon.sprite = IconPool.Instance.GetEtcIcon(0);
                TxtBundle.text = Util.ValueAddComma(value);
                break;
            case TYPE_SEED:
                ImgIcon.sprite = IconPool.Instance.GetEtcIcon(1);
                TxtBundle.text = Util.ValueAddComma(value);
                break;
            case TYPE_EMERALD:
                ImgIcon.sprite = IconPool.Instance.GetEtcIcon(2);
                TxtBundle.text = Util.ValueAddComma(value);
                break;
            case TYPE_EXP:
                ImgIcon.sprite = IconPool.Instance.GetEtcIcon(3);
                TxtBundle.text = Util.ValueAddComma(value);
                break;
            case TYPE_ETC:
                // This stays as the label for categories other than 6, 4 and 13, where the icon
                // also keeps whatever sprite it had before.
                TxtBundle.text = string.Format("x{0}", Util.ValueAddComma(value));
                int category = Util.GetCategory(code);
                if (category == 6)
                {
                    int index = DataUtil.GetInfo(code, 0);
                    ImgIcon.sprite = IconPool.Instance.GetIcon(index);
                    TxtBundle.text = string.Empty;
                    _ShowStars(value);
                    TxtLevel.gameObject.SetActive(false);
                }
                else if (category == 4)
                {
                    ImgIcon.sprite = IconPool.Instance.GetIcon(code);
                    TxtBundle.text = Util.ValueAddComma(value);
                }
                else if (category == 7)
                {
                    int no = Util.GetNo(code);
                }
                else if (category == 13)
                {
                    int jobCategory = Util.ConvertJobCategory(GameGlobal.m_pSlotInfo.nClass);
                    // The icon column depends on the slot's job category: job category 0 reads
                    // column 1 and job category 2 reads column 5, while column 0 holds the level.
                    int index = DataUtil.GetInfo(code, 1 + (jobCategory * 2));
                    int level = DataUtil.GetInfo(code, 0);       // 아이템 레벨.
                    ImgIcon.sprite = IconPool.Instance.GetIcon(index);
                    TxtBundle.text = string.Empty;

                    _ShowStars(value);
                    TxtLevel.gameObject.SetActive(true);
                    TxtLevel.text = Common.FormatLevel(level);
                }
                break;
        }
    }

    /// <summary>
    /// 별을 보여준다.
    /// </summary>
    /// <param name="count"></param>
    void _ShowStars(int count)
    {
        ObjStars.gameObject.SetActive(true);
        // Needs at least six collected images; a count of 0 shows one star, 2 shows three, 5 or
        // more shows all six, and a negative count shows none.
        for (int i = 0; i < 6; ++i)
            _StarChildren[i].gameObject.SetActive(i <= count);
    }
}
