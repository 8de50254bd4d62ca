/*
 * Renders one guild skill row: the name with its level, the medal cost, the current and next
 * effect values, and an invest button whose visibility depends on GuildSkillManager's check.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class GuildSkillListItem : MonoBehaviour
{
    public Image ImgIcon;
    public Text TxtLvName;
    public Text TxtCostMedal;
    public Text TxtCurrentValue;
    public Text TxtNextValue;
    public Button BtnInvest;

    public void AddListener(System.Action listener)
    {
        var btn = BtnInvest.GetComponent<UnityEngine.UI.Button>();
        if (btn != null)
        {
            // Clearing first keeps a reused row from firing its older handlers along with the new
            // one.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                listener();
            });
        }
    }

    public void RefreshInfo(CGuildSkillItemInfo info)
    {
        var levelValue = DataUtil.GetText(info.nCode, 1);
        // The per-level value is the skill data's field divided by 10; if that gives 5 at level 3,
        // the current text formats 15 and the next text formats 20.
        var skillValue = DataUtil.GetInfo(info.nCode, 3) / 10;
        var value_current = string.Format(levelValue, skillValue * info.nSkillLevel);
        var value_next = string.Format(levelValue, skillValue * (info.nSkillLevel + 1));
        TxtLvName.text = Common.FormatLevelName(info.nSkillLevel, DataUtil.GetText(info.nCode, 0));
        // Level 10 or higher gets a red MAX tag after the name.
        if (info.nSkillLevel >= 10)
            TxtLvName.text += " <color=#ff0000>( MAX )</color>";
        TxtCostMedal.text = string.Format(LeanLocalization.GetText("FM_COST_MEDAL"), DataUtil.GetInfo(info.nCode, 4));
        TxtCurrentValue.text = string.Format(LeanLocalization.GetText("FM_CURRENT_GUILDSKILL"), value_current);
        TxtNextValue.text = string.Format(LeanLocalization.GetText("FM_NEXT_GUILDSKILL"), value_next);

        ImgIcon.sprite = IconPool.Instance.GetGuildSkillIcon(info.nCode);
        ImgIcon.gameObject.SetActive(ImgIcon.sprite != null);

        // The invest button's parent is hidden by default and shown only when the check returns 0
        // or -3; -2 instead appends the guild level needed, and any other status leaves the button
        // hidden with no note.
        BtnInvest.transform.parent.gameObject.SetActive(false);
        var status = GuildSkillManager.Instance.CheckSkillInvest(info.nCode);
        if (status == 0 || status == -3)
        {
            BtnInvest.transform.parent.gameObject.SetActive(true);
        }
        else if (status == -2)
        {
            TxtNextValue.text += string.Format(" <color=#ff0000>( {0} )</color>", string.Format(LeanLocalization.GetText("UI_TEXT_562"), GuildSkillManager.Instance.GetPossibleGuildLevel(info.nCode)));
        }
    }
}
