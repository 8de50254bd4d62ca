/*
 * Three-tab menu (my info, inventory, skill) whose tab badges follow NotificationManager. In
 * Awake, when status 4 is set outside the tutorial, it releases each equipped item whose
 * nRemainTime is 0. While enabled, a coroutine checks once per GameGlobal.LoadSecond and repaints
 * badges only when the change flag is set.
 */
using UnityEngine;
using System.Collections;

public class GameMenu : BaseMenu
{
 	public const string PATH = "prefabs/menu/game/game_menu";

	public const int STATE_MYINFO = 0;
	public const int STATE_INVEN = 1;
	public const int STATE_SKILL = 2;

	public static readonly string[] TAB_LABELS = new string[]
	{
		"UI_TEXT_1", "UI_TEXT_15", "UI_TEXT_24",
	};

 	public GameMenu()
	: base(PATH, TAB_LABELS, TAB_WARNS, TAB_QUESTIONS)
	{
	}

	/// <summary>
	/// Static initializers run before any constructor, so both arrays exist by the time the base
	/// constructor receives them.
	/// </summary>
	private static bool[] TAB_WARNS = new bool[3];
	private static bool[] TAB_QUESTIONS = new bool[3];

	private bool _IsCheck;

	protected override void Awake()
	{
		base.Awake();

		if (NotificationManager.GetStatus(4)
			&& !Singleton<TutorialController>.Instance.IsTutorial())
		{
			for (int i = 0; i < Inventory.MAX_EQUIP_ITEM_SLOT; ++i)
			{
				var equipItem = Inventory.Instance.GetEquipItem(i);
				if (equipItem == null || equipItem.nDBID == 0)
				{
					continue;
				}

				if (equipItem.nRemainTime == 0)
				{
					ItemManager.Instance.ReleaseEquipmentItem(equipItem);
				}
			}
		}
	}

	protected override void OnEnable()
	{
		_IsCheck = true;
		StartCoroutine(_OnProcess());
		// Setting the change flag makes the first poll repaint the badges.
		NotificationManager.SetChange(true);

		base.OnEnable ();
	}

	private void OnDisable()
	{
		// Clearing the flag ends the polling loop on its next pass.
		_IsCheck = false;
	}

	private IEnumerator _OnProcess()
	{
		while (_IsCheck)
		{
			if (NotificationManager.GetChange())
			{
				_RefreshNoti();
			}
			yield return GameGlobal.LoadSecond;
		}
	}

	private void _RefreshNoti()
	{
		if (NotificationManager.GetStatus(0))
		{
			SetTabQuestion(STATE_MYINFO, true);
		}
		else
		{
			SetTabQuestion(STATE_MYINFO, false);
		}
		if (NotificationManager.GetStatus(1))
		{
			SetTabWarn(STATE_INVEN, true);
		}
		else
		{
			SetTabWarn(STATE_INVEN, false);
		}

		// The flag is cleared so later polls skip the repaint until something sets it again.
		NotificationManager.SetChange(false);

		if (MenuScene.Instance != null)
		{
			MenuScene.Instance.RefreshTabLabels();
		}
	}

	public override bool OnBackPressed()
	{
		if (Singleton<TutorialController>.Instance.IsTutorial())
		{
			Singleton<TutorialController>.Instance.CompleteTutorial();
		}

		// Status 4 is cleared on leaving, but only outside the tutorial.
		if (NotificationManager.GetStatus(4)
			&& !Singleton<TutorialController>.Instance.IsTutorial())
		{
			NotificationManager.ChangeStatus(4, false);
		}

		return base.OnBackPressed();
	}

}
