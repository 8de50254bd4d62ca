/*
 * Fills one row of a battle reward list from data sets 100 and 37. Data set 100, read by state and
 * the row number max, gives two reward code/type pairs that become reward text. Data set 37 gives
 * a flag, the rank bounds and a score. The flag chooses between a localized rank line and a
 * percentage range. state also picks whether the grade icon comes from the PvP set or the pet
 * battle set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleRewardListItem : MonoBehaviour
{
    public Image ImgIcon;
    public Text TxtRating;
    public Text TxtScore;
    public Text TxtItem;
    public Text TxtItem2;

    /// <summary>
    /// state selects the reward columns in data set 100 and the icon family (0 for PvP, anything
    /// else for pet battle). min and max are row numbers in data set 37; only the lower rank bound
    /// is read from row min.
    /// </summary>
    public void RefreshInfo(int state, int min, int max)
    {
        int itemCode = DataUtil.GetInfo(100, state, max, 2);
        int itemType = DataUtil.GetInfo(100, state, max, 3);
        int itemCode2 = DataUtil.GetInfo(100, state, max, 4);
        int itemType2 = DataUtil.GetInfo(100, state, max, 5);
        int codeMax = DataUtil.GetInfo(37, 0, max, 0);
        int rankMin = DataUtil.GetInfo(37, 0, min, 4);
        int changeMin = DataUtil.GetInfo(37, 0, max, 5);
        int changeMin2 = DataUtil.GetInfo(37, 0, max, 2);

        // Language index 1 gets a smaller font on both labels.
        if (Singleton<Lean.LeanLocalization>.Instance.GetLanguageIndex() == 1)
        {
            TxtRating.fontSize = 10;
            TxtScore.fontSize = 10;
        }
        
        // A zero flag means the bounds are absolute ranks; when both bounds are equal, a single
        // rank is shown, for example 3 instead of 3 to 3.
        if ( codeMax == 0)
        {
            if (rankMin == changeMin)
            {
                TxtRating.text = string.Format(Lean.LeanLocalization.GetText("FM_RANKING"), rankMin);
            }
            else
            {
                TxtRating.text = string.Format(Lean.LeanLocalization.GetText("FM_BATTLE_RANKING"), rankMin, changeMin);
            }
        }
        else
        {
            // A non-zero flag shows the bounds as a percentile band, for example 10 and 20 become
            // "10~20%".
            TxtRating.text = string.Format("{0}~{1}%", rankMin, changeMin);
        }

        TxtScore.text = string.Format(Lean.LeanLocalization.GetText("FM_BATTLE_GRADE_SCORE"), changeMin2);

        TxtItem.text = Util.TranslateText(itemCode, itemType);
        TxtItem2.text = Util.TranslateText(itemCode2, itemType2);

        if(state == 0)
        {
            // Grade icons are looked up one-based, so row 0 shows grade icon 1.
            ImgIcon.sprite = IconPool.Instance.GetPvpGradeIcon(max + 1);
        }
        else
        {
            ImgIcon.sprite = IconPool.Instance.GetPetBattleGradeIcon(max + 1);
        }
    }
}
