/// <summary>
/// 강화 결과 튜토리얼 UI.
/// </summary>
public class TutorialGrowResultUI : TutorialBase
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
		case TutorialController.KIND_ENCHANT_WEAPON:
			if (step == 7)
			{
				// Step 7 waits for the item detail popup and targets the OK button's parent, so
				// that container is what gets cloned.
				DetailItemInfoPopup popup = PopupController.Instance.GetComponentInChildren<DetailItemInfoPopup>();

				if (popup != null)
				{
					_Tutorial.SetTargetObject(popup.BtnOK.transform.parent.gameObject);
				}
			}
			break;
		}
	}
}
