/// <summary>
/// 강화 튜토리얼 UI.
/// </summary>
public class TutorialEnchantUI : TutorialBase
{
	/// <summary> 그리드 탑재 오브젝트.</summary>
	public UnityEngine.GameObject ObjGridContainer;
	
	/// <summary> 강화 버튼.</summary>
	public UnityEngine.GameObject ObjEnchantBtn;

	/// <summary>
	///	프로세스.
	/// </summary>
	public override void OnProcess()
	{
		// Handles steps 4, 5, 6 and 8 of weapon enchanting. TutorialGrowResultUI handles step 7.
		int kind = _Tutorial.GetKind();
		int step = _Tutorial.GetStep();

		switch (kind)
		{
		case TutorialController.KIND_ENCHANT_WEAPON:
			if (step == 4)
			{
				// Picks the first Toggle found under the grid. If the grid has none yet, no target
				// is set and the step retries next frame.
				UnityEngine.UI.Toggle target = ObjGridContainer.GetComponentInChildren<UnityEngine.UI.Toggle>();

				if (target != null)
				{
					_Tutorial.SetTargetObject(target.gameObject);
				}
			}
			else if (step == 5)
			{
				_Tutorial.SetTargetObject(ObjEnchantBtn);
			}
			else if (step == 6)
			{
				// Step 6 targets the Yes button's parent in the confirm popup, once that popup
				// exists.
				ConfirmPopup popup = PopupController.Instance.GetComponentInChildren<ConfirmPopup>();

				if (popup != null)
				{
					_Tutorial.SetTargetObject(popup.BtnYes.transform.parent.gameObject);
				}
			}
			else if (step == 8)
			{
				// Step 8 points at the common bottom bar's back button, if one is found in the
				// scene.
				CommonBottomUI ui = UnityEngine.Object.FindObjectOfType<CommonBottomUI>();
				if (ui != null)
				{
					_Tutorial.SetTargetObject(ui.BtnBack.gameObject);
				}
			}
			break;
		}
	}
}
