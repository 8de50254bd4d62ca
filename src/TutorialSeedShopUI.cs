/*
 * Guides the pet and weapon lottery tutorials through the seed shop. The tutorial finds the shop
 * entry with a given item code, scrolls the list to it and targets its buy button, then moves to
 * the yes button of the confirm popup, then to the back button. Both kinds use the same item code
 * and the same three steps, and differ only in the step constants they compare.
 */
using UnityEngine;

public class TutorialSeedShopUI : TutorialBase 
{
	public GameObject ObjListContainer;

	public override void OnProcess()
	{
		int kind = _Tutorial.GetKind ();
		int step = _Tutorial.GetStep ();
		switch (kind)
		{
		case 5: //펫 뽑기
			{
				if(step == TutorialStep.LOTTERY_PET_CLICK_LOTTERY)
				{
					// Entries are scanned in hierarchy order and only the first one whose
					// CurrentItemCode matches is used; if none matches, no target is set.
					var shopItemArray = ObjListContainer.GetComponentsInChildren<SeedShopItem>();
					if( shopItemArray != null)
					{
						for( int i = 0; i < shopItemArray.Length; ++i )
						{
							if( shopItemArray [i].CurrentItemCode == 40189)
							{
                                SeedShopMenu menu = GetComponent<SeedShopMenu>();
                                // MoveScroll receives the entry's index in the child array. A
                                // SeedShopMenu must sit on this same GameObject, because the
                                // GetComponent result is used without a check.
                                menu.MoveScroll(i);
                                
                                _Tutorial.SetTargetObject(shopItemArray[i].BtnBuy.transform.parent.gameObject);
                                break;
							}
						}
					}
				}
				else if(step == TutorialStep.LOTTERY_PET_LOTTERY_OK)
				{
					var popupTemp = PopupController.Instance.GetComponentInChildren<ConfirmPopup>();
					if( popupTemp != null)
						_Tutorial.SetTargetObject( popupTemp.BtnYes.transform.parent.gameObject);
				}
				else if(step == TutorialStep.LOTTERY_PET_CLOSE)
				{
					var topScript = FindObjectOfType<CommonBottomUI> ();
					if (topScript != null)
						_Tutorial.SetTargetObject(topScript.BtnBack.gameObject);
				}
			} break;
		case 10: //무기 뽑기
			{
				if(step == TutorialStep.LOTTERY_WEAPON_CLICK_LOTTERY)
				{
					var shopItemArray = ObjListContainer.GetComponentsInChildren<SeedShopItem>();
					if( shopItemArray != null)
					{
						for( int i=0; i<shopItemArray.Length;++i)
						{
							if( shopItemArray [i].CurrentItemCode == 40189)
							{
                                SeedShopMenu menu = GetComponent<SeedShopMenu>();
                                menu.MoveScroll(i);
                                
                                _Tutorial.SetTargetObject(shopItemArray[i].BtnBuy.transform.parent.gameObject);
                                break;
							}
						}
					}
				}
				else if(step == TutorialStep.LOTTERY_WEAPON_LOTTERY_OK)
				{
					var popupTemp = PopupController.Instance.GetComponentInChildren<ConfirmPopup>();
					if( popupTemp != null)
						_Tutorial.SetTargetObject( popupTemp.BtnYes.transform.parent.gameObject);
				}
				else if(step == TutorialStep.LOTTERY_WEAPON_CLOSE)
				{
					var topScript = FindObjectOfType<CommonBottomUI> ();
					if (topScript != null)
						_Tutorial.SetTargetObject(topScript.BtnBack.gameObject);
				}

			} break;
		}
	}
}
