/// <summary>
/// 길드 튜토리얼 UI.
/// </summary>
public class TutorialGuildUI : TutorialBase
{
	/// <summary>
	///	프로세스.
	/// </summary>
	public override void OnProcess()
	{
		int kind = _Tutorial.GetKind();
		int step = _Tutorial.GetStep();

		switch (kind)
		{
		case TutorialController.KIND_NEWBIE_GUILD:
			if (step == 3)
			{
				CommonBottomUI tempObj = UnityEngine.Object.FindObjectOfType<CommonBottomUI>();
				// The Unity object check is false for a missing or destroyed object. Step 3 points
				// at the bottom bar's back button.
				if(tempObj)
				{
					_Tutorial.SetTargetObject(tempObj.BtnBack.gameObject);
				}
			}
			break;
		}
	}
}
