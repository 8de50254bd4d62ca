/*
 * Shows one pet skill row with an icon, a name and a description, all looked up from the skill
 * code. RefreshInfo hides the row for code 0 but still runs the lookups, and it hides the icon
 * when the pool returns no sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetSkillUI : MonoBehaviour
{
    public Image        ImgIcon;
    public Text         TxtSkill;
    public Text         TxtDescription;

    IconPool            cIconPool;

    private void Awake()
    {
        cIconPool             = IconPool.Instance;
    }

    private void _Initilize()
    {
        ImgIcon.gameObject.SetActive(false);
    }

    public void RefreshInfo(int code)
    {
        if(code == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        ImgIcon.sprite        = cIconPool.GetPetSkillIcon(code);
        // A missing sprite hides the icon image instead of showing it empty.
        ImgIcon.gameObject.SetActive(ImgIcon.sprite != null);

        TxtSkill.text       = DataUtil.GetText(code, (int)SKILL_INFO.NAME);
        TxtDescription.text = DataUtil.GetText(code, (int)SKILL_INFO.DESCRIPTION);
    }
}
