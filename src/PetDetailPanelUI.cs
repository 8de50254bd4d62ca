/*
 * Shows a read-only pet detail view in which the pet's class is replaced by a given grade.
 * RefreshInfo hides the content, passes the pet to CopyTo with the panel's own CPetInfo created in
 * Awake, and sets the grade on that panel-owned object before handing it to PetDetailInfoUI. The
 * close button reports EVENT_CLOSE to the listener registered through SetListener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PetDetailPanelUI : MonoBehaviour
{
    public const int EVENT_CLOSE    = 1000;

    public GameObject           ObjElement;
    public PetDetailInfoUI      ObjPetDetailInfo;
    public Button               BtnClose;

    private Action<int>         pListener;

    /// <summary>
    /// Created once in Awake and reused on every refresh, so RefreshInfo relies on Awake having
    /// run.
    /// </summary>
    private CPetInfo            petinfo;
    
    private void Awake()
    {
        if(BtnClose != null)
        {
            BtnClose.onClick.AddListener(()=>{
                // If no listener is set, clicking close does nothing.
                if(pListener != null)
                {
                    pListener(EVENT_CLOSE);
                }
            });
        }

        petinfo = new CPetInfo();
    }

    private void _OnClickButtons(IntMessage message)
    {
        pListener (message.value);
    }

    public void SetListener(Action<int> listener)
    {
        pListener   = listener;
    }

	private void _Initialize()
	{
		if(ObjElement != null)
		{
			ObjElement.SetActive(false);
		}

		ObjPetDetailInfo.gameObject.SetActive(false);
	}

    public void RefreshInfo(CPetInfo pet, int grade)
    {
		// The content is hidden first, so a null pet leaves the panel empty rather than showing
		// the previous pet.
		_Initialize();

        if(pet == null)
        {
            return;
        }

        pet.CopyTo(petinfo);
        // The grade is set on the panel's object, not on the pet argument.
        petinfo.prClass.SetValue(grade);

        if(petinfo == null)
        {
            return;
        }

        ObjPetDetailInfo.gameObject.SetActive(true);
		ObjPetDetailInfo.RefreshInfo(petinfo);
    }
}
