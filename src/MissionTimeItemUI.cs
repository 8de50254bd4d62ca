/*
 * Fills one mission row from a CMissionInfo: title and reward text, reward icon, a progress gauge
 * and one of three reward states. RefreshInfo first resets the row through _Initilize, then draws
 * it, and its return value tells the caller whether the mission is complete but not yet rewarded.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionTimeItemUI : MonoBehaviour
{
    #region Var

    public Text TxtTitle;
    public Text TxtReward;

    public BaseGaugeUI ObjGauge;
    public Image ImgIcon;

    public GameObject ObjReceived;
    public Button BtnReward;

    #endregion Var
    /// <summary>
    /// Hides every reward widget so a reused row never keeps the state of the mission it showed
    /// before.
    /// </summary>
    private void _Initilize()
    {
        ObjReceived.SetActive(false);
        BtnReward.transform.parent.gameObject.SetActive(false);
        BtnReward.gameObject.SetActive(false);
    }

    public bool RefreshInfo(CMissionInfo info)
    {
        _Initilize();
        TxtTitle.text = DataUtil.GetText(info.Code,1);

        _DrawReward(info.Code);

        int iMax = DataUtil.GetInfo(info.Code, 2);
        int iReal = info.prCount.GetValue();
        // Clamps the gauge fill: a count of 14 against a goal of 10 draws 10/10.
        int iValue = iReal > iMax ? iMax : iReal;

        ObjGauge.SetValue(iValue, iMax,false);

        if (info.IsReward)
        {
            ObjReceived.SetActive(true);
        }
        else
        {
            // Not yet rewarded: a count at or past the goal shows the button and returns true,
            // otherwise only the button's parent container is shown.
            if(iReal >= iMax)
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

    private void _DrawReward(int missionCode)
    {
        int itemCode = DataUtil.GetInfo(missionCode, 4);
        int count = DataUtil.GetInfo(missionCode, 5);
        TxtReward.text = Util.TranslateText(itemCode, count);
        ImgIcon.sprite = IconPool.Instance.GetIcon(itemCode);
    }
}
