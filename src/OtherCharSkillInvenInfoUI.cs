/*
 * Fills one skill slot with its icon and one of two states. A learned skill shows its level for
 * the character held in CharInfoManager.m_pCharInfo. A skill that is not learned shows the
 * no-skill object with a level text built from skill data.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherCharSkillInvenInfoUI : MonoBehaviour
{
    public Image ImgIcon = null;

    public Text TxtTotalLevel = null;

    /// <summary>
    ///     레벨 제한에 의한 노스킬
    /// </summary>
    public GameObject ObjNoSkill = null;

    public Text TxtLimitLevel = null;
    


    private IconPool pIconPool = null;

    /// <summary>
    /// The IconPool singleton is cached here, so RefreshInfo only works after Awake has run.
    /// </summary>
    void Awake()
    {
        pIconPool = IconPool.Instance;
    }

    void _Initilize()
    {
        TxtTotalLevel.gameObject.SetActive(false);

        ObjNoSkill.SetActive(false);
    }

    public void RefreshInfo(CSkillInfo info)
    {
        _Initilize();

        ImgIcon.sprite = pIconPool.GetSkillIcon(info.nCode);

        // The icon object is hidden when the pool has no sprite for this skill code.
        ImgIcon.gameObject.SetActive(ImgIcon.sprite != null);

        if (info.bLearn)
        {
            TxtTotalLevel.gameObject.SetActive(true);

            TxtTotalLevel.text = CharInfoManager.Instance.GetSkillLevel(CharInfoManager.Instance.m_pCharInfo, info.nCode).ToString();
        }
        else
        {
            ObjNoSkill.SetActive(true);

            // The value DataUtil.GetInfo returns for the skill code and field 1 is formatted as a
            // level, paired with a localized label.
            int level = DataUtil.GetInfo(info.nCode, 1);
            TxtLimitLevel.text = Common.FormatLevelName(level, Lean.LeanLocalization.GetText("UI_TEXT_817"));
        }
    }
}
