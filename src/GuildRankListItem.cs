/*
 * Fills one row of a guild ranking list from a CGuildInfo, with the score line showing power or
 * battle score depending on the list type.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildRankListItem : MonoBehaviour
{
	public Image ImgFlag;
	public Text TxtLevel;
	public Text TxtJoinType;
	public Text TxtGuildName;
	public Text TxtMasterName;
	public Text TxtScore;
	public Text TxtRank;

	public void RefreshInfo(int type, int index, CGuildInfo info)
	{
		ImgFlag.sprite = IconPool.Instance.GetFlagIcon(info.nFlag);
		TxtLevel.text = info.nLevel.ToString();
		// A join type of 0 selects one localized label, and any other value selects the other.
		TxtJoinType.text = (info.nJoinType == 0) ? Lean.LeanLocalization.GetText("UI_TEXT_534") : Lean.LeanLocalization.GetText("UI_TEXT_533");
		TxtGuildName.text = info.pName;
		TxtMasterName.text = info.pMaster;

		// Type 0 shows nPower, and any other type shows nBattleScore, both comma-formatted.
		if (type == 0)
		{
			TxtScore.text = string.Format("-{0} : {1}", Lean.LeanLocalization.GetText("UI_TEXT_541"), Util.ValueAddComma(info.nPower));
		}
		else
		{
			TxtScore.text = string.Format("-{0} : {1}", Lean.LeanLocalization.GetText("UI_TEXT_299"), Util.ValueAddComma(info.nBattleScore));
		}

		// Index is zero-based, so index 0 shows rank "1".
		TxtRank.text = (index + 1).ToString();
	}
}
