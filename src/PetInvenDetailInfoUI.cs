/*
 * Fills a detailed pet inventory view with a class-colored title, an element label, a nested
 * inventory slot, ability rows and skill rows. Awake creates the slot from PfInvenInfo under
 * ObjPetInfoUI, and RefreshInfo updates every part for the given pet. A null pet returns early and
 * leaves the previous content in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetInvenDetailInfoUI : MonoBehaviour
{
    public GameObject PfInvenInfo;
    
    public Text       TxtTitle;
    
    public Image      ImgElement;
    public Text       TxtElement;
    
    public GameObject            ObjPetInfoUI;
    public PetAbilityUI[]        ObjsAbilityInfoUI;
    public PetSkillUI[]          ObjsSkillInfoUI;
    
    PetInvenInfoUI pInvenInfoUI;
    
    private void Awake()
    {
        GameObject invenObj = GameObject.Instantiate(PfInvenInfo);
        // The parent's world position is kept here, but PetInvenInfoUI.Start later resets the
        // slot's local scale, position and offsets.
        invenObj.transform.SetParent(ObjPetInfoUI.transform);
        pInvenInfoUI = invenObj.GetComponent<PetInvenInfoUI>();
    }

    public void RefreshInfo(CPetInfo pet)
    {
        if (pet == null)
        {
            return;
        }
        int nClass = pet.prClass.GetValue();

        TxtTitle.text       = PetManager.ConvertDetailTitle(pet);
        TxtTitle.color      = DefineColor.GetItemColor(nClass);
        
        ImgElement.transform.parent.gameObject.SetActive(true);
        ImgElement.sprite = IconPool.Instance.GetElementIcon(pet.nElement);
        // nElement indexes the label array directly, so it must lie within
        // PetManager.LABELS_PET_ELEMENT.
        TxtElement.text = Lean.LeanLocalization.GetText(PetManager.LABELS_PET_ELEMENT[pet.nElement], true);
        
        pInvenInfoUI.RefreshInfo(pet);

        for (int i = 0; i < ObjsAbilityInfoUI.Length; ++i)
        {
            int                nValue = PetManager.Instance.Get_PetInfo_Total(pet, PetManager.AbilityOffset[i]);
            int nElementCode   = DataUtil.GetInfo(pet.nMonsterCode, DataOffset.MONSTER_ELEMENTS);
            // Row 0 shows the monster's element code with its total, and the other rows show
            // PetManager.AbilityNo[i]. AbilityOffset and AbilityNo need an entry for each row.
            if (i == 0)
            {
                ObjsAbilityInfoUI[i].RefreshInfo(nElementCode, nValue);
            }
            else
            {
                ObjsAbilityInfoUI[i].RefreshInfo(PetManager.AbilityNo[i], nValue);
            }
        }

        int[]              nPetSkillCodes = DataUtil.GetInfoArray(pet.Code, 10, 3);
        if (nPetSkillCodes != null)
        {
            // Only the shorter of the skill array and the row array is filled. Rows beyond that,
            // or all rows when the array is null, keep what they showed before.
            for (int i = 0; i < nPetSkillCodes.Length && i < ObjsSkillInfoUI.Length; ++i)
            {
                ObjsSkillInfoUI[i].RefreshInfo(nPetSkillCodes[i]);
            }
        }
    }
}
