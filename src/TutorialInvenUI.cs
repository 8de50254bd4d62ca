/*
 * Picks which inventory control the tutorial should point at for the current tutorial kind and
 * step. OnProcess reads the kind and step from _Tutorial, then each handled branch looks up a live
 * control and passes it to _Tutorial.SetTargetObject. That control is the first list item in the
 * grid, a button of the item detail panel, the etc tab or the back button of the bottom bar. When
 * a looked-up control is missing, hidden or still animating, the method returns without setting a
 * target for that call, and unlisted kinds pass through the switch untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialInvenUI : TutorialBase
{
    /// <summary>
    /// Parent of the inventory list; the select steps take its first active InvenListItem child, so
    /// the item targeted depends on the grid's current order.
    /// </summary>
    public GameObject ObjGridContainer;
    public GameObject ObjEtcTab;
    public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
			case 1:	// 착용관련 무기착용
                {
                    if (step == TutorialStep.EQUIP_WEAPON_SELECT_WEAPON)
                    {
                        // 무기
                        InvenListItem item = ObjGridContainer.GetComponentInChildren<InvenListItem>();
                        if (item == null)
                            return;
                        // A list item whose ObjContent is hidden is not pointed at; the method
                        // returns and no target is set in this call.
                        if (item.ObjContent.activeSelf == false)
                            return;
                        // A Toggle must exist somewhere under the item before it is targeted; the
                        // Toggle is only checked for presence, never used.
                        var temp = item.GetComponentInChildren<Toggle>();
                        if (temp == null)
                            return;
                        _Tutorial.SetTargetObject(item.gameObject);
                    }
                    else if (step == TutorialStep.EQUIP_WEAPON_EQUIP_BUTTON)
                    {
                        // 장착,해제 버튼
                        var detailScript = FindObjectOfType<ItemInvenDetailPanelUI>();
                        if (detailScript == null)
                            return;
                        // Returns while LeanTween reports a tween on the detail panel, so the
                        // button is only targeted once that tween has ended.
                        if (LeanTween.isTweening(detailScript.gameObject) == true)
                            return;
                        // Index 3 of ObjsBottomButton is the equip button target here, so that
                        // array needs at least four entries.
                        _Tutorial.SetTargetObject(detailScript.ObjsBottomButton[3].gameObject);
                    }
                    else if(step == TutorialStep.EQUIP_WEAPON_CLOSE)
                    {
                        // 나가기(닫기) 버튼
                        var topScript = FindObjectOfType<CommonBottomUI>();
                        if (topScript == null)
                            return;
                        _Tutorial.SetTargetObject(topScript.BtnBack.gameObject);
                    }
                } break;
            case 2:	// 포션
                {
                    if(step == TutorialStep.LIQUOR_ETC_TAB)
                    {
                        // 기타탭 버튼
                        _Tutorial.SetTargetObject(ObjEtcTab);
                    }
                    else if(step == TutorialStep.LIQUOR_SELECT_POTION)
                    {
                        // 포션 선택
                        var tabScript = FindObjectOfType<BaseTabContainerUI>();
                        if (tabScript == null)
                            return;
                        // Switches the tab container to index 4 before the grid is searched, so
                        // the item lookup below runs after that tab change.
                        tabScript.SetIndex(4);

                        InvenListItem item = ObjGridContainer.GetComponentInChildren<InvenListItem>();
                        if (item == null)
                            return;
                        if (item.ObjContent.activeSelf == false)
                            return;
                        var temp = item.GetComponentInChildren<Toggle>();
                        if (temp == null)
                            return;
                        _Tutorial.SetTargetObject(item.gameObject);
                    }
                    else if(step == TutorialStep.LIQUOR_HOTKEY_BUTTON)
                    {
                        var detailScript = FindObjectOfType<ItemInvenDetailPanelUI>();
                        if (detailScript == null)
                            return;
                        if (LeanTween.isTweening(detailScript.gameObject) == true)
                            return;
                        // This step targets index 6 of ObjsBottomButton, so the array needs at
                        // least seven entries.
                        _Tutorial.SetTargetObject(detailScript.ObjsBottomButton[6].gameObject);
                    }
                    else if(step == TutorialStep.LIQUOR_CLOSE)
                    {
                        // Runs on every call at this step and before the back button lookup, so
                        // hotkey slot 0 is assigned even when CommonBottomUI is not found.
                        HotkeyManager.Instance.Hotkey_Setting(0, Util.GetCode(4, 0, 0));

                        // 나가기(닫기) 버튼
                        var topScript = FindObjectOfType<CommonBottomUI>();
                        if (topScript == null)
                            return;
                        _Tutorial.SetTargetObject(topScript.BtnBack.gameObject);
                    }
                }
				break;
			case 11:	// 펫 장비
				{
					// Kind 11 compares literal steps 2, 3 and 9, the same values as
					// EQUIP_PET_SELECT_PET0, EQUIP_PET_EQUIP_BTN0 and EQUIP_PET_CLOSE; renumbering
					// those constants does not change this branch.
					if( step == 2 )
					{
						// 펫
						InvenListItem item = ObjGridContainer.GetComponentInChildren<InvenListItem>();
                        if (item == null)
                            return;
                        if (item.ObjContent.activeSelf == false)
                            return;
                        var temp = item.GetComponentInChildren<Toggle>();
						if( temp == null ) return;
						_Tutorial.SetTargetObject( item.gameObject );
					}
					else if( step == 3 )
					{
						// 장착,해제 버튼
                        var detailScript = FindObjectOfType<ItemInvenDetailPanelUI>();
                        if (detailScript == null)
                            return;
                        if (LeanTween.isTweening(detailScript.gameObject) == true)
                            return;
                        _Tutorial.SetTargetObject(detailScript.ObjsBottomButton[1].gameObject);
					}
					else if( step == 9 )
					{
						// 나가기(닫기) 버튼
						var topScript = FindObjectOfType<CommonBottomUI>();
						if( topScript != null)
							_Tutorial.SetTargetObject(topScript.BtnBack.gameObject);
					}
				}
				break;
        }
    }
}
