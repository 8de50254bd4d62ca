/*
 * Fills one honor row from a mission. The icon, name and description come from the honor code,
 * while the grade, required score and reward come from the mission's own code. RefreshInfo returns
 * true only when the score is met and the reward has not been received, and only then does it show
 * the reward button's parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionHonorItemUI : MonoBehaviour
{
    [SerializeField]
    public Image ImgHonorIcon;

    [SerializeField]
    public Text TxtGrade;

    [SerializeField]
    public Text TxtTitle;

    [SerializeField]
    public Text TxtDesc;

    [SerializeField]
    public Image ImgRewardIcon;

    [SerializeField]
    public Text TxtReward;

    [SerializeField]
    public Button BtnReward;

    #region Private_Interface

    private void _Initilize()
    {
        BtnReward.transform.parent.gameObject.SetActive(false);
    }

    #endregion

    #region Public_Interface

    public bool RefreshInfo( CMissionInfo info )
    {
        _Initilize();

        int goalValue = DataUtil.GetInfo( info.Code, DT.MISSION_GRADE );
        // Integer math drops the last digit, so 1234 becomes 1230, and missions sharing the other
        // digits show the same icon, name and description.
        int honorCode = info.Code/10*10;

        ImgHonorIcon.sprite = IconPool.Instance.GetIcon(honorCode);
        TxtGrade.text = string.Format("{0} {1}", goalValue, Lean.LeanLocalization.GetText("UI_TEXT_171"));
        TxtTitle.text = DataUtil.GetText(honorCode, DT.MISSION_TEXT_IDX_NAME);

        int requireCount = DataUtil.GetInfo(info.Code, DT.MISSOIN_SCORE);
        // The description reads like "-text(3/10)": the current count over the required score.
        TxtDesc.text = string.Format(
            "-{0}({1}/{2})",
            DataUtil.GetText(honorCode, DT.MISSION_TEXT_IDX_DES),
            info.prCount.GetValue(),
            requireCount);

        _DrawReward(info.Code);
        if (info.prCount.GetValue() >= requireCount && !info.IsReward)
        {
            BtnReward.transform.parent.gameObject.SetActive(true);
            return true;
        }

        return false;
    }

    #endregion

    private void _DrawReward(int missionCode)
    {
        int rewardType = DataUtil.GetInfo(missionCode, DT.MISSION_REWARD_0);
        int rewardCount = DataUtil.GetInfo(missionCode, DT.MISSION_REWARD_CNT_0);
        ImgRewardIcon.sprite = IconPool.Instance.GetIcon(rewardType);

        // The reward text comes from Util.TranslateText using the reward type and count.
        string rewardName = Util.TranslateText(rewardType, rewardCount);

        TxtReward.text = string.Format("-{0} : {1}", Lean.LeanLocalization.GetText("UI_TEXT_8"), rewardName);
    }
}
