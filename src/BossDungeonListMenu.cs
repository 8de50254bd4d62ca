/*
 * Builds the boss dungeon list with one BossDungeonListItem per monster; consecutive dungeon rows
 * sharing a monster code feed the same item. Each row's cost category picks which entry button it
 * fills: gate key, paid or VIP-free. Every button sends its row index to OnClickButton, which
 * turns it into a dungeon code and opens the wait menu. Each item also compares its position with
 * the parent ScrollRect and shows its monster model only near the visible range.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossDungeonListItem : MonoBehaviour
{
	private const int MAX_VIEW_ITEM = 3;

	public Text TxtTitle;
	public Text TxtAttack;
	public Text TxtDefence;
	public Text TxtQuest;
	public BuyButtonUI BtnPure;
	public BuyButtonUI BtnVip;
	public BuyButtonUI BtnGateKey;
	public Text TxtVip;
	public MonsterRawImage ObjMonsterImg;
	private ScrollRect _ParentScrollRect;
	private int _MaxCount;
	private int _CurrentIndex;
	private bool _IsShowFace;
	private int _CurrentMonCode;

	#region Unity Methods
	private void Awake()
	{
		_IsShowFace = false;
	}

	private void Update()
	{
		if(_ParentScrollRect == null)
		{
			_ParentScrollRect = GetComponentInParent<ScrollRect>();
		}
		else
		{
			// Maps the scroll position to the first visible item. With 7 items and scroll at 0.5,
			// middleIndex is (int)(4*0.5)=2, so items 2 to 5 show their model.
			int middleIndex = (int)((_MaxCount - MAX_VIEW_ITEM) * _ParentScrollRect.horizontalNormalizedPosition);

			if(middleIndex <= _CurrentIndex && middleIndex + MAX_VIEW_ITEM >= _CurrentIndex)
			{
				_IsShowFace = true;
				ObjMonsterImg.gameObject.SetActive(_IsShowFace);
				ObjMonsterImg.SetMonsterCode(_CurrentMonCode);
			}
			else
			{
				if(_IsShowFace)
				{
					_IsShowFace = false;
					ObjMonsterImg.gameObject.SetActive(_IsShowFace);
				}
			}
		}
	}
	#endregion

	private void _Initilize()
	{
		BtnPure.transform.parent.gameObject.SetActive(false);
		BtnVip.transform.parent.gameObject.SetActive(false);
		BtnGateKey.transform.parent.gameObject.SetActive(false);
		TxtQuest.gameObject.SetActive(false);
		TxtVip.transform.parent.gameObject.SetActive(false);
	}

	private void _InitVip(int nState, int index)
	{
		// Free counts are stored 7 per difficulty state, so state 1 item 2 reads slot 9.
		int freeCount = PaymentManager.m_pVipInfo.pBossDungeonFree[nState * 7 + index];

		if(freeCount > 0)
		{
			TxtVip.transform.parent.gameObject.SetActive(true);
			BtnVip.transform.parent.gameObject.SetActive(true);
			TxtVip.text = string.Format(Lean.LeanLocalization.GetText("FM_ENTER_FREE"), freeCount);
		}
		else
		{
			BtnPure.transform.parent.gameObject.SetActive(true);
		}
	}

	#region Public Methods
	public void AddPureListener(System.Action listener)
	{
		Button btn = BtnPure.GetComponent<Button>();
		if(btn != null)
		{
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(() => {listener();});
		}
	}

	public void AddVipListener(System.Action listener)
	{
		Button btn = BtnVip.GetComponent<Button>();
		if(btn != null)
		{
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(() => {listener();});
		}
	}

	public void AddKeyListener(System.Action listener)
	{
		Button btn = BtnGateKey.GetComponent<Button>();
		if(btn != null)
		{
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(() => {listener();});
		}
	}

	public void RefreshInfo(int nState, int index, int maxCount)
	{
		_Initilize();
		// Rows come in pairs per monster, so halving the row index gives the item position; row 5
		// is item 2.
		_CurrentIndex = index >> 1;
		_MaxCount = maxCount;

		// Mon
		int dungeonCode = Util.GetCode(70, nState, index);
		int monCode = DataUtil.GetInfo(dungeonCode, 10);
		TxtTitle.text = DataUtil.GetText(monCode);

		int attack = DataUtil.GetInfo(dungeonCode, 8);
		TxtAttack.text = Util.ValueAddComma(attack);

		int defence = DataUtil.GetInfo(dungeonCode, 9);
		TxtDefence.text = Util.ValueAddComma(defence);

		int lockQuestCode = DataUtil.GetInfo(dungeonCode, 11);

		// A completed unlock quest shows the entry buttons; otherwise only a locked message naming
		// that quest is shown.
		if(QuestManager.Instance.CheckComletedQuest(lockQuestCode))
		{
			_InitVip(nState, _CurrentIndex);
			BtnGateKey.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			TxtQuest.gameObject.SetActive(true);
			string questName = DataUtil.GetText(lockQuestCode);
			TxtQuest.text = string.Format(Lean.LeanLocalization.GetText("DT_POPUP_SYS_CLOSED_DESC"), questName, DefineColor.HEXCOLOR_GREEN);
		}

		_CurrentMonCode = monCode;
	}

	public void SetPureButton(int count)
	{
		BtnPure.Refresh(3, count);
	}

	public void SetVipButton(int count)
	{
		BtnVip.Refresh(0, count);
	}

	public void SetGateKeyButton(int count)
	{
		BtnGateKey.Refresh(4, count);
	}
	#endregion
}

public class BossDungeonListMenu : BaseListMenu
{
	public const string PATH = "prefabs/menu/dungeon/boss/boss_dungeon_list_menu";

	public const int STATE_NORMAL = 0;
	public const int STATE_HARD   = 1;

	/// <summary>
	/// Characters below level 45 get only the normal tab.
	/// </summary>
	public BossDungeonListMenu() : base(BossDungeonListMenu.PATH, TAB_LABELS)
	{
		if(GameGlobal.m_pSlotInfo.prLevel.GetValue() < 45)
			TabLabels = new string[]
			{ 
				"UI_TEXT_652" 
			};
	}

	public static readonly string[] TAB_LABELS = new string[]
	{ 
		"UI_TEXT_652", // 일반
		"UI_TEXT_928"  // 어려움
	};

	public override void OnRefresh()
	{
		_RefreshList();
	}

	private void _RefreshList()
	{
		_ClearListItems();

		int dungeonCount = DataUtil.GetCount(70, nCurrentState);
		// Holds the previous row's monster code; starting at 0 means the first row with a nonzero
		// code opens an item.
		int lastIndex = 0;
		BossDungeonListItem item = null;

		// A new item starts whenever the monster code differs from the previous row, so rows for
		// one monster must be adjacent.
		for(int i = 0; i < dungeonCount; ++i)
		{
			int mondCode = DataUtil.GetInfo(70, nCurrentState, i, 10);

			// 게이트 키 유무에 따른 UI 처리
			if(mondCode != lastIndex)
			{
				lastIndex = mondCode;

				item = _InsertListItem().GetComponent<BossDungeonListItem>();

				// dungeonCount >> 1 is passed as the item count, assuming two rows per monster.
				item.RefreshInfo(nCurrentState, i, dungeonCount >> 1);
			}

			if(item != null)
			{
				int category = Util.GetCategory(DataUtil.GetInfo(70, nCurrentState, i, 1));

				int amount = DataUtil.GetInfo(70, nCurrentState, i, 2);

				// Category 4 rows fill the gate key button. Any other row fills the VIP button if
				// this item still has a free entry, or the paid button otherwise.
				if(category == 4)
				{
					item.SetGateKeyButton(amount);

					IntMessage message = new IntMessage(i);
					// A fresh IntMessage per row keeps that row's index in the lambda, since the
					// shared for variable would end at dungeonCount.
					item.AddKeyListener(() => { OnClickButton(message); });
				}
				else
				{
					int listIndex = nCurrentState * 7 + (i >> 1);
					if(PaymentManager.m_pVipInfo.pBossDungeonFree[listIndex] == 0)
					{
						item.SetPureButton(amount);

						IntMessage message = new IntMessage(i);
						item.AddPureListener(() => { OnClickButton(message); });
					}
					else
					{
						item.SetVipButton(amount);

						IntMessage message = new IntMessage(i);
						item.AddVipListener(() => { OnClickButton(message); });
					}
				}
			}
		}

		_ScrollToFirst();
	}

	private void OnClickButton(IntMessage message)
	{
		int dungeonCode = Util.GetCode(70, nCurrentState, message.value);
		RealTimeDungeonManager.Instance.EnterWaitMenu(dungeonCode);
	}
}
