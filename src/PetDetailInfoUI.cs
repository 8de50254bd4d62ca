/*
 * Fills a pet detail card from a CPetInfo: a title colored by grade, the element icon and label, a
 * nested PetInfoUI built once in Awake, one ability row per slot, and up to three skill slots.
 * RefreshInfo does nothing for a null pet and relies on Awake having created the nested card.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetDetailInfoUI : MonoBehaviour
{
    public GameObject PfPetInfo;

    // 반드시 존재
    public Text TxtTitle;

    // 도감정보에는 속성 이미지까지 추가여정
    public Image ImgElement;
    public Text TxtElement;

    public GameObject ObjPetInfoUI;
    public PetAbilityUI[] ObjsAbilityInfoUI;
    public PetSkillUI[] ObjsSkillInfoUI;

    private PetInfoUI pPetInfoUI;

    private IconPool cIconPool;
    private PetManager cPetManager;

    private int nCurrentType;

    void Awake()
    {
        cIconPool = IconPool.Instance;
        cPetManager = PetManager.Instance;

        // The nested info card is instantiated once and parented under ObjPetInfoUI, and every
        // RefreshInfo reuses it.
        GameObject objPetInfo = (GameObject)Instantiate(PfPetInfo);
        objPetInfo.transform.SetParent(ObjPetInfoUI.transform);
        pPetInfoUI = objPetInfo.GetComponent<PetInfoUI>();
    }

    public void RefreshInfo(CPetInfo pet)
    {
        if (pet == null) return;
        int nGrade = pet.prClass.GetValue();


        TxtTitle.text = PetManager.ConvertDetailTitle(pet);
        TxtTitle.color = DefineColor.GetItemColor(nGrade);

            ImgElement.transform.parent.gameObject.SetActive(true);
            ImgElement.sprite = cIconPool.GetElementIcon(pet.nElement);
            TxtElement.text = Lean.LeanLocalization.GetText(PetManager.LABELS_PET_ELEMENT[pet.nElement]);
        

        pPetInfoUI.RefreshInfo(pet);

        int tValue;
        int type;

        for (int i = 0; i < ObjsAbilityInfoUI.Length; ++i)
        {
            tValue = cPetManager.Get_PetInfo_Total(pet, PetManager.AbilityOffset[i]);
            // Row 0 shows the pet's own type from its monster data. The other rows use the fixed
            // ability numbers in PetManager.AbilityNo, each with its total taken at
            // AbilityOffset[i].
            type = DataUtil.GetInfo(pet.nMonsterCode, DataUtil.INFO_PET_TYPE);
                if (i == 0)
                {
                    ObjsAbilityInfoUI[i].RefreshInfo(type, tValue);
                }
                else
                {
                    ObjsAbilityInfoUI[i].RefreshInfo(PetManager.AbilityNo[i], tValue);
                }

        }

        // Up to three skill IDs are read from the pet's code, and IDs beyond the available skill
        // slots are dropped by the break below.
        int[] skillIDs = DataUtil.GetInfoArray(pet.Code, DataUtil.INFO_PET_SKILL_1 - 1, 3);
        if (skillIDs != null)
        {
            for (int i = 0; i < skillIDs.Length; ++i)
            {
                if (i >= ObjsSkillInfoUI.Length) break;

                ObjsSkillInfoUI[i].RefreshInfo(skillIDs[i]);
            }
        }
    }
}
