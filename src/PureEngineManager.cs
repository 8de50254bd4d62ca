/// <summary>
/// 순수 엔진관리자.
/// </summary>
public class PureEngineManager
{
	/// <summary>
	/// Material kinds passed as type or nKind. Every method here treats any value other than
	/// TYPE_PURE as the item (battery) kind.
	/// </summary>
	public const int TYPE_PURE = 0;
	public const int TYPE_ITEM = 1;

	/// <summary>
	/// These are the amounts one use needs, as returned by GetNeedPureEngineMaterial: 250 pure for
	/// TYPE_PURE, otherwise one battery.
	/// </summary>
	public const int USE_PURE_COUNT = 250;
	public const int USE_BATTERY_COUNT = 1;

	/// <summary>
	/// These are the result codes of PureEngine_Check. Zero means usable, and each negative value
	/// names the first condition that failed; CheckPureEngine turns that code into its own popup.
	/// </summary>
	public const int PUREMENU_USE_POSSIBLE = 0;
	public const int PUREMENU_USE_IMPOSSIBLE_PUREVALUE = -1;
	public const int PUREMENU_USE_IMPOSSIBLE_BATTERY = -2;
	public const int PUREMENU_USE_IMPOSSIBLE_INVEN = -3;

	#region ----- getter / setter

	private static PureEngineManager _instance = null;

	public static PureEngineManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PureEngineManager();
			}
			return _instance;
		}
	}

	#endregion


	public void Initialize()
	{

	}

	/// <summary>
	/// 순수 엔진관리자 사용조건 확인하기
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public bool CheckPureEngine(int type)
	{
		// Turns the check code into UI. Only PUREMENU_USE_POSSIBLE returns true; every other code
		// shows a popup and falls through to return false.
		int nResult = PureEngine_Check(type);

		if (nResult == PUREMENU_USE_POSSIBLE)
		{
			return true;
		}
		else if (nResult == PUREMENU_USE_IMPOSSIBLE_INVEN)
		{
			BasePopup pPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");

			pPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_57_TITLE", true));
			pPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_31_DESC", true));
		

			//listener
			pPopup.AddListener((result) =>
			{
				// The expand list menu opens only when the confirm popup reports result 0; any
				// other result just closes it.
				if (result == 0)
				{
					ChangeMenuInfo pChangeMenu = new ChangeMenuInfo(1, "prefabs/menu/expand/expand_list_menu");
					pChangeMenu.PutData(0, 0);

					Singleton<SceneController>.Instance.AppendMenu(pChangeMenu);

				}

			});


		}
		else if (nResult == PUREMENU_USE_IMPOSSIBLE_PUREVALUE)
		{
			BasePopup pPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");

			pPopup.SetDescription(string.Format("{0}|<color={2}>{1}</color>", Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENOUGH_PURE", true), Lean.LeanLocalization.GetText("UI_TEXT_958", true), DefineColor.HEXCOLOR_ORANGE));
		}
		else if (nResult == PUREMENU_USE_IMPOSSIBLE_BATTERY)
		{
			// When a battery is missing, the shared not-enough popup is used with the battery item
			// id instead of building a popup here.
			PopupCreate.Instance.CreateNotEnoughPopup(4, ItemManager.FUNCITEM_BATTERY, null);
		}

		return false;
	}

	/// <summary>
	/// 순수 엔진관리자 사용 프로토콜 요청
	/// </summary>
	/// <param name="type"></param>
	public void DoPureEngine(int type)
	{
		// Sends the use request without calling PureEngine_Check, so the conditions hold only if
		// the caller checked them first. The listener refreshes the current view once the reply
		// arrives.
		PureEngineProtocol pProtocol = (PureEngineProtocol)ProtocolFactory.Create(133);

		if (type == TYPE_PURE)
		{
			pProtocol.Type = TYPE_PURE;
		}
		else
		{
			pProtocol.Type = TYPE_ITEM;
		}

		pProtocol.SetListener(() =>
		{
			Singleton<SceneController>.Instance.RefreshView();
		});

		Singleton<GameNetwork>.Instance.SendProtocol(pProtocol);
	}

	/// <summary>
	/// 순수엔진 필요정수값
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public int GetNeedPureEngineMaterial(int type)
	{
		if (type == TYPE_PURE)
		{
			return USE_PURE_COUNT;
		}
		else
		{
			return USE_BATTERY_COUNT;
		}
	}

	/// <summary>
	/// 순수엔진재료 갯수
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public int GetHavePureEngineMaterial(int type)
	{
		if (type == TYPE_PURE)
		{
			return PureManager.Instance.GetCurPure();
		}
		else
		{
			int nBateccryCount = 0;

			// The battery stack is looked up under the negated item constant. With no stack the
			// count stays 0, which fails the one-battery requirement.
			CItem pItem = Inventory.Instance.GetItem(-ItemManager.FUNCITEM_BATTERY);

			if (pItem != null)
				nBateccryCount = pItem.prBundle.GetValue();

			return nBateccryCount;
		}
	}

	/// <summary>
	/// 순수 엔진관리자 사용조건 check(공용)(팝업에서 확인용으로만 쓸것)
	/// </summary>
	/// <returns>The engine check.</returns>
	/// <param name="nKind">N kind. (0:순수 축냉기, 1 : 건전지)</param>
	public int PureEngine_Check(int nKind)
	{
		//인벤 (가방) 공간 체크
		bool bInvenCheck = Inventory.Instance.CheckEmptyInven(1);

		int nRet = PUREMENU_USE_POSSIBLE;

		// Inventory space is tested first, so a full bag returns PUREMENU_USE_IMPOSSIBLE_INVEN
		// even when material is also short.
		if (!bInvenCheck)
		{
			nRet = PUREMENU_USE_IMPOSSIBLE_INVEN;
		}
		else if (nKind == TYPE_PURE)
		{
			int nHaveCount = GetHavePureEngineMaterial(TYPE_PURE);

			int nNeedCount = GetNeedPureEngineMaterial(TYPE_PURE);

			// For example, 249 pure against the need of 250 gives
			// PUREMENU_USE_IMPOSSIBLE_PUREVALUE, while exactly 250 passes.
			if (nHaveCount < nNeedCount)
			{
				nRet = PUREMENU_USE_IMPOSSIBLE_PUREVALUE;
			}
		}
		else
		{
			int nHaveCount = GetHavePureEngineMaterial(TYPE_ITEM);

			int nNeedCount = GetNeedPureEngineMaterial(TYPE_ITEM);

			if (nHaveCount < nNeedCount)
			{
				nRet = PUREMENU_USE_IMPOSSIBLE_BATTERY;
			}
		}


		return nRet;
	}
}
