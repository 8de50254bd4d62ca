public class PureManager
{
	#region ----- getter / setter

	private static PureManager _instance = null;

	public static PureManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PureManager();
			}
			return _instance;
		}
	}

	#endregion

	// 유저 슬롯 정보.
	private CSlotInfo					pSlotInfo = null;

	// 정수 변경 리스너.
	private System.Action				pPureListener = null;


	/// <summary>
	/// Must run before any getter or setter, because pSlotInfo stays null until then.
	/// </summary>
	public void Initialize()
	{
		pSlotInfo = GameGlobal.m_pSlotInfo;
	}

	// 정수 변경 리스너 설정.
	public void SetPureListener(System.Action listener)
	{
		// Only one listener is held: setting it replaces the previous one, and null disables
		// refreshes.
		pPureListener = listener;
	}

	//정수뷰 업데이트
	private void _RefreshPureView()
	{
		if (pPureListener == null)
			return;

		pPureListener();
	}

	/// <summary>
	/// 현재 정수 반환.
	/// </summary>
	/// <returns>현재 정수.</returns>
	public int GetCurPure()
	{
		return pSlotInfo.prCurPure.GetValue();
	}

	/// <summary>
	/// 최대 정수 반환.
	/// </summary>
	/// <returns>최대 정수.</returns>
	public int GetMaxPure()
	{
		return pSlotInfo.nMaxPure;
	}

	/// <summary>
	/// 정수 적용.
	/// </summary>
	/// <param name="pure">정수.</param>
	/// <returns>변경된 정수 값.</returns>
	public int SetApplyPure(int pure)
	{
		int nOldPureValue = pSlotInfo.prCurPure.GetValue();

		pSlotInfo.prCurPure.SetValue(pure);

		_RefreshPureView();

		return (pure - nOldPureValue);
	}

	/// <summary>
	/// 정수를 추가할 수 있는지 확인
	/// </summary>
	/// <returns>bool</returns>
	/// <param name="nPure">N pure.</param>
	public bool Give_AddPureCheck(int nPure)
	{

		if (nPure <= 0)
			return false;

		// Passes even when nPure would go past the maximum, because Give_AddPure clamps; the toast
		// shows only when already full.
		if (pSlotInfo.prCurPure.GetValue() >= pSlotInfo.nMaxPure)
		{
			Singleton<ToastManager>.Instance.ShowMessage(32);

			return false;
		}

		return true;
	}

	/// <summary>
	/// 정수 추가.
	/// </summary>
	/// <param name="nPure">추가할 정수량.</param>
	public void Give_AddPure(int nPure)
	{
		if (nPure <= 0)
			return;

		nPure += pSlotInfo.prCurPure.GetValue();

		// 최대 정수를 넘는지 체크.
		if (nPure > pSlotInfo.nMaxPure)
		{
			nPure = pSlotInfo.nMaxPure;
		}

		// 정수량 설정.
		pSlotInfo.prCurPure.SetValue(nPure);

		_RefreshPureView();
	}

	/// <summary>
	///정수 사용.
	/// </summary>
	/// <param name="nPure">사용할 정수량.</param>
	/// <returns><c>true</c>, if pure was used, <c>false</c> otherwise.</returns>
	public bool Use_Pure(int nPure)
	{
		// On a shortage nothing changes and no refresh fires; using the whole amount leaves 0.
		if (pSlotInfo.prCurPure.GetValue() < nPure)
		{
			return false;
		}

		pSlotInfo.prCurPure.AddValue(-nPure);

		// 정수 뷰 갱신.
		_RefreshPureView();

		return true;
	}
};
