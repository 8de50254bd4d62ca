/*
 * Detail view for one battle pet of another character, with a close button that reports
 * EVENT_CLOSE through the listener set by SetListener.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherCharPetDetailPanelUI : MonoBehaviour
{
    public const int EVENT_CLOSE = 1000;

    #region Variables
    public Text TxtTitle;
    public GameObject ObjElement;

    public PetInvenDetailInfoUI ObjPetDetailInfo;
    public Button BtnClose;

    private System.Action<int> pListener;
    #endregion

    private void Awake()
    {
        if(BtnClose != null){
            BtnClose.onClick.AddListener(()=>{
                // Close presses before a listener is set are ignored.
                if(pListener != null)
                {
                    pListener(OtherCharPetDetailPanelUI.EVENT_CLOSE);
                }
            });
        }
    }

    ///////////////////////// event /////////////////////////
    private void _OnClickButtons(IntMessage message)
    {
        pListener(message.value);
    }

    public void SetListener(System.Action<int> listener)
    {
        pListener = listener;
    }

    ///////////////////////// refresh /////////////////////////
    private void _Initialize()
    {
        // Title and element widget are optional and cleared only when assigned.
        if (TxtTitle != null)
        {
            TxtTitle.text = string.Empty;
        }
        if(ObjElement != null){
            ObjElement.SetActive(false);
        }
    }

    public void RefreshInfo(CPetInfo pet)
    {
        _Initialize();

        // A pet with nDBID 0 is an empty slot, so the detail view is hidden instead of refreshed.
        if (pet.nDBID == 0)
        {
            ObjPetDetailInfo.gameObject.SetActive(false);
            return;
        }

        ObjPetDetailInfo.gameObject.SetActive(true);
        ObjPetDetailInfo.RefreshInfo(pet);

    }
}
