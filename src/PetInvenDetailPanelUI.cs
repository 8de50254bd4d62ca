/*
 * Shows detail for either an inventory pet or a food item, with bottom action buttons. Awake wires
 * each bottom button to report its array index and the close button to report EVENT_CLOSE.
 * SetListener stores the listener and the lineup type that decides which equip slot counts as
 * equipped. Both RefreshInfo overloads hide everything first. The pet version shows the pet view
 * and selected buttons, and the food version shows only the food view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PetInvenDetailPanelUI : MonoBehaviour
{
    /// <summary>
    /// These values match the bottom button indices because Awake reports each button's index i.
    /// </summary>
    public const int EVENT_MOVE     = 0;
    public const int EVENT_UPGRADE  = 1;
    public const int EVENT_FOOD     = 2;
    public const int EVENT_RELEASE  = 3;
    public const int EVENT_EQUIP    = 4;
    public const int EVENT_SELL     = 5;
    public const int EVENT_CLOSE    = 1000;

    // 상세창을 연 곳 (SetListener type: 0 = 전투 라인업)
    public const int INFO_PET_INVEN = 0;
    public const int INFO_PET_EQUIP = 1;

    public GameObject           ObjElement;
    public PetInvenDetailInfoUI ObjPetDetailInfo;
    public EtcItemDetailInfoUI  ObjFoodDetailInfo;
    public Button[]             ObjsBottomButton;
    public Button               BtnClose;

    private Action<int>         pListener;
    
    private int                 nCurrentType;

    private void Awake()
    {
        if(BtnClose != null)
        {
            BtnClose.onClick.AddListener(()=>{
                if(pListener != null)
                {
                    pListener(EVENT_CLOSE);
                }
            });
        }

        for (int i = 0; i < ObjsBottomButton.Length; ++i)
        {
            // A new message is made on each pass because a C# for-loop variable is shared by its
            // closures; capturing i would make every button report the final value.
            IntMessage message = new IntMessage (i);
            // Unity's RemoveAllListeners clears runtime listeners, so this handler is the only one
            // added in code.
            ObjsBottomButton[i].onClick.RemoveAllListeners();
            ObjsBottomButton[i].onClick.AddListener(() => { _OnClickButtons (message); });
        }
    }

    private void _OnClickButtons(IntMessage message)
    {
        // No null check is made here, so SetListener must be called before a bottom button is
        // clicked.
        pListener (message.value);
    }

    public void SetListener(int type, Action<int> listener)
    {
        nCurrentType   = type;
        pListener   = listener;
    }

	private void _Initialize()
	{
		if(ObjElement != null)
		{
			ObjElement.SetActive(false);
		}
		for(int i = 0; i < ObjsBottomButton.Length; ++i)
		{
			Util.SetActiveButton(ObjsBottomButton [i].gameObject, false);
		}

		ObjPetDetailInfo.gameObject.SetActive(false);
		if(ObjFoodDetailInfo != null)
			ObjFoodDetailInfo.gameObject.SetActive(false);
	}

    public void RefreshInfo(CPetInfo pet)
    {
		_Initialize();

        if(pet == null)
        {
            return;
        }

        ObjPetDetailInfo.gameObject.SetActive(true);
		ObjPetDetailInfo.RefreshInfo(pet);

        _RefreshBtns(pet);
    }

    public void RefreshInfo(CItem food)
    {
        _Initialize();

        if (food == null)
        {
            return;
        }

        // Unlike _Initialize, this line does not check for null, so food details need
        // ObjFoodDetailInfo assigned.
        ObjFoodDetailInfo.gameObject.SetActive(true);
		ObjFoodDetailInfo.RefreshInfo(food);
    }

    void _RefreshBtns(CPetInfo pet)
    {
        if (ObjsBottomButton.Length == 0)
        {
            return;
        }

        // This path expects six buttons. An equipped pet gets buttons 0 and 3, an unequipped one
        // gets 4 and 5, and button 1 always shows. Button 2 shows for level 9 but not for level
        // 10.
        if (_CheckEquipedPet (pet))
        {
            Util.SetActiveButton(ObjsBottomButton [0].gameObject , true);
            Util.SetActiveButton(ObjsBottomButton [3].gameObject , true);//방출
        }
        else
        {
            Util.SetActiveButton(ObjsBottomButton [4].gameObject , true);
            Util.SetActiveButton(ObjsBottomButton [5].gameObject , true);//판매
        }

        Util.SetActiveButton(ObjsBottomButton [1].gameObject , true);//강화
        Util.SetActiveButton(ObjsBottomButton [2].gameObject , (pet.prLevel.GetValue() < 10));//경험치
    }

    private bool _CheckEquipedPet (CPetInfo pet)
    {
        // Type 0 checks the combat slot and any other type checks the battle slot; an index of
        // zero or more counts as equipped.
        return nCurrentType == 0 ? pet.nEquipCombat >= 0 : pet.nEquipBattle >= 0;
    }
}
