using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using server;

/// <summary>
/// Panel around PetCollectionDetailInfoUI. It shows a pet at a chosen grade and reports closing
/// through one int-event listener.
/// </summary>
public class PetCollectionDetailPanelUI : MonoBehaviour
{
    /// <summary>
    /// Value passed to the listener when the close button is pressed.
    /// </summary>
    public const int EVENT_CLOSE = 1000;

    public Text TxtTitle;
    public GameObject ObjElement;

    public PetCollectionDetailInfoUI ObjPetDetailInfo;

    public Button BtnClose;

    private System.Action<int> pListener;

    private CPetInfo collection;

    void Awake()
    {
        if (BtnClose != null)
        {
            // Registered only when a close button is assigned. It does nothing until SetListener
            // is called.
            BtnClose.onClick.AddListener(() =>
            {
                if (pListener != null)
                {
                    pListener(EVENT_CLOSE);
                }
            });
        }

        // Reused object that receives each shown pet's data, so the grade can be set on it before
        // display.
        collection = new CPetInfo();
    }

    private void _OnClickButtons(IntMessage message)
    {
        pListener(message.value);
    }

    public void SetListener(System.Action<int> listener)
    {
        pListener = listener;
    }

    private void _Initialize()
    {
        if (TxtTitle != null)
        {
            TxtTitle.text = string.Empty;
        }

        if (ObjElement != null)
        {
            ObjElement.SetActive(false);
        }

        ObjPetDetailInfo.gameObject.SetActive(false);
    }

    public void RefreshInfo(CPetInfo pet, int grade)
    {
        _Initialize();

        // The pet's data is copied into collection, and then the grade passed in overrides the
        // class there before it is shown.
        pet.CopyTo(collection);
        collection.prClass.SetValue(grade);

        if (collection == null) return;

        ObjPetDetailInfo.gameObject.SetActive(true);
        ObjPetDetailInfo.RefreshInfo(collection);
    }
}
