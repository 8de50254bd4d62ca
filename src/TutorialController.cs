/// <summary>
/// 튜토리얼 컨트롤러.
/// </summary>
public class TutorialController : Singleton<TutorialController>
{
	#region Define

	/// <summary> 프리팹 경로. </summary>
	public const string PATH = "prefabs/tutorials/tutorial_arrow_container";

	#endregion

	#region Kind

	/// <summary> 없음 </summary>
	public const int KIND_NONE = 0;

	/// <summary> 무기 장착. </summary>
	public const int KIND_EQUIP_WEAPON = 1;

	/// <summary> 빛 먹이 </summary>
	public const int KIND_LIQUOR = 2;

	/// <summary> 오른쪽 자동 이동. </summary>
	public const int KIND_AUTOMOVE = 3;

	/// <summary> 펫 뽑기 </summary>
	public const int KIND_LOTTERY_PET = 5;

	/// <summary> 펫 장착 </summary>
	public const int KIND_EQUIP_PET = 6;

	/// <summary> 웨이포인트 활성화 </summary>
	public const int KIND_WAYPOINT = 7;

	/// <summary> 맵 이동. </summary>
	public const int KIND_MOVE_MAP = 9;

	/// <summary> 무기 뽑기 </summary>
	public const int KIND_LOTTERY_WEAPON = 10;

	/// <summary> 무기 강화 </summary>
	public const int KIND_ENCHANT_WEAPON = 11;

	/// <summary> 퓨어 엔진 퓨어(갯수) </summary>
	public const int KIND_PUREENGINE_PURE = 12;

	/// <summary> 퓨어 엔진 퓨어(배터리) </summary>
	public const int KIND_PUREENGINE_BATTERY = 13;

	/// <summary> PVP </summary>
	public const int KIND_PVP = 14;

	/// <summary> 뉴비 길드 입장 </summary>
	public const int KIND_NEWBIE_GUILD = 16;

	/// <summary> 무한의 탑 </summary>
	public const int KIND_INFINITE = 17;

	/// <summary> 펫 배틀 </summary>
	public const int KIND_PETBATTLE = 18;

	/// <summary> 서브 퀘스트 </summary>
	public const int KIND_SUBQUEST = 21;

	/// <summary> 능력치 분배 </summary>
	public const int KIND_STATPOINT = 22;

	#endregion

	#region Format

	/// <summary> 팁 키 포맷</summary>
	private const string FORMAT_TIP_KEY = "TT_{0:D3}_{1}";

	#endregion

	#region Variables

	/// <summary> 퀘스트 메니저</summary>
	private QuestManager _QuestManager = null;

	/// <summary> 타겟 게임 오브젝트</summary>
	private UnityEngine.GameObject _TargetObject = null;

	/// <summary> 튜토리얼 화살표</summary>
	private TutorialArrow _TutorialArrow = null;

	/// <summary> 튜토리얼 종류</summary>
	private int _Kind = 0;

	/// <summary> 튜토리얼 스텝</summary>
	private int _Step = 0;

	#endregion

	#region Properties
	#endregion

	#region Functions

	/// <summary>
	///	생성자.
	/// </summary>
	protected TutorialController()
	{
		_QuestManager = QuestManager.Instance;
		// Starts with no tutorial kind, so Update and Next do nothing until CheckTutorialMode
		// picks one.
		_InitilizeKind(KIND_NONE);
	}

	/// <summary>
	///	초기화 함수.
	/// </summary>
	private void Awake()
	{
		UnityEngine.GameObject prefab = Util.Instance.LoadPrefab(PATH);
		// Kept across scene loads and under this controller, so one arrow serves every scene.
		_TutorialArrow = UnityEngine.Object.Instantiate(prefab).GetComponent<TutorialArrow>();
		UnityEngine.Object.DontDestroyOnLoad(_TutorialArrow.gameObject);

		_TutorialArrow.transform.SetParent(this.gameObject.transform);

		Hide();
	}

	/// <summary>
	///	종류 반환.
	/// </summary>
	public int GetKind()
	{
		return _Kind;
	}

	/// <summary>
	/// 단계 반환.
	/// </summary>
	public int GetStep()
	{
		return _Step;
	}

	/// <summary>
	///	튜토리얼 스텝 넘기기.
	/// </summary>
	public void Next()
	{
		if (_Kind == KIND_NONE)
			return;

		_Step++;
		_TargetObject = null;
		
		// Clearing the target lets Update poll the TutorialBase screens again for the new step.
		_TutorialArrow.Clear();
	}

	/// <summary>
	///	다음 튜토리얼 설정.
	/// </summary>
	public void SetupNext(int kind, int step)
	{
		_InitilizeKind(kind);
		// Sets the step after _InitilizeKind, which resets it to 0.
		_Step = step;
	}

	/// <summary>
	///	종류 초기화.
	/// </summary>
	private void _InitilizeKind(int kind)
	{
		_Kind = kind;
		_Step = 0; // 초기 스텝. 이후 체크시 자동 증가.

		_TargetObject = null;
	}

	/// <summary>
	///	튜토리얼 모드 체크.
	/// </summary>
	public void CheckTutorialMode()
	{
		if (_Kind != KIND_NONE)
			return;

		if (_QuestManager == null)
			return;

		CQuestInfo quest = _QuestManager.m_pCurMainQuest;
		// A main quest with state 4 starts no tutorial.
		if (quest.nState == 4)
			return;

		// The tutorial kind comes from quest data; zero or below means the quest has none.
		quest.nTutorial = DataUtil.GetInfo(quest.nCode, TutorialController.KIND_INFINITE);
		if (quest.nTutorial <= 0)
			return;

		// A quest already counted has no tutorial.
		if (quest.prCount.GetValue() > 0)
			return;
		
		Show();
		
		AutoAttack.Instance.AutoAttack_Reset();
		
		_InitilizeKind(quest.nTutorial);
		// Step stays 0 until the banner ends and calls Next, so screens first act at step 1.
		_TutorialArrow.StartTutorial(quest.nCode);
	}

	/// <summary>
	///	업데이트 함수.
	/// </summary>
	private void Update()
	{
		if (_Kind == KIND_NONE)
			return;
		
		// Polling stops while a target is shown, so each step is set up once until Next clears it.
		if (_TargetObject != null)
			return;

		// Every active TutorialBase on screen gets the current kind and step, and the one owning
		// it sets the target.
		TutorialBase[] components = UnityEngine.Object.FindObjectsOfType<TutorialBase>();
		for (int i = 0; i < components.Length; ++i)
			components[i].OnProcess();
	}

	/// <summary>
	///	타겟 오브젝트 설정.
	/// </summary>
	public void SetTargetObject(UnityEngine.GameObject obj, bool isToggle = true)
	{
		if (obj == null)
			return;

		StartCoroutine(_RefreshArrow(obj, isToggle));
	}

	/// <summary>
	///	화살표 갱신.
	/// </summary>
	private System.Collections.IEnumerator _RefreshArrow(UnityEngine.GameObject obj, bool isToggle = true)
	{
		// Waits until the frame ends so screens opened this frame are laid out first.
		yield return GameGlobal.EndFrame;

		// Set after the wait, so Update may call OnProcess again in between and start more than
		// one coroutine.
		_TargetObject = obj;

		// The key uses the step minus one, e.g. kind 11 at step 4 gives "TT_011_3".
		_TutorialArrow.SetTip(Lean.LeanLocalization.GetText(string.Format(FORMAT_TIP_KEY, _Kind, (_Step - 1)), true));
		_TutorialArrow.SetTarget(obj, isToggle);
	}
	
	/// <summary>
	///	임시 화살표 갱신.
	/// </summary>
	public void SetTempTarget(UnityEngine.Vector2 position, System.Action listener)
	{
		StartCoroutine(_RefreshArrow(position, listener));
	}
	
	/// <summary>
	///	화살표 갱신.
	/// </summary>
	private System.Collections.IEnumerator _RefreshArrow(UnityEngine.Vector2 position, System.Action listener)
	{
		yield return GameGlobal.EndFrame;

		// The temporary button stands in as the target so Update stops polling.
		_TargetObject = _TutorialArrow.BtnTempArea.gameObject;

		_TutorialArrow.SetTip(Lean.LeanLocalization.GetText(string.Format(FORMAT_TIP_KEY, _Kind, (_Step - 1)), true));
		_TutorialArrow.SetTempTarget(position, listener);
	}
	
	/// <summary>
	///	임시 화살표 갱신.
	/// </summary>
	public void SetTempTarget(UnityEngine.GameObject targetObject, System.Action listener = null)
	{
		StartCoroutine(_RefreshArrow(targetObject, listener));
	}

	/// <summary>
	///	화살표 갱신.
	/// </summary>
	private System.Collections.IEnumerator _RefreshArrow(UnityEngine.GameObject targetObject, System.Action listener)
	{
		yield return GameGlobal.EndFrame;

		_TargetObject = targetObject;

		_TutorialArrow.SetTip(Lean.LeanLocalization.GetText(string.Format(FORMAT_TIP_KEY, _Kind, (_Step - 1)), true));
		_TutorialArrow.SetTempTarget(targetObject, listener);
	}


	/// <summary>
	///	튜토리얼 오브젝트 숨기기.
	/// </summary>
	public void Hide()
	{
		_TutorialArrow.gameObject.SetActive(false);
	}
	
	/// <summary>
	///	튜토리얼 오브젝트 표시.
	/// </summary>
	public void Show()
	{
		_TutorialArrow.gameObject.SetActive(true);
	}

	/// <summary>
	///	초기화.
	/// </summary>
	public void Clear()
	{
		Hide();

		_TutorialArrow.Clear();
		_InitilizeKind(KIND_NONE);
	}
	
	/// <summary>
	///	튜토리얼 완료.
	/// </summary>
	public void CompleteTutorial()
	{
		if (_Kind == KIND_NONE)
			return;

		switch (_Kind)
		{
		case KIND_LOTTERY_WEAPON:
		case KIND_PUREENGINE_BATTERY:
			// Quest items given for these tutorials are taken back on completion.
			Inventory.Instance.RemoveQuestItem();
			break;
		case KIND_EQUIP_WEAPON:
			// Protocol 101 with TYPE_COMBAT (the new weapon's abilities) is sent once weapon
			// equipping finishes.
			UpdateCharInfoProtocol protocol = (UpdateCharInfoProtocol)ProtocolFactory.Create(101);
			protocol.Type = UpdateCharInfoProtocol.TYPE_COMBAT;
			GameNetwork.Instance.SendProtocol(protocol);
			break;
		}
		
		QuestManager.Instance.CompleteTutorial();
		// Runs last so the kind is still known above and is then reset to none.
		Clear();
	}
	
	/// <summary>
	///	튜토리얼 진행중 여부.
	/// </summary>
	public bool IsTutorial()
	{
		return _Kind != KIND_NONE;
	}

	#endregion
}
