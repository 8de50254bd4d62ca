/// <summary>
/// 튜토리얼 베이스.
/// </summary>
public abstract class TutorialBase : UnityEngine.MonoBehaviour
{
	/// <summary> 튜토리얼</summary>
	protected TutorialController _Tutorial = null;

	/// <summary> 완료</summary>
	protected bool _IsComplete = false;
	
	/// <summary>
	///	프로세스.
	/// </summary>
	public abstract void OnProcess();

	/// <summary>
	///	초기화 함수.
	/// </summary>
	protected virtual void Awake()
	{
		// Taken in Awake, so subclasses overriding Awake must call the base or _Tutorial stays
		// null.
		_Tutorial = Singleton<TutorialController>.Instance;
	}
}
