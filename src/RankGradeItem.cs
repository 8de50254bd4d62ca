/*
 * Fills one grade slot from the row range min..max. The min score comes from the first row and the
 * max and ranking scores from the last, plus a grade name and icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class RankGradeItem : MonoBehaviour
{
    public Text TxtRating;
    public Text TxtGrade;
    public Text TxtScore;
    public Image ImgIcon;

    public void RefreshInfo(int state, int index, int min, int max)
    {
        int nMinScore = DataUtil.GetInfo(37, 0, min, 4);
        int nMaxScore = DataUtil.GetInfo(37, 0, max, 5);
        int nRankingScore = DataUtil.GetInfo(37, 0, max, 2);

        // Language index 1 gets smaller fonts.
        if (Singleton<LeanLocalization>.Instance.GetLanguageIndex() == 1)
        {
            TxtRating.fontSize = 10;
            TxtGrade.fontSize = 12;
            TxtScore.fontSize = 12;
        }

        // Slot 0 uses the localized ranking format, and the others show a percent range; for
        // example, 10 and 30 become "10~30%".
        if (index == 0)
        {
            TxtRating.text = string.Format(LeanLocalization.GetText("FM_BATTLE_RANKING", true), nMinScore, nMaxScore);
        }
        else
        {
            TxtRating.text = string.Format("{0}~{1}%", nMinScore, nMaxScore);
        }

        TxtGrade.text = Util.GetTextRankGrade(index);
        TxtScore.text = string.Format(LeanLocalization.GetText("FM_BATTLE_GRADE_SCORE", true), nRankingScore);

        // State 0 uses the PvP icon set and anything else the pet battle set. Both are indexed by
        // min + 1, so min 2 gives icon 3.
        if (state == 0)
        {
            ImgIcon.sprite = IconPool.Instance.GetPvpGradeIcon(min + 1);
        }
        else
        {
            ImgIcon.sprite = IconPool.Instance.GetPetBattleGradeIcon(min + 1);
        }
    }
}
