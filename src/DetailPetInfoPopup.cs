/*
 * Shows one pet in detail through a single sub-view. The pet comes from the inventory by database
 * id or is passed in directly, and it must be set before Start builds the view. OK closes the
 * popup with result 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class DetailPetInfoPopup : BasePopup
{
    public const string PATH = "prefabs/popup/info/detail_pet_info_popup";

    public CPetInfo Pet { get; private set; }


    public PetInvenDetailInfoUI ObjPetInfo;

    public Button BtnOK;

    public DetailPetInfoPopup() : base(PATH)
    { }

    protected override void Awake()
    {
        base.Awake();

        BtnOK.onClick.AddListener(() =>
        {
            _ClosePopup(0);
        });
    }

    private void Start()
    {
        _RefreshInfo();
    }

    private void OnDestroy()
    {
        Pet = null;
    }


    public void SetPet(long dbid)
    {
        Pet = Inventory.Instance.GetPet(dbid);
    }

    public void SetPet(CPetInfo petInfo)
    {
        Pet = petInfo;
    }

    private void _RefreshInfo()
    {
        // A missing pet or a zero pet code hides the sub-view instead of refreshing it.
        if (Pet == null || Pet.Code == 0)
        {
            ObjPetInfo.gameObject.SetActive(false);
            return;
        }

        ObjPetInfo.RefreshInfo(Pet);
    }
}
