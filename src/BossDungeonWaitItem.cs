/*
 * Shows one waiting party member in the boss dungeon lobby list. RefreshInfo copies a user's class
 * icon, level and name, attack, defence and status into the row. It also remembers the user's
 * DBID, which a later click on the class icon hands to CharInfoManager. The action button's parent
 * is hidden on every refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossDungeonWaitItem : MonoBehaviour 
{
	public GameObject ObjCharIcon;
	public Text TxtName;
	public Text TxtStatus;
	public Text TxtAttack;
	public Text TxtDefence;
	public Text TxtButton;
	public Button BtnAction;
	
	
	private Image _ImgCharIcon;
	private long _CharIdx;
	
	
	protected void Awake() 
	{
		_ImgCharIcon = ObjCharIcon.GetComponent<Image>();
		
		Button icon = ObjCharIcon.GetComponent<Button>();
		icon.onClick.AddListener( () => { _OnClickCharIcon(); } );
	}
	
	private void _OnClickCharIcon()
	{
		CharInfoManager.Instance.DoOtherCharInfo(_CharIdx);
	}
	
	public void RefreshInfo(CDungeonWaitUser user)
	{
		_CharIdx = user.DBID;
		
		IconPool pool = IconPool.Instance;
		_ImgCharIcon.sprite = pool.GetClassIcon(user.Class);
		TxtName.text = Common.FormatLevelName(user.Level, user.Name);
		TxtAttack.text = user.Attack.ToString();
		TxtDefence.text = user.Defence.ToString();
		
		// Only statuses -1, 0 and 1 set text; any other value leaves the status text from an
		// earlier refresh.
		switch (user.Status) {
		case -1:
			TxtStatus.text = Lean.LeanLocalization.GetText( "UI_TEXT_860" );
			break;
		case 0:
			TxtStatus.text = Lean.LeanLocalization.GetText( "UI_TEXT_861" );
			break;
		case 1:
			TxtStatus.text = Lean.LeanLocalization.GetText( "UI_TEXT_862" );
			break;
		}

		BtnAction.transform.parent.gameObject.SetActive(false);
	}
	
	public void SetListener(IntMessage message, System.Action<int> listener)
	{
		if (BtnAction != null)
			BtnAction.onClick.AddListener( () => { listener.Invoke(message.value); } );
	}
}
