/*
 * Draws one skill slot: the skill icon, hidden when the icon pool gives no sprite, then either the
 * current level for a learned skill or a lock, a no-skill overlay and the required level for one
 * not yet learned.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillInvenInfoUI : MonoBehaviour
{
    public Image ImgIcon;
    public Text TxtTotalLevel;
    public Image ImgLock;
    public GameObject ObjNoSkill;
    public Text TxtLimitLevel;

    private IconPool pIconPool;
    private SkillManager pSkillManager;

    private void Awake()
    {
        pIconPool = IconPool.Instance;
        pSkillManager = SkillManager.Instance;
    }

    /// <summary>
    /// Hides the level, lock and no-skill parts so RefreshInfo shows only the ones for the current
    /// state.
    /// </summary>
    private void _Initilize()
    {
        TxtTotalLevel.gameObject.SetActive(false);
        ObjNoSkill.SetActive(false);
        ImgLock.gameObject.SetActive(false);
    }

    public void RefreshInfo(CSkillInfo info)
    {
        _Initilize();

        ImgIcon.sprite = pIconPool.GetSkillIcon(info.nCode);
        ImgIcon.gameObject.SetActive(ImgIcon.sprite != null);
        // Learned skills show SkillManager's level; others show data field 1 formatted as the
        // required level.
        if (info.bLearn)
        {
            TxtTotalLevel.gameObject.SetActive(true);
            TxtTotalLevel.text = pSkillManager.GetSkillLevel(info.nCode).ToString();
        }
        else
        {
            ImgLock.gameObject.SetActive(true);
            ObjNoSkill.SetActive(true);

            int limitLevel = DataUtil.GetInfo(info.nCode, 1);
            TxtLimitLevel.text = Common.FormatLevel(limitLevel);
        }
    }
}
