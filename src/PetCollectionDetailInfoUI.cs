/*
 * Detail view for one pet in the collection. It shows a title colored by grade, the element icon
 * and label, an embedded summary card, ability values and skills. Awake creates the summary card
 * from a prefab under ObjPetInfoUi, and RefreshInfo fills every part from one CPetInfo.
 */
using UnityEngine;
using UnityEngine.UI;

using server;

public class PetCollectionDetailInfoUI : MonoBehaviour
{   
    public GameObject PfCollectionInfo;

    public Text TxtTitle;
    public Image ImgElement;
    public Text TxtElement;

    public GameObject ObjPetInfoUi;
    public PetAbilityUI[] ObjsAbilityInfoUI;
    public PetSkillUI[] ObjsSkillInfoUI;
    
    private PetCollectionInfoUI pCollectionInfoUI;

	private IconPool cIconPool;
	private PetManager cPetManager;

    Monster cMonster;

    private System.Action<int> pListener;

    private int nCurrentType;
    
    void Awake()
    {
        cIconPool = IconPool.Instance;
        cPetManager = PetManager.Instance;
        cMonster = Monster.Instance;

        // The new card's Start resets its scale, position and offsets, so it fills ObjPetInfoUi.
        GameObject obj = Instantiate(PfCollectionInfo);
        obj.transform.SetParent(ObjPetInfoUi.transform);
        pCollectionInfoUI = obj.GetComponent<PetCollectionInfoUI>();
    }
    
    public void RefreshInfo(CPetInfo pet)
    {
        // A null pet returns at once, leaving whatever was shown before.
        if (pet == null) return;

        int nGrade = pet.prClass.GetValue();

        TxtTitle.text = PetManager.ConvertDetailTitle(pet);
        TxtTitle.color = DefineColor.GetItemColor(pet.prClass.GetValue());

        ImgElement.transform.parent.gameObject.SetActive(true);
        ImgElement.sprite = cIconPool.GetElementIcon(pet.nElement);
        // pet.nElement is used as an index into LABELS_PET_ELEMENT, so it must be inside that
        // array.
        TxtElement.text = Lean.LeanLocalization.GetText(PetManager.LABELS_PET_ELEMENT[pet.nElement]);

        pCollectionInfoUI.RefreshInfo(pet);

        int nAbilityValue, nPercent;
        // AbilityOffset and AbilityNo must have at least as many entries as ObjsAbilityInfoUI.
        // Slot 0 is passed the monster-data value in place of an AbilityNo entry.
        for (int i = 0; i < ObjsAbilityInfoUI.Length; ++i)
        {
            nAbilityValue = cPetManager.Get_PetInfo_Total(pet, PetManager.AbilityOffset[i]);
            nPercent = DataUtil.GetInfo(pet.nMonsterCode, 5);
            if (i == 0)
            {
                ObjsAbilityInfoUI[i].RefreshInfo(nPercent, nAbilityValue);
            }
            else
            {
                ObjsAbilityInfoUI[i].RefreshInfo(PetManager.AbilityNo[i], nAbilityValue);
            }           
        }

        int[] nSkill = DataUtil.GetInfoArray(pet.Code, 10, 3);
        if (nSkill != null)
        {
            // Stops at the shorter of the skill data and the skill slots. Slots past the data
            // count are not refreshed.
            for (int i = 0; i < nSkill.Length && i < ObjsSkillInfoUI.Length; ++i)
            {
                ObjsSkillInfoUI[i].RefreshInfo(nSkill[i]);
            }
        }
    }   
}
