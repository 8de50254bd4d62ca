/*
 * Row showing one guild member: class icon, level name, connection text, attack and defence with
 * commas, PvP and pet battle grade icons with tier text, and master and attendance markers.
 * Clicking the icon opens that member's character info using the DBID saved by RefreshInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildMemberListItem : MonoBehaviour
{
	public GameObject ObjCharIcon;
	public GameObject ObjMaster;
	public GameObject ObjAttend;

	public Text TxtName;
	public Text TxtTime;

	public Text TxtAttack;
	public Text TxtDefence;

	public Image ImgPvpGrade;
	public Text TxtPvpGrade;
	public Image ImgPetBattleGrade;
	public Text TxtPetBattleGrade;

	private long _CharIdx;
	private Image _ImgCharIcon;

	protected void Awake()
	{
		_ImgCharIcon = ObjCharIcon.GetComponent<Image>();
		ObjCharIcon.GetComponent<Button>().onClick.AddListener(()=>{
			_OnClickCharIcon();
		});
	}

	private void _OnClickCharIcon()
	{
		CharInfoManager.Instance.DoOtherCharInfo(_CharIdx);
	}

	public void RefreshInfo(CUserInfo info, bool isMaster)
	{
		// Saved so the icon click opens this row's member; RefreshInfo must run before any click.
		_CharIdx = info.DBID;
		IconPool pIconPool = IconPool.Instance;
		
		_ImgCharIcon.sprite = pIconPool.GetClassIcon(info.Class);
		TxtName.text = Common.FormatLevelName(info.Level, info.Name);
		TxtTime.text = info.Connect;

		TxtAttack.text = Util.ValueAddComma(info.Attack);
		TxtDefence.text = Util.ValueAddComma(info.Defence);

		ImgPvpGrade.sprite = pIconPool.GetPvpGradeIcon(info.PvpGrade);
		TxtPvpGrade.text = Util.ChangeGradeToTier(info.PvpGrade);
		ImgPetBattleGrade.sprite = pIconPool.GetPetBattleGradeIcon(info.PetBattleGrade);
		TxtPetBattleGrade.text = Util.ChangeGradeToTier(info.PetBattleGrade);

		// The master marker is set on or off each time, so reused rows do not keep the previous
		// state.
		if(isMaster){
			ObjMaster.SetActive(true);
		}else{
			ObjMaster.SetActive(false);
		}

		// Value1 of 0 hides the attendance marker, and any other value shows it.
		if(info.Value1 == 0){
			ObjAttend.SetActive(false);
		}else{
			ObjAttend.SetActive(true);
		}
	}
}
