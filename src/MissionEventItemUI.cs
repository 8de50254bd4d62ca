/*
 * Fills one event mission row. RefreshInfo resets the row, writes the description, draws up to two
 * reward icons with counts and sets the progress gauge. It then shows the received mark, the
 * active reward button, or only the button's parent. It returns true only when the reward can be
 * claimed, and the event menu counts these results to decide whether to clear its badge.
 */
using UnityEngine;
using UnityEngine.UI;

 public class MissionEventItemUI : MonoBehaviour
{
    [SerializeField]
    public Text TxtTitle;

    [SerializeField]
    public BaseGaugeUI ObjGauge;

    [SerializeField]
    public Image ImgIcon0;

    [SerializeField]
    public Image ImgIcon1;

    [SerializeField]
    public GameObject ObjReceived;

    [SerializeField]
    public Button BtnReward;

    #region Private_Interface

    private void _Initilize()
    {
        ObjReceived.SetActive(false);

        // Everything is hidden first because rows are refreshed repeatedly and must not keep state
        // from the previous mission shown.
        BtnReward.transform.parent.gameObject.SetActive(false);
        BtnReward.gameObject.SetActive(false);
        ImgIcon0.gameObject.SetActive(false);
        ImgIcon1.gameObject.SetActive(false);
    }

    #endregion

    #region Public_Interface

    public bool RefreshInfo( CMissionInfo info )
    {
        _Initilize();
        TxtTitle.text = DataUtil.GetText(info.Code, DT.MISSION_TEXT_IDX_DES);
        _DrawReward(info.Code);

        int goal = DataUtil.GetInfo(info.Code, DT.MISSOIN_GOAL);
        int cur = info.prCount.GetValue();
        // Only the gauge value is clamped: with goal 10 and count 13 the gauge shows 10/10, while
        // the claim check below still reads the raw count.
        if (cur > goal)
        {
            cur = goal;
        }
        ObjGauge.SetValue( cur, goal, false );

        if( info.IsReward )
        {
            ObjReceived.SetActive( true );
        }
        else
        {
            // If the goal is reached but the reward is not yet received, the button and its parent
            // are shown and true is returned. Otherwise only the parent shows, with the button
            // still hidden.
            if (info.prCount.GetValue() >= goal)
            {
                BtnReward.transform.parent.gameObject.SetActive(true);
                BtnReward.gameObject.SetActive(true);
                return true;
            }
            else
            {
                BtnReward.transform.parent.gameObject.SetActive(true);
            }
        }

        return false;
    }

    #endregion

    private void _DrawReward(int missionCode)
    {
        ImgIcon0.gameObject.SetActive(true);

        int rewardType = DataUtil.GetInfo(missionCode, DT.MISSION_REWARD_0);
        int rewardCount = DataUtil.GetInfo(missionCode, DT.MISSION_REWARD_CNT_0);
        ImgIcon0.sprite = IconPool.Instance.GetIcon(rewardType);

        Text txtReward1 = ImgIcon0.GetComponentInChildren<Text>();
        txtReward1.text = string.Format("x{0}", rewardCount);

        int rewardType1 = DataUtil.GetInfo(missionCode, DT.MISSION_REWARD_1);
        // The second reward is optional, and a type of 0 or less keeps its icon hidden.
        if(rewardType1 > 0)
        {
            ImgIcon1.gameObject.SetActive(true);

            int rewardCount1 = DataUtil.GetInfo(missionCode, DT.MISSION_REWARD_CNT_1);
            ImgIcon1.sprite = IconPool.Instance.GetIcon(rewardType1);

            Text txtReward2 = ImgIcon1.GetComponentInChildren<Text>();
            txtReward2.text = string.Format("x{0}", rewardCount1);
        }
    }
}
