/*
 * Row pairing an enemy with the guild member assigned to it. It shows the enemy's class icon,
 * level name and score, and either that member's details or a battle button when no member is set.
 * Win and lose labels appear once a result exists. Clicking either icon opens that character's
 * info, and the battle button enters a guild battle against the enemy.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildBattleListItem : MonoBehaviour
{
	public GameObject ObjEnemy;
	public Text TxtEnemyName;
	public Text TxtEnemyPower;
	public Text TxtEnemyWinLose;

	public GameObject ObjMember;
	public Text TxtMemberName;
	public Text TxtMemberPower;
	public Text TxtMemberWinLose;

	public Button BtnBattle;

	private long _EnemyCharIdx;
	private Image _ImgEnemyIcon;

	private long _MemberCharIdx;
	private Image _ImgMemberIcon;

	private void Awake()
	{
		// Handlers are added once in Awake. Icon index 0 means the enemy and 1 means the member.
		BtnBattle.onClick.AddListener(() => {
			_OnClickBattle();
		});

		_ImgEnemyIcon = ObjEnemy.GetComponent<Image>();
		ObjEnemy.GetComponent<Button>().onClick.AddListener(()=>{
			_OnClickCharIcon(0);
		});

		_ImgMemberIcon = ObjMember.GetComponent<Image>();
		ObjMember.GetComponent<Button>().onClick.AddListener(()=>{
			_OnClickCharIcon(1);
		});
	}

	public void RefreshInfo(server.GuildBattleInfo info)
	{
		_Initialize();

		IconPool pIconPool = IconPool.Instance;
		
		_EnemyCharIdx = info.EnemyCharIdx;
		_ImgEnemyIcon.sprite = pIconPool.GetClassIcon(info.EnemyJob);
		TxtEnemyName.text = Common.FormatLevelName(info.EnemyLevel, info.EnemyName);
		TxtEnemyPower.text = string.Format("{0} : {1}", Lean.LeanLocalization.GetText("UI_TEXT_886"), Util.ValueAddComma (info.EnemyScore));

		_MemberCharIdx = info.MemberCharIdx;
		// A member index of 0 means nobody is assigned, so only the battle button is offered.
		if(_MemberCharIdx == 0)
		{
			BtnBattle.gameObject.SetActive(true);
		}
		else
		{
			// When the assigned member is the current account, m_bBattle is set to true. This row
			// never sets it back to false.
			if(CAccountInfo.CurrentID == _MemberCharIdx)
				GuildBattleManager.Instance.m_bBattle = true;

			ObjMember.transform.parent.gameObject.SetActive(true);
			TxtMemberName.gameObject.SetActive(true);
			TxtMemberPower.transform.parent.gameObject.SetActive(true);

			_ImgMemberIcon.sprite = pIconPool.GetClassIcon(info.MemberJob);
			TxtMemberName.text = Common.FormatLevelName(info.MemberLevel, info.MemberName);
			TxtMemberPower.text = string.Format("{0} : {1}", Lean.LeanLocalization.GetText("UI_TEXT_886"), Util.ValueAddComma(info.MemberScore));
		}

		// A negative WinLose hides both labels. 0 gives the enemy UI_TEXT_1001 and the member
		// UI_TEXT_1002, and any positive value swaps them.
		if(info.WinLose >= 0)
		{
			TxtEnemyWinLose.gameObject.SetActive(true);
			TxtMemberWinLose.gameObject.SetActive(true);

			if(info.WinLose == 0)
			{
				TxtEnemyWinLose.text = Lean.LeanLocalization.GetText("UI_TEXT_1001");
				TxtMemberWinLose.text = Lean.LeanLocalization.GetText("UI_TEXT_1002");
			}
			else
			{
				TxtEnemyWinLose.text = Lean.LeanLocalization.GetText("UI_TEXT_1002");
				TxtMemberWinLose.text = Lean.LeanLocalization.GetText("UI_TEXT_1001");
			}
		}
	}

	private void _Initialize()
	{
		// Hides every optional part so that a reused row shows only what the new info turns on.
		BtnBattle.gameObject.SetActive(false);

		ObjMember.transform.parent.gameObject.SetActive(false);
		TxtMemberName.gameObject.SetActive(false);
		TxtMemberPower.transform.parent.gameObject.SetActive(false);

		TxtEnemyWinLose.gameObject.SetActive(false);
		TxtMemberWinLose.gameObject.SetActive(false);
	}

	private void _OnClickCharIcon(int index)
	{
		if(index == 0)
		{
			CharInfoManager.Instance.DoOtherCharInfo(_EnemyCharIdx);
		}
		else
		{
			CharInfoManager.Instance.DoOtherCharInfo(_MemberCharIdx);
		}
	}

	private void _OnClickBattle()
	{
		GuildBattleManager.Instance.EnterGuildBattle(_EnemyCharIdx);
	}
}
