using UnityEngine;

public class TouchController : MonoBehaviour {

	public static TouchController Instance {
		get;
		private set;
	}

	public CnControls.SimpleJoystick ObjJoystick;

	// 키 클릭 상태.
	private bool	_IsAttack;
	// 이동키 클릭 상태.
	private bool	_IsMove;
	// 조작 잠금 상태.
	private bool	_IsLock;

	private Hero	cHero;

	private CPoint	ptPos	= new CPoint();

	private void Awake() {
		Instance	= this;

		cHero		= Hero.Instance;

		_IsAttack	= false;
		_IsMove		= false;
	}

	/// <summary>
	/// Held flags are cleared so input does not resume as held after the object is enabled again.
	/// </summary>
	private void OnDisable() {
		_IsAttack	= false;
		_IsMove		= false;
	}

	private void Update() {
		// 잠김 상태에서는 조작이 안된다.
		if (_IsLock) {
			return;
		}

		// 이동키.
		float fAngle	= CnControls.CnInputManager.GetAxis("JoystickAngle");
		// A negative angle means the stick is idle.
		if (fAngle >= 0.0f) {
			// Auto play stops only once the stick is held past its first frame.
			if (_IsMove) {
				_StopAutoPlay();
			}

			_IsMove = true;

			// 이동 상태 체크하여 실질 이동.
			cHero.Hero_MoveCheck((int)fAngle);
		}
		else {
			// -1 is sent once, on the frame the stick is let go.
			if (_IsMove) {
				// 이동 조작키를 놓은 순간.
				cHero.Hero_MoveCheck(-1);
			}
			_IsMove = false;
		}


		// 공격 버튼.
		bool bInput	= CnControls.CnInputManager.GetButton("Attack");
		// 버튼을 누르고 있던 중이면 자동행동 정지.
		if (_IsAttack) {
			_StopAutoPlay();
		}

		// Key 입력 기록.
		_IsAttack = bInput;

		// While attack is held, world taps are not checked.
		if (_IsAttack) {
			cHero.SelectKeyPress();
			return;
		}


		// Screen 터치 체크(RayCast 조사). RayCast 체크.
		CRayCastInfo cRayInfo = TouchRayCastManager.GetTouchRayCast(null);
		if (cRayInfo.IsRayCast) {
			// 터치를 이미 다른 기능에서 체크한 경우는 처리하지 않는다.
			return;
		}

		// screen -> world 변환.
		Vector2 vCreen = Camera.main.ScreenToWorldPoint(cRayInfo.Position);
		// Y is negated from world to map coordinates, and the cast truncates.
		Util.SetPoint(ptPos, (int)vCreen.x, -(int)vCreen.y);

		// 1.NPC 체크.
		if (Npc.Instance.Npc_TouchCheck(ptPos)) {
			return;
		}

		// 2.오브젝트 터치 체크.
		MapObject.Instance.Object_TouchCheck(ptPos);
	}

	private void _StopAutoPlay() {
		// 자동으로 실행되는 항목.
		if (AutoMove.Instance.IsPlayingAuto()) {
			AutoMove.Instance.AutoMove_Info_Init(false);
		}

		// 자동으로 몬스터 쫒아가는 것을 멈춘다.
		cHero.AutoInvoke_Init();
	}

	public void Lock() {
		_IsLock = true;
	}

	public void UnLock() {
		_IsLock = false;
	}
}
