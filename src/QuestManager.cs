using System.Collections.Generic;
using Lean;

/// <summary>
/// 퀘스트 매니저. 메인 퀘스트(데이터 7-0)와 발송 퀘스트(데이터 7-1)의 진행 상태, 자동 퀘스트,
/// 서버 동기화(103, 160, 161, 162, 168)를 맡는다.
/// </summary>
public class QuestManager : Singleton<QuestManager>
{
	#region Define

	/// <summary> 진행 불가 (레벨 부족 또는 퀘스트 없음) </summary>
	public const int QUESTSTATE_NONE = 0;
	/// <summary> 진행중 (사냥, 수집 등 목표 수행중) </summary>
	public const int QUESTSTATE_ACTION = 1;
	/// <summary> 보고 (대화 퀘스트: 완료 NPC 에게 가면 된다) </summary>
	public const int QUESTSTATE_RESULT = 2;
	/// <summary> 목표 달성 (사냥 수 채움. 발송 퀘스트는 보상 받기 가능) </summary>
	public const int QUESTSTATE_SUCCESS = 3;
	/// <summary> 완료 </summary>
	public const int QUESTSTATE_COMPLETE = 4;

	/// <summary> 튜토리얼 값(17번 컬럼)이 이 값인 퀘스트는 몬스터가 공격을 멈추지 않는다. </summary>
	public const int QUEST_CREATE = TutorialController.KIND_EQUIP_WEAPON;

	/// <summary> 퀘스트 종류(2번 컬럼) </summary>
	private const int KIND_NPC = 1;

	/// <summary> 자동 퀘스트 종류 (-1 : 없음) </summary>
	private const int AUTO_NONE = -1;
	private const int AUTO_MAIN = 0;
	private const int AUTO_SUB = 1;

	#endregion

	#region Variables

	/// <summary> 퓨어 엔진 튜토리얼 퀘스트 코드. QuestInfo_Init 에서 데이터로 정해진다. </summary>
	public static int PUREENGINE_TUTORIAL_QUEST_CODE = -1;

	/// <summary> 메인 퀘스트 전체 (데이터 행 번호 순) </summary>
	public CQuestInfo[] m_pMainQuest = new CQuestInfo[0];
	public CQuestInfo m_pCurMainQuest = new CQuestInfo();
	public CQuestInfo m_pCurSubQuest = new CQuestInfo();

	public List<CQuestInfo> m_pMainQuestHistory = new List<CQuestInfo>();
	public List<CQuestInfo> m_pSubQuestHistory = new List<CQuestInfo>();

	/// <summary> 자동 진행중인 퀘스트 (0 : 메인, 1 : 발송, -1 : 없음) </summary>
	public int m_nAutoQuest = AUTO_NONE;
	/// <summary> AutoQuestCheck 에서 m_nAutoQuest 로 적용될 값 </summary>
	public int m_nTempAutoQuest = AUTO_NONE;

	/// <summary> 발송 퀘스트 정보 로딩 (0 : 안함, 1 : 로딩중, 2 : 완료) </summary>
	public int LoadedSub { get; private set; }
	public int SubQuestCurrentCount { get; private set; }
	public int SubQuestMaxCount { get; private set; }

	public int MainQuestChapter { get; private set; }
	public int MainQuestCurrentNo { get; private set; }
	public int MainQuestMaxNo { get; private set; }

	/// <summary> 완료된 발송 퀘스트 코드 </summary>
	private List<int> _SubQuestCompleted = new List<int>();

	/// <summary> 완료 요청(168)을 보낸 메인 퀘스트 코드 </summary>
	private int _CompleteCode;
	/// <summary> 완료 응답을 받고 다음 퀘스트 세팅을 기다리는 중이면 1 </summary>
	private int _QuestComplete;

	private System.Action _RefreshListener;

	#endregion

	#region Init

	/// <summary>
	/// 퀘스트 정보 초기화. 모든 값을 비운다.
	/// </summary>
	public void QuestInfo_Memset()
	{
		for (int i = 0; i < m_pMainQuest.Length; i++)
		{
			m_pMainQuest[i].nState = QUESTSTATE_NONE;
			m_pMainQuest[i].prCount.SetValue(0);
		}
		m_pCurSubQuest = new CQuestInfo();
		m_pMainQuestHistory.Clear();
		m_pSubQuestHistory.Clear();
		_SubQuestCompleted.Clear();

		m_nAutoQuest = AUTO_NONE;
		m_nTempAutoQuest = AUTO_NONE;
		LoadedSub = 0;
		SubQuestCurrentCount = 0;
		SubQuestMaxCount = 0;
		_CompleteCode = 0;
		_QuestComplete = 0;
	}

	/// <summary>
	/// 메인 퀘스트 테이블로 퀘스트 목록을 만든다. 현재 퀘스트는 첫 퀘스트.
	/// </summary>
	public void QuestInfo_Init()
	{
		int nCount = DataUtil.GetCount(DataCate.QUEST, DefineData.DATA_SUBTYPE_QUEST_MAIN);
		if (m_pMainQuest.Length != nCount)
		{
			m_pMainQuest = new CQuestInfo[nCount];
			for (int i = 0; i < nCount; i++)
			{
				m_pMainQuest[i] = new CQuestInfo(Util.GetCode(DataCate.QUEST, DefineData.DATA_SUBTYPE_QUEST_MAIN, i));
			}
		}

		for (int i = 0; i < nCount; i++)
		{
			if (DataUtil.GetInfo(m_pMainQuest[i].nCode, DataOffset.QUEST_TUTORIAL) == TutorialController.KIND_PUREENGINE_PURE)
			{
				PUREENGINE_TUTORIAL_QUEST_CODE = m_pMainQuest[i].nCode;
				break;
			}
		}

		m_pCurMainQuest = nCount > 0 ? m_pMainQuest[0] : new CQuestInfo();
		_UpdateState(m_pCurMainQuest);
		_RefreshSubQuestHistory();
	}

	#endregion

	#region Server

	/// <summary>
	/// 메인 퀘스트 (EnterGameProtocol). 코드 0 은 첫 퀘스트.
	/// </summary>
	public void ConvertFromServer(server.QuestInfo info)
	{
		CQuestInfo pQuest = _GetMainQuest(info.Quest);
		if (pQuest == null) return;

		if (info.Quest != 0)
		{
			pQuest.ConvertFromServer(info);
		}
		pQuest.nState = info.State;
		m_pCurMainQuest = pQuest;
		_UpdateState(m_pCurMainQuest);
	}

	/// <summary>
	/// 발송 퀘스트 (EnterGameProtocol). Quest1 ~ Quest4 는 완료한 퀘스트.
	/// </summary>
	public void ConvertFromServer(server.SubQuestInfo info)
	{
		m_pCurSubQuest = new CQuestInfo(info.Quest, info.State);
		m_pCurSubQuest.prCount.SetValue(info.Count);
		_UpdateSubState(m_pCurSubQuest);

		_SubQuestCompleted.Clear();
		int[] nCodes = new int[] { info.Quest1, info.Quest2, info.Quest3, info.Quest4 };
		for (int i = 0; i < nCodes.Length; i++)
		{
			if (nCodes[i] == 0) continue;
			_SubQuestCompleted.Add(nCodes[i]);
		}
		SubQuestCurrentCount = info.Complete;
		LoadedSub = 0;
		_RefreshSubQuestHistory();
	}

	#endregion

	#region Main Quest

	/// <summary>
	/// 퀘스트 상태 반환. 저장된 상태를 데이터(레벨, 종류, 수)로 다시 계산한 값.
	/// </summary>
	public int Get_QuestState(CQuestInfo pQuestInfo)
	{
		if (pQuestInfo == null) return QUESTSTATE_NONE;
		_UpdateState(pQuestInfo);
		return pQuestInfo.nState;
	}

	/// <summary>
	/// 퀘스트 상태 설정. 현재 메인 퀘스트를 완료(4)로 하면 서버에 완료(168)를 보낸다.
	/// </summary>
	public void Set_QuestState(CQuestInfo pQuestInfo, int nState)
	{
		if (pQuestInfo == null) return;
		pQuestInfo.nState = nState;

		if (nState == QUESTSTATE_COMPLETE && pQuestInfo == m_pCurMainQuest)
		{
			_CompleteCode = pQuestInfo.nCode;
			_QuestComplete = 0;
			CompleteMainQuestProtocol protocol = (CompleteMainQuestProtocol)ProtocolFactory.Create(CompleteMainQuestProtocol.PROTOCOL);
			GameNetwork.Instance.SendProtocol(protocol);
		}
		_OnRefresh();
	}

	/// <summary>
	/// 완료(168) 응답. 스크립트가 응답을 기다리는 중이면 스크립트를 끝내고,
	/// 아니면 바로 다음 퀘스트로 넘어간다.
	/// </summary>
	public void QuestComplete()
	{
		// 응답 전에 이미 다음 퀘스트로 넘어갔다.
		if (m_pCurMainQuest.nCode != _CompleteCode) return;

		m_pCurMainQuest.nState = QUESTSTATE_COMPLETE;
		_QuestComplete = 1;

		ForceScript cScript = ForceScript.Instance;
		if (cScript.GetChangeState() == ForceScript.SCRIPT_STATE_END_NETWORK)
		{
			// 스크립트 종료 후 GoGame 에서 SetupNextQuestInfo
			cScript.SetChangeState(ForceScript.SCRIPT_STATE_END);
		}
		else
		{
			SetupNextQuestInfo();
		}
	}

	/// <summary>
	/// 완료 응답을 받고 다음 퀘스트 세팅을 기다리는 중이면 1.
	/// </summary>
	public int GetQuestComplete()
	{
		return _QuestComplete;
	}

	/// <summary>
	/// 다음 메인 퀘스트 세팅 (15번 컬럼). 끝난 퀘스트의 맵과 보스를 열고, 새 퀘스트의 시스템을 연다.
	/// </summary>
	public void SetupNextQuestInfo()
	{
		_QuestComplete = 0;

		CQuestInfo pPrev = m_pCurMainQuest;
		int nNextCode = DataUtil.GetInfo(pPrev.nCode, DataOffset.QUEST_NEXTQUEST);
		CQuestInfo pNext = nNextCode == 0 ? null : _GetMainQuest(nNextCode);
		if (pNext == null) return;

		pPrev.nState = QUESTSTATE_COMPLETE;
		pPrev.prCount.SetValue(DataUtil.GetInfo(pPrev.nCode, DataOffset.QUEST_RESULT_COUNT));

		SystemManager cSystemManager = SystemManager.Instance;
		cSystemManager.Set_MapOpen(pPrev.nCode);
		cSystemManager.Set_BossOpen(pPrev.nCode);

		m_pCurMainQuest = pNext;
		pNext.nState = QUESTSTATE_NONE;
		pNext.prCount.SetValue(0);
		pNext.nNew = 1;
		_UpdateState(pNext);

		cSystemManager.SetSystemOpen(pNext.nCode, false);

		_SendUpdateMainQuest();
		_RefreshQuestMark();
		_OnRefresh();
	}

	/// <summary>
	/// 메인 퀘스트 목표 검사. 목표(3번 컬럼)가 nTarget(몬스터, 오브젝트, 맵 코드) 이면 수를 올린다.
	/// </summary>
	public void Quest_CompleteCheck(int nTarget)
	{
		CQuestInfo pQuest = m_pCurMainQuest;
		if (pQuest.nCode == 0) return;
		if (Get_QuestState(pQuest) != QUESTSTATE_ACTION) return;
		if (DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_RESULT) != nTarget) return;

		pQuest.prCount.AddValue(1);
		_UpdateState(pQuest);

		_SendUpdateMainQuest();
		_RefreshQuestMark();
		_OnRefresh();
	}

	/// <summary>
	/// NPC 선택, 맵 이동시 퀘스트 검사. 목표를 검사한 뒤 해당 NPC, 맵의 퀘스트 스크립트를 연다.
	/// 0 : 스크립트 없음, 1 : 스크립트 시작, 2 : 스크립트는 있지만 보상 받을 공간이 없음.
	/// </summary>
	public int Quest_CompleteCheck(CQuestInfo pQuest, int nTarget, bool bEmpty)
	{
		if (pQuest == null || pQuest.nCode == 0) return 0;

		if (pQuest == m_pCurMainQuest)
		{
			Quest_CompleteCheck(nTarget);
		}

		int nType = Util.GetCategory(nTarget) == DataCate.MAP ? ForceScript.SCRIPT_TYPE_MAP : ForceScript.SCRIPT_TYPE_NPC;
		return ForceScript.Instance.Script_OpenCheck(nType, nTarget, bEmpty);
	}

	/// <summary>
	/// nCode 메인 퀘스트를 이미 끝냈는지. 첫 퀘스트부터 다음 퀘스트를 따라가며 현재 퀘스트 전에 있으면 완료.
	/// </summary>
	public bool CheckComletedQuest(int nCode)
	{
		if (nCode == 0) return true;

		int index = 0;
		for (int i = 0; i < m_pMainQuest.Length; i++)
		{
			CQuestInfo pInfo = m_pMainQuest[index];
			if (pInfo.nCode == m_pCurMainQuest.nCode)
			{
				return pInfo.nState == QUESTSTATE_COMPLETE && pInfo.nCode == nCode;
			}
			if (pInfo.nCode == nCode) return true;

			int nNextCode = DataUtil.GetInfo(pInfo.nCode, DataOffset.QUEST_NEXTQUEST);
			if (nNextCode == 0) return false;
			index = Util.GetNo(nNextCode);
		}
		return false;
	}

	/// <summary>
	/// 레벨업 등으로 상태가 바뀌었을 수 있으니 다시 계산하고 화면을 갱신한다.
	/// </summary>
	public void QuestRefresh()
	{
		_UpdateState(m_pCurMainQuest);
		_UpdateSubState(m_pCurSubQuest);
		_RefreshQuestMark();
		_OnRefresh();
	}

	/// <summary>
	/// 게임씬 진입, 전직 후 검사. 상태를 다시 계산하고, 목표를 채운 퀘스트는 스크립트를 완료 대기로 둔다.
	/// </summary>
	public void System_QuestCheck()
	{
		_UpdateState(m_pCurMainQuest);
		_SetScriptEndReady(m_pCurMainQuest);
		_RefreshQuestMark();
		_OnRefresh();
	}

	/// <summary>
	/// 퀘스트 창의 메인 퀘스트 목록: 현재 챕터(16번 컬럼)에서 현재 퀘스트까지.
	/// </summary>
	public void RefreshMainHistory()
	{
		m_pMainQuestHistory.Clear();

		int nChapter = DataUtil.GetInfo(m_pCurMainQuest.nCode, DataOffset.QUEST_CHAPTER);
		int nMax = 0;
		bool bPassed = false;
		int index = 0;
		for (int i = 0; i < m_pMainQuest.Length; i++)
		{
			CQuestInfo pInfo = m_pMainQuest[index];
			if (pInfo.nCode == 0) break;

			if (DataUtil.GetInfo(pInfo.nCode, DataOffset.QUEST_CHAPTER) == nChapter)
			{
				nMax++;
				if (!bPassed)
				{
					if (pInfo != m_pCurMainQuest) pInfo.nState = QUESTSTATE_COMPLETE;
					m_pMainQuestHistory.Add(pInfo);
				}
			}
			if (pInfo == m_pCurMainQuest) bPassed = true;

			int nNextCode = DataUtil.GetInfo(pInfo.nCode, DataOffset.QUEST_NEXTQUEST);
			if (nNextCode == 0) break;
			index = Util.GetNo(nNextCode);
		}

		MainQuestChapter = nChapter;
		MainQuestCurrentNo = m_pMainQuestHistory.Count;
		MainQuestMaxNo = nMax;
	}

	#endregion

	#region Tutorial

	/// <summary>
	/// 튜토리얼을 마쳤다. 현재 메인 퀘스트가 튜토리얼 퀘스트면 목표를 채운다.
	/// </summary>
	public void CompleteTutorial()
	{
		CQuestInfo pQuest = m_pCurMainQuest;
		if (pQuest.nCode == 0) return;
		if (DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_TUTORIAL) <= 0) return;
		if (pQuest.nState == QUESTSTATE_COMPLETE) return;

		int nMax = DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_RESULT_COUNT);
		pQuest.prCount.SetValue(nMax > 0 ? nMax : 1);
		_UpdateState(pQuest);

		_SendUpdateMainQuest();
		_OnRefresh();
	}

	/// <summary>
	/// 메인 퀘스트 갱신(103) 후. 목표를 채운 튜토리얼 퀘스트는 완료한다.
	/// </summary>
	public void CheckCompleteTutorial()
	{
		CQuestInfo pQuest = m_pCurMainQuest;
		if (pQuest.nCode == 0) return;
		if (DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_TUTORIAL) <= 0) return;
		if (pQuest.nState == QUESTSTATE_COMPLETE || pQuest.prCount.GetValue() <= 0) return;
		if (pQuest.prCount.GetValue() < DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_RESULT_COUNT)) return;

		Set_QuestState(pQuest, QUESTSTATE_COMPLETE);
	}

	#endregion

	#region Sub Quest

	/// <summary>
	/// 퀘스트 창을 열 때마다 발송 퀘스트 정보를 다시 받게 한다.
	/// </summary>
	public void InitializeSubQuest()
	{
		LoadedSub = 0;
	}

	/// <summary>
	/// 발송 퀘스트 정보 요청(160). 응답이 오면 화면을 갱신한다.
	/// </summary>
	public void LoadSubQuestInfo()
	{
		LoadedSub = 1;
		SubQuestInfoProtocol protocol = (SubQuestInfoProtocol)ProtocolFactory.Create(SubQuestInfoProtocol.PROTOCOL);
		protocol.SetListener(() =>
		{
			LoadedSub = protocol.Result == GameProtocol.RESULT_SUCCESS ? 2 : 0;
			if (LoadedSub == 2) Singleton<SceneController>.Instance.RefreshView();
		});
		GameNetwork.Instance.SendProtocol(protocol);
	}

	public void ChangeSubQuest()
	{
		_SendSubQuestMod(SubQuestModProtocol.TYPE_CHANGE);
	}

	public void CompleteSubQuest()
	{
		_SendSubQuestMod(SubQuestModProtocol.TYPE_COMPLETE);
	}

	public void NewSubQuest()
	{
		_SendSubQuestMod(SubQuestModProtocol.TYPE_NEW);
	}

	/// <summary>
	/// 새 발송 퀘스트로 바꾼다 (코드 0 은 없음).
	/// </summary>
	public void ResetSubQuest(int nCode)
	{
		m_pCurSubQuest = new CQuestInfo(nCode);
		m_pCurSubQuest.nNew = 1;
		_UpdateSubState(m_pCurSubQuest);
		_RefreshSubQuestHistory();
		_OnRefresh();
	}

	/// <summary>
	/// 현재 발송 퀘스트 완료(161 완료 응답). nCode 가 완료한 코드와 다르면 그 퀘스트가 새 퀘스트.
	/// </summary>
	public void CompletedSubQuest(int nCode)
	{
		int nDone = m_pCurSubQuest.nCode;
		if (nDone != 0)
		{
			_SubQuestCompleted.Add(nDone);
			SubQuestCurrentCount++;
		}
		if (m_nAutoQuest == AUTO_SUB)
		{
			m_nAutoQuest = m_nTempAutoQuest = AUTO_NONE;
		}
		ResetSubQuest(nCode == nDone ? 0 : nCode);
	}

	public void SetSubQuestStatus(int nCurrentCount, int nMaxCount)
	{
		SubQuestCurrentCount = nCurrentCount;
		SubQuestMaxCount = nMaxCount;
	}

	public void RefreshSubQuestHistory(List<int> histories)
	{
		_SubQuestCompleted.Clear();
		if (histories != null) _SubQuestCompleted.AddRange(histories);
		_RefreshSubQuestHistory();
	}

	/// <summary>
	/// 발송 퀘스트 목표 검사 (몬스터 처치).
	/// </summary>
	public void CheckSubQuest(int nTarget)
	{
		CQuestInfo pQuest = m_pCurSubQuest;
		if (pQuest.nCode == 0) return;
		_UpdateSubState(pQuest);
		if (pQuest.nState != QUESTSTATE_ACTION) return;
		if (DataUtil.GetInfo(pQuest.nCode, DataOffset.SUBQUEST_RESULT) != nTarget) return;

		pQuest.prCount.AddValue(1);
		_UpdateSubState(pQuest);

		UpdateSubQuestProtocol protocol = (UpdateSubQuestProtocol)ProtocolFactory.Create(UpdateSubQuestProtocol.PROTOCOL);
		GameNetwork.Instance.SendProtocol(protocol);

		// 목표를 채우면 자동 진행을 멈춘다.
		if (pQuest.nState == QUESTSTATE_SUCCESS && m_nAutoQuest == AUTO_SUB)
		{
			m_nAutoQuest = m_nTempAutoQuest = AUTO_NONE;
		}
		_OnRefresh();
	}

	#endregion

	#region Auto Quest

	/// <summary>
	/// m_nTempAutoQuest 를 자동 퀘스트로 적용하고, 자동 퀘스트가 있으면 그 목표로 자동 이동한다.
	/// </summary>
	public void AutoQuestCheck(bool bQuickMove = true)
	{
		m_nAutoQuest = m_nTempAutoQuest;
		if (m_nAutoQuest == AUTO_NONE) return;

		AutoMove.Instance.SetAutoMove(bQuickMove, false, m_nAutoQuest);
	}

	public bool IsQuestAuto()
	{
		return m_nAutoQuest != AUTO_NONE;
	}

	/// <summary>
	/// 자동 퀘스트가 사냥 퀘스트이고 목표 맵에 있으면 자동 공격.
	/// </summary>
	public bool IsQuestAutoAttack()
	{
		CQuestInfo pQuest = _GetAutoQuest();
		if (pQuest == null || pQuest.nCode == 0) return false;
		if (pQuest.nState != QUESTSTATE_ACTION) return false;
		if (!_IsHuntKind(DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_KIND))) return false;

		int nGoalMap = pQuest == m_pCurMainQuest ? DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_RESULTMAP)
			: DataUtil.GetInfo(pQuest.nCode, DataOffset.SUBQUEST_MAP);
		return Util.GetNo(nGoalMap) == Map.Instance.m_nCurMap;
	}

	/// <summary>
	/// 자동 사냥 대상 몬스터 코드. 0 이면 아무 몬스터.
	/// </summary>
	public int GetQuestMonster()
	{
		CQuestInfo pQuest = _GetAutoQuest();
		if (pQuest == null || pQuest.nCode == 0) return 0;
		if (pQuest.nState != QUESTSTATE_ACTION) return 0;
		if (!_IsHuntKind(DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_KIND))) return 0;

		return DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_RESULT);
	}

	#endregion

	#region Text

	/// <summary>
	/// 이름과 설명 두 줄(요약, 진행)을 채운다.
	/// </summary>
	public void SetQuestTextInfo(CQuestInfo pQuest)
	{
		if (pQuest == null) return;
		if (pQuest.nCode == 0)
		{
			pQuest.name = string.Empty;
			pQuest.desc[0] = string.Empty;
			pQuest.desc[1] = string.Empty;
			return;
		}

		bool bSub = Util.GetType(pQuest.nCode) == DefineData.DATA_SUBTYPE_QUEST_SUB;
		string strTitle = DataUtil.GetText(pQuest.nCode, DataOffset.QUEST_TEXT_TITLE, true);
		if (bSub)
		{
			pQuest.name = string.Format(LeanLocalization.GetText("FM_SQUEST_NAME"), strTitle);
			pQuest.desc[0] = DataUtil.GetText(pQuest.nCode, DataOffset.SUBQUEST_TEXT_SIMPLE, true);
		}
		else
		{
			pQuest.name = strTitle;
			pQuest.desc[0] = DataUtil.GetText(pQuest.nCode, DataOffset.QUEST_TEXT_DESC, true);
		}

		int nTarget = DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_RESULT);
		int nMax = DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_RESULT_COUNT);
		string strTarget = DataUtil.GetText(nTarget, 0, true);
		if (nMax > 0)
			pQuest.desc[1] = string.Format("{0} {1}/{2}", strTarget, System.Math.Min(pQuest.prCount.GetValue(), nMax), nMax);
		else
			pQuest.desc[1] = strTarget;
	}

	#endregion

	#region Listener

	public void SetRefreshListener(System.Action listener)
	{
		_RefreshListener = listener;
	}

	#endregion

	#region Private

	void _OnRefresh()
	{
		if (_RefreshListener != null) _RefreshListener();
	}

	CQuestInfo _GetMainQuest(int nCode)
	{
		int nNo = Util.GetNo(nCode);
		if (nNo < 0 || nNo >= m_pMainQuest.Length) return null;
		return m_pMainQuest[nNo];
	}

	CQuestInfo _GetAutoQuest()
	{
		if (m_nAutoQuest == AUTO_MAIN) return m_pCurMainQuest;
		if (m_nAutoQuest == AUTO_SUB) return m_pCurSubQuest;
		return null;
	}

	/// <summary>
	/// 사냥 퀘스트 종류 (몬스터 표시가 붙는 종류).
	/// </summary>
	bool _IsHuntKind(int nKind)
	{
		return nKind == 2 || nKind == 3 || nKind == 4 || nKind == 5 || nKind == 15;
	}

	/// <summary>
	/// 메인 퀘스트 상태 계산. 완료는 그대로 두고, 레벨이 모자라면 NONE, 대화 퀘스트는 RESULT,
	/// 목표 수를 채웠으면 SUCCESS, 아니면 ACTION.
	/// </summary>
	void _UpdateState(CQuestInfo pQuest)
	{
		if (pQuest.nCode == 0 || pQuest.nState == QUESTSTATE_COMPLETE) return;

		int nPrev = pQuest.nState;
		int nLevel = DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_LEVEL);
		int nMax = DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_RESULT_COUNT);
		if (nLevel > GameGlobal.m_pSlotInfo.prLevel.GetValue())
			pQuest.nState = QUESTSTATE_NONE;
		else if (DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_KIND) == KIND_NPC)
			pQuest.nState = QUESTSTATE_RESULT;
		else if (nMax > 0 && pQuest.prCount.GetValue() >= nMax)
			pQuest.nState = QUESTSTATE_SUCCESS;
		else
			pQuest.nState = QUESTSTATE_ACTION;

		if (nPrev != QUESTSTATE_SUCCESS && pQuest.nState == QUESTSTATE_SUCCESS)
		{
			_SetScriptEndReady(pQuest);
		}
	}

	/// <summary>
	/// 발송 퀘스트 상태 계산. 목표 수를 채웠으면 SUCCESS(보상 가능).
	/// </summary>
	void _UpdateSubState(CQuestInfo pQuest)
	{
		if (pQuest.nCode == 0 || pQuest.nState == QUESTSTATE_COMPLETE) return;

		int nMax = DataUtil.GetInfo(pQuest.nCode, DataOffset.SUBQUEST_RESULT_COUNT);
		if (pQuest.prCount.GetValue() >= nMax)
			pQuest.nState = QUESTSTATE_SUCCESS;
		else
			pQuest.nState = QUESTSTATE_ACTION;
	}

	/// <summary>
	/// 목표를 채운 메인 퀘스트의 스크립트 상태를 완료 대기(END_READY)로 둔다.
	/// 완료 NPC 의 스크립트가 완료 이벤트를 연다.
	/// </summary>
	void _SetScriptEndReady(CQuestInfo pQuest)
	{
		if (pQuest != m_pCurMainQuest || pQuest.nState != QUESTSTATE_SUCCESS) return;

		int[] nScriptState = ForceScript.Instance.m_nScriptState;
		int nNo = Util.GetNo(pQuest.nCode);
		if (nScriptState == null || nNo >= nScriptState.Length) return;
		if (nScriptState[nNo] < ForceScript.SCRIPT_STATE_END_READY)
		{
			nScriptState[nNo] = ForceScript.SCRIPT_STATE_END_READY;
		}
	}

	void _SendUpdateMainQuest()
	{
		UpdateMainQuestProtocol protocol = (UpdateMainQuestProtocol)ProtocolFactory.Create(UpdateMainQuestProtocol.PROTOCOL);
		GameNetwork.Instance.SendProtocol(protocol);
	}

	void _SendSubQuestMod(int nType)
	{
		SubQuestModProtocol protocol = (SubQuestModProtocol)ProtocolFactory.Create(SubQuestModProtocol.PROTOCOL);
		protocol.Type = nType;
		protocol.SetListener(() =>
		{
			Singleton<SceneController>.Instance.RefreshView();
		});
		GameNetwork.Instance.SendProtocol(protocol);
	}

	/// <summary>
	/// 완료한 발송 퀘스트들 다음에 현재 발송 퀘스트. 같은 리스트를 계속 쓴다 (QuestSubPanel 이 참조를 가진다).
	/// </summary>
	void _RefreshSubQuestHistory()
	{
		m_pSubQuestHistory.Clear();
		for (int i = 0; i < _SubQuestCompleted.Count; i++)
		{
			CQuestInfo pInfo = new CQuestInfo(_SubQuestCompleted[i], QUESTSTATE_COMPLETE);
			SetQuestTextInfo(pInfo);
			m_pSubQuestHistory.Add(pInfo);
		}
		SetQuestTextInfo(m_pCurSubQuest);
		m_pSubQuestHistory.Add(m_pCurSubQuest);
	}

	/// <summary>
	/// 맵의 NPC, 몬스터 퀘스트 표시 갱신.
	/// </summary>
	void _RefreshQuestMark()
	{
		Npc.Instance.Npc_QuestState_Check();
		Monster.Instance.Monster_QuestState_Check();
	}

	#endregion
}
