/*
 * Offers create and enter choices for a dungeon room, closing with RESULT_CREATE (100) or
 * RESULT_ENTER (200), while the close button returns RESULT_OK (0), so listeners can tell all
 * three apart.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonEnterPopup : BasePopup
{
    public const string PATH = "prefabs/popup/dungeon/dungeon_enter_popup";

	public const int RESULT_CREATE = 100;
	public const int RESULT_ENTER = 200;
	
	[Header("Elements")]
	public Button BtnCreateRoom;
	public Button BtnEnterRoom;
	public Button BtnClose;

	public DungeonEnterPopup() : base(PATH)
	{
		
	}
	
	protected override void Awake()
	{
		base.Awake();

		BtnClose.onClick.AddListener(() => { _ClosePopup(RESULT_OK); });
		
		BtnEnterRoom.onClick.AddListener(() => { _ClosePopup(RESULT_ENTER); });
		BtnCreateRoom.onClick.AddListener(() => { _ClosePopup(RESULT_CREATE); });
	}
}
