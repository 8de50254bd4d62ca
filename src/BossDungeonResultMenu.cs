/*
 * Shows the boss dungeon result. SetChangeInfo reads success or failure, gold, experience and
 * reward item IDs, resolving each ID through the inventory. On success, OnRefresh fills three
 * reward rows and a gold and experience summary. Menu and exit buttons record an exit state and
 * close the view; the back handler then opens the loading menu with that state, using 4 when none
 * was chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BossDungeonResultItem : MonoBehaviour
{
	public const int TYPE_NORMAL	= 0;
	public const int TYPE_GATEKEY	= 1;
	public const int TYPE_VIP		= 2;

	public Text TxtTitle;
	public ItemInvenInfoUI ObjItemInfo;
	public Text TxtName;

	/// <summary>
	/// The type is also the row position: OnRefresh passes 0, 1 and 2 for the normal, gate key and
	/// VIP rows.
	/// </summary>
	public void RefreshInfo(int type, CItem item)
	{
		switch(type)
		{
		case TYPE_NORMAL:
			TxtTitle.text = Lean.LeanLocalization.GetText("UI_TEXT_903");
			break;
		case TYPE_GATEKEY:
			TxtTitle.text = Lean.LeanLocalization.GetText("UI_TEXT_904");
			break;
		case TYPE_VIP:
			TxtTitle.text = Lean.LeanLocalization.GetText("UI_TEXT_905");
			break;
		}

		// A missing item or code 0 hides the item slot and instead shows the gate key text or the
		// VIP step needed.
		if(item != null && item.nCode != 0)
		{
			ObjItemInfo.RefreshInfo(item, 0, 0);
			TxtName.text = DataUtil.GetText(item.nCode);
		}
		else
		{
			ObjItemInfo.transform.parent.gameObject.SetActive(false);

			if(type == TYPE_GATEKEY)
				TxtName.text = Lean.LeanLocalization.GetText("UI_TEXT_929");
			else
				TxtName.text = string.Format(Lean.LeanLocalization.GetText("FM_VIP_STEP"), PaymentManager.BOSSDUNGEON_REWARD);
		}
	}
}

public class BossDungeonResultMenu : BaseMenu
{
	public const string PATH = "prefabs/menu/dungeon/boss/boss_dungeon_result_menu";

	private const int MAX_REWARD_COUNT = 3;

	public const int TYPE_SUCCESS = 0;
	public const int TYPE_FAIL	  = 1;

	public const int KEY_SUCCESS_TYPE	= 0;
	public const int KEY_REWARD_EXP		= 1;
	public const int KEY_REWARD_GOLD	= 2;
	public const int KEY_REWARD_COUNT	= 3;
	public const int KEY_REWARD_ID		= 4;
	
	public GameObject ObjSuccess;
	public GameObject ObjFail;
	public Button BtnMenu;
	public Button BtnExit;

	// Success
	public BossDungeonResultItem[] ObjRewards;
	public Text TxtResult;

	// state
	private int _Type;
	private int _RewardGold;
	private int _RewardExp;
	
	// No Need Save
	private List<CItem> _Rewards;
	private int _ExitState;

	public BossDungeonResultMenu() : base(BossDungeonResultMenu.PATH)
	{
	}

	#region Unity Methods
	protected override void Awake()
	{
		base.Awake();

		// Data
		_ExitState = 0;

		// Events
		BtnMenu.onClick.AddListener(() => {
			_ExitState = 16;
			Singleton<SceneController>.Instance.CloseView();
		});
		BtnExit.onClick.AddListener(() => {
			_ExitState = 4;
			Singleton<SceneController>.Instance.CloseView();
		});

		// UIs
		for(int i = 0; i < ObjRewards.Length; ++i)
		{
			ObjRewards[i].gameObject.SetActive(false);
		}
		ObjSuccess.SetActive(false);
		ObjFail.SetActive(false);
	}

	public override void SetChangeInfo(ChangeMenuInfo info)
	{
		// Data
		_Type = info.GetData(KEY_SUCCESS_TYPE, 0);

		if(_Type == TYPE_SUCCESS)
		{
			_RewardGold = info.GetData(KEY_REWARD_GOLD, 0);
			_RewardExp = info.GetData(KEY_REWARD_EXP, 0);

			// Rewards
			int rewardCount = info.GetData(KEY_REWARD_COUNT, 0);
			_Rewards = new List<CItem>(rewardCount);

			for(int i = 0; i < rewardCount; ++i)
			{
				// IDs sit under consecutive keys from KEY_REWARD_ID, read as long. An unknown ID
				// gets a new item, so the list length always equals the reward count.
				CItem item = Inventory.Instance.GetItem(info.GetData(KEY_REWARD_ID + i, 0L));
				if(item != null)
					_Rewards.Add(item);
				else
					_Rewards.Add(Inventory.Instance.GetNewItem());
			}

			ObjSuccess.SetActive(true);
		}
		else
		{
			ObjFail.SetActive(true);
		}
	}

	public override void OnRefresh()
	{
		switch(_Type)
		{
		case TYPE_SUCCESS:	// SUCCESS

			// Always fills three rows, so a success needs at least three rewards and three
			// ObjRewards or the indexing throws.
			for(int i = 0; i < MAX_REWARD_COUNT; ++i)
			{
				ObjRewards[i].gameObject.SetActive(true);
				ObjRewards[i].RefreshInfo(i, _Rewards[i]);
			}

			TxtResult.text = string.Format("{0} : <color=#42a64f>+{1}</color>\n{2} : <color=#42a64f>+{3}</color>", 
				Lean.LeanLocalization.GetText("UI_TEXT_97"), 
				Util.ValueAddComma(_RewardGold),
				Lean.LeanLocalization.GetText("UI_TEXT_540"),
				Util.ValueAddComma(_RewardExp));

			break;
		case TYPE_FAIL:		// FAIL
			break;
		}
	}

	public override bool OnBackPressed()
	{
		if(_ExitState == 0)
			_ExitState = 4;
		Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(2, "prefabs/menu/loading/loading_menu", _ExitState));
		return false;
	}
	#endregion
	
	#region Private Methods
	/// <summary>
	/// Calls PauseMap_Draw every frame while this menu is active.
	/// </summary>
	protected void Update()
	{
		Map.Instance.PauseMap_Draw();
	}
	#endregion
}
