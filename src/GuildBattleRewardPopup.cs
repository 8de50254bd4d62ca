/*
 * Guild battle reward list. The popup builds one list row per entry in its data set during Awake,
 * and each row reads its rank range and up to two rewards for that entry.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class GuildBattleRewardListItem : MonoBehaviour
{
    public Text TxtRank;
    public Text TxtReward;
    public Text TxtReward2;

    public void RefreshInfo(int index)
    {
        // Code for the entry index. The six fields read from it are min rank, max rank, then a
        // type and value for each of two rewards.
        int nCode = Util.GetCode(39, 0, index);

        int nMinRanking = DataUtil.GetInfo(nCode, 0);
        int nMaxRanking = DataUtil.GetInfo(nCode, 1);
        int nFirstType = DataUtil.GetInfo(nCode, 2);
        int nFirstValue = DataUtil.GetInfo(nCode, 3);
        int nSecondType = DataUtil.GetInfo(nCode, 4);
        int nSecondValue = DataUtil.GetInfo(nCode, 5);

        // A single rank uses the one-value format and otherwise a range is shown; for example, 4
        // and 10 fill the two slots of the guild battle range format.
        if (nMinRanking == nMaxRanking)
        {
            TxtRank.text = string.Format(LeanLocalization.GetText("FM_RANKING", true), nMinRanking);
        }
        else
        {
            TxtRank.text = string.Format(LeanLocalization.GetText("FM_GUILDBATTLE_RANKING", true), nMinRanking, nMaxRanking);
        }

        TxtReward.text = Util.TranslateText(nFirstType, nFirstValue);
        // Hidden by default and shown only when the second reward type is nonzero.
        TxtReward2.gameObject.SetActive(false);
        if (nSecondType != 0)
        {
            TxtReward2.gameObject.SetActive(true);
            TxtReward2.text = Util.TranslateText(nSecondType, nSecondValue);
        }
    }
}

public class GuildBattleRewardPopup : BaseListPopup
{
    public const string PATH = "prefabs/popup/reward/guild_battle_reward_popup";

    public Button BtnClose;

    public GuildBattleRewardPopup() : base(PATH)
    {
    }

    protected override void Awake()
    {
        base.Awake();

        BtnClose.onClick.AddListener(() => { _ClosePopup(1); });

        int nCount = DataUtil.GetCount(39, 0);
        for (int i = 0; i < nCount; i++)
        {
            var item = _InsertListItem().GetComponent<GuildBattleRewardListItem>();
            item.RefreshInfo(i);
        }
    }
}
