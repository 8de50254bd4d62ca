/*
 * Shows a time dungeon's gold or experience reward from the menu change info. It records which
 * button closed the view, so the back handler can open the loading menu with that exit state.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeDungeonResultMenu : BaseMenu
{
	public const string PATH = "prefabs/menu/dungeon/time_dungeon_result_menu";

	public const int TYPE_GOLD = 0;
	public const int TYPE_EXP = 1;

	public const int KEY_REWARD_TYPE	= 0;
	public const int KEY_REWARD_COUNT	= 1;

	public Button BtnMenu;
	public Button BtnExit;

	public Image ImgIcon;
	public Text TxtReward;
	public Text TxtResult;
	public Text TxtScore;


	private int _Type;
	private int _Count;
	private int _ExitState;

	public TimeDungeonResultMenu() : base(TimeDungeonResultMenu.PATH)
	{
	}

	protected override void Awake()
	{
		base.Awake();

		_ExitState = 0;

		BtnMenu.onClick.AddListener( delegate {
			_ExitState = 17;
			Singleton<SceneController>.Instance.CloseView();
			} );
		BtnExit.onClick.AddListener( delegate {
			_ExitState = 4;
			Singleton<SceneController>.Instance.CloseView();
			} );
	}

	public override void SetChangeInfo(ChangeMenuInfo info)
	{
		_Type = info.GetData(KEY_REWARD_TYPE, 0);
		_Count = info.GetData(KEY_REWARD_COUNT, 0);
	}

	public override void OnRefresh()
	{
		// Any type other than 0 or 1 leaves the reward text and icon unchanged.
		switch(_Type)
		{
		case TYPE_GOLD:
			TxtReward.text = string.Format("{0} : {1}", Lean.LeanLocalization.GetText("UI_TEXT_97"), _Count );
			ImgIcon.sprite = IconPool.Instance.GetEtcIcon(0);
			break;
		case TYPE_EXP:
			TxtReward.text = string.Format("{0} : {1}", Lean.LeanLocalization.GetText("UI_TEXT_540"), _Count) ;
			ImgIcon.sprite = IconPool.Instance.GetEtcIcon(3);
			break;
		}
	}

	public override bool OnBackPressed()
	{
		// Backing out without a button press defaults to exit state 4; the menu button uses 17
		// here.
		if(_ExitState == 0)
			_ExitState = 4;
		Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(2, "prefabs/menu/loading/loading_menu", _ExitState));
		return false;
	}

	/// <summary>
	/// Calls PauseMap_Draw every frame while this menu is active.
	/// </summary>
	protected void Update()
	{
		Map.Instance.PauseMap_Draw();
	}
}
