/*
 * Fills the skill detail for another character: a title with the character's level in that skill,
 * up to three effect rows that each pair the current-level value with the next-level value, and a
 * description. _DrawSkillText hides every row, then writes rows in order through _SetText, which
 * shows each one it fills, advancing iIndex so later rows follow earlier ones without gaps.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class OtherCharSkillDetailInfoUI : MonoBehaviour
{
    #region Variables
    public Text TxtTitle;
    public Text[] TxtAbilitiesCurrent;
    public Text[] TxtAbilitiesNext;
    public Text TxtDescription;
    #endregion

    public void RefreshInfo(CSkillInfo info)
    {
        // The level comes from CharInfoManager's current character, not from the CSkillInfo passed
        // in.
        var charSkillLevel = CharInfoManager.Instance.GetSkillLevel(CharInfoManager.Instance.m_pCharInfo, info.nCode);
        _SetText(TxtTitle, Common.FormatLevelName(charSkillLevel, DataUtil.GetText(info.nCode, 0,true)));
        _DrawSkillText(info.nCode, charSkillLevel);
    }

    private void _DrawSkillText(int skillCode, int skillLevel)
    {
        // Next-level labels are indexed alongside the current ones, so TxtAbilitiesNext must be at
        // least as long as TxtAbilitiesCurrent, and both need room for every row written below.
        for (int i = 0; i < TxtAbilitiesCurrent.Length; i++)
        {
            TxtAbilitiesCurrent[i].gameObject.SetActive(false);
            TxtAbilitiesNext[i].gameObject.SetActive(false);
        }

        int dexterity = DataUtil.GetInfo(skillCode, 10);
        int intelligence = DataUtil.GetInfo(skillCode, 11);
        int wisdom = DataUtil.GetInfo(skillCode, 12);
        int dexterityIncrease = DataUtil.GetInfo(skillCode, 27);
        int useMin = DataUtil.GetInfo(skillCode, 9);
        int useMinStep = DataUtil.GetInfo(skillCode, 26);

        int min;
        int max;
        string name;
        int iIndex = 0;
        // Only the first positive of the three requirements is shown, and each branch scales by
        // the same step read at index 27. With a base of 20, a step of 15 and level 3, min = 20 +
        // 15*2/10 = 23 and max = 23 + 15/10 = 24, since integer division drops the remainders.
        if (dexterity > 0)
        {
            min = dexterity + dexterityIncrease * (skillLevel - 1) / 10;
            max = min + dexterityIncrease / 10;
            name = Lean.LeanLocalization.GetText("UI_TEXT_34");
            _SetText(TxtAbilitiesCurrent[iIndex], string.Format("-{0} {1}%", name, min));
            _SetText(TxtAbilitiesNext[iIndex], string.Format("[UP]({0} {1}%)", name, max));
            iIndex++;
        }
        else if (intelligence > 0)
        {
            min = intelligence + dexterityIncrease * (skillLevel - 1) / 10;
            max = min + dexterityIncrease / 10;
            name = Lean.LeanLocalization.GetText("UI_TEXT_36");
            _SetText(TxtAbilitiesCurrent[iIndex], string.Format("-{0} {1}%", name, min));
            _SetText(TxtAbilitiesNext[iIndex], string.Format("[UP]({0} {1}%)", name, max));
            iIndex++;
        }
        else if (wisdom > 0)
        {
            min = wisdom + dexterityIncrease * (skillLevel - 1) / 10;
            max = min + dexterityIncrease / 10;
            name = Lean.LeanLocalization.GetText("UI_TEXT_38");
            _SetText(TxtAbilitiesCurrent[iIndex], string.Format("-{0} {1}%", name, min));
            _SetText(TxtAbilitiesNext[iIndex], string.Format("[UP]({0} {1}%)", name, max));
            iIndex++;
        }

        name = DataUtil.GetText(skillCode, 2,true);
        // An empty effect text skips this row entirely.
        if (!string.IsNullOrEmpty(name))
        {
            int abilityKind = DataUtil.GetInfo(skillCode, 21);
            int total = DataUtil.GetInfo(skillCode, 19);
            int continuance = DataUtil.GetInfo(skillCode, 20);
            int totalIncrease = DataUtil.GetInfo(skillCode, 30);
            int continuanceIncrease = DataUtil.GetInfo(skillCode, 31);
            int mintotal = DataUtil.GetInfo(skillCode, 15);
            int mincontinuance = DataUtil.GetInfo(skillCode, 16);

            int addRate = DataUtil.GetInfo(skillCode, 28);
            int addRateStep = DataUtil.GetInfo(skillCode, 29);
            if (abilityKind > 0)
            {
                int increase = DataUtil.GetInfo(skillCode, 23);
                // The value scales linearly with level: a step of 5 at level 2 gives 10 now and 15
                // next, each put in place of every * in the text.
                min = increase * skillLevel;
                max = increase * (skillLevel + 1);
                string outtext = name.Replace("*", Util.ValueAddPoint(min));
                _SetText(TxtAbilitiesCurrent[iIndex], string.Format("-{0}", outtext));
                outtext = name.Replace("*", Util.ValueAddPoint(max));
                _SetText(TxtAbilitiesNext[iIndex], string.Format("[UP]({0})", outtext));

                iIndex++;
            }
            else if (total != 0 || continuance != 0)
            {
                int Ttotal = total + (skillLevel - 1) * totalIncrease;
                string outtext = name.Replace("^", Util.ValueAddPoint(Ttotal));
                // Total replaces ^ and duration replaces &, the duration divided by 30: base 300,
                // step 30, level 2 gives (300 + 30) / 30 = 11.
                int Tcontinuance = (continuance + (skillLevel - 1) * continuanceIncrease) / 30;
                string rltext = outtext.Replace("&", Tcontinuance.ToString());
                _SetText(TxtAbilitiesCurrent[iIndex], string.Format("-{0}", rltext));

                Ttotal = total + skillLevel * totalIncrease;
                outtext = name.Replace("^", Util.ValueAddPoint(Ttotal));
                Tcontinuance = (continuance + skillLevel * continuanceIncrease) / 30;
                rltext = outtext.Replace("&", Tcontinuance.ToString());
                _SetText(TxtAbilitiesNext[iIndex], string.Format("[UP]({0})", rltext));
                iIndex++;
            }
        }

        if (useMin > 0)
        {
            // MP cost: base 10, step 2, level 3 gives 14 now and 16 next, inserted into the
            // FM_NEED_MP format.
            min = useMin + useMinStep * (skillLevel - 1);
            max = min + useMinStep;
            _SetText(TxtAbilitiesCurrent[iIndex], string.Format("-{0}", (string.Format(Lean.LeanLocalization.GetText("FM_NEED_MP"), min))));
            _SetText(TxtAbilitiesNext[iIndex], string.Format("[UP]({0})", (string.Format(Lean.LeanLocalization.GetText("FM_NEED_MP"), max))));
            iIndex++;
        }

        TxtDescription.text = string.Format("-{0}", DataUtil.GetText(skillCode, 1,true));
    }

    /// <summary>
    /// Activates the label as well as setting its text, undoing the hiding at the start of
    /// _DrawSkillText.
    /// </summary>
    private void _SetText(Text component, string text)
    {
        component.gameObject.SetActive(true);
        component.text = text;
    }
}
