/// <summary>
/// 무한의 탑 튜토리얼 UI.
/// </summary>
public class TutorialInfiniteUI : TutorialBase
{
	/// <summary> 층 리스트</summary>
	public UnityEngine.GameObject ObjListContainer;

	/// <summary>
	///	프로세스.
	/// </summary>
	public override void OnProcess()
	{
		int kind = _Tutorial.GetKind();
		int step = _Tutorial.GetStep();

		switch (kind)
		{
		case TutorialController.KIND_INFINITE:
			if (step == 4)
			{
				// Takes the first FloorItemUI with Floor 0 in hierarchy order. If none matches, no
				// target is set and the step is retried next frame.
				FloorItemUI[] floor = ObjListContainer.GetComponentsInChildren<FloorItemUI>();
				if(floor != null)
				{
					for (int i = 0; i < floor.Length; ++ i)
					{
						if(floor[i].Floor == 0)
						{
							_Tutorial.SetTargetObject(floor[i].gameObject);
							break;
						}
					}
				}
			}
			break;
		}
	}
}
