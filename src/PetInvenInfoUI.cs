/*
 * Shows a pet inventory slot with the icon, class stars, grade background, level, transcend or
 * enchant text, element, new badge and equip markers. Awake caches the icon pool and the star
 * images, and Start fits the rect to its parent. RefreshInfo's type argument sets only the
 * opacity, while nCurrentType from SetType picks which lineup's equip index gets the numbered
 * marker. Initialize hides the slot and its badges, and RefreshInfo shows the slot only for a
 * non-null pet with a nonzero Code.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetInvenInfoUI : MonoBehaviour
{
    public Image        ImgGradeBG;
    public Image        ImgItem;
    public GameObject   ObjTransBG;
    public GameObject   ObjStarContainer;
    public Text         TxtEnchant;
    public Text         TxtLevel;
    
    public Image        ImgElement;
    public Image        ImgNew;
    public Image        ImgEquip;
    public Text         TxtEquip;
    public Image        ImgEquipAnother;

	public Image        ImgNotUpgrade;

    int                 nCurrentType;
    Image[]            pStarChildren;
    IconPool           cIconPool;
    
    private void Awake()
    {
        cIconPool   = IconPool.Instance;
        pStarChildren = ObjStarContainer.GetComponentsInChildren<Image>();
    }

    private void Start()
    {
        transform.localScale    = Vector3.one;
        transform.localPosition = Vector3.zero;
        (this.transform as RectTransform).offsetMin = Vector2.zero;
        (this.transform as RectTransform).offsetMax = Vector2.zero;
    }

    public void Initialize()
    {
        gameObject.SetActive(false);
        ImgNew.gameObject.SetActive(false);
        ImgEquip.gameObject.SetActive(false);
        ImgEquipAnother.gameObject.SetActive(false);
        ObjTransBG.gameObject.SetActive(false);
    }
    
    public void SetType(int type)
    {
        nCurrentType    = type;
    }

    public void RefreshInfo(CPetInfo pet, int type = 0)
    {
        Initialize();

        if (pet == null || pet.Code == 0)
        {
            return;
        }

        gameObject.SetActive(true);
        ImgItem.sprite = cIconPool.GetIcon (pet.nMonsterCode);
        // Type 0 gives an opaque icon, type 1 a fully transparent one, and any other value half
        // opacity.
        if (type == 0)
        {
            ImgItem.color = new Color (1f, 1f, 1f, 1f);
        }
        else if (type == 1)
        {
            ImgItem.color = new Color (1f, 1f, 1f, 0f);
        }
        else
        {
            ImgItem.color = new Color (1f, 1f, 1f, 0.5f);
        }

        ObjStarContainer.gameObject.SetActive(true);

        int nClass = pet.prClass.GetValue();
        // Star i is shown when i <= nClass, so class 3 shows four stars; six star images are
        // required.
        for (int i = 0; i < 6; ++i)
        {
            pStarChildren[i].gameObject.SetActive(i <= nClass);
        }

        if(ImgGradeBG != null)
        {
            ImgGradeBG.gameObject.SetActive(true);

			// The same grade sprite is used either way; only the alpha changes, 1 for type 0 and
			// 0.7 otherwise.
			if(type == 0)
			{
                ImgGradeBG.sprite = cIconPool.GetInvenGradeIcon(nClass);
                ImgGradeBG.color = new Color(1f, 1f, 1f, 1f);
            }
			else
			{
                ImgGradeBG.sprite = cIconPool.GetInvenGradeIcon(nClass);
                ImgGradeBG.color = new Color(1f, 1f, 1f, 0.7f);
            }
        }

        TxtLevel.text  = Common.FormatLevel(pet.prLevel.GetValue());
        
        TxtEnchant.gameObject.SetActive(true);
        int nTrans = pet.prTranscend.GetValue();

        // Transcendence takes priority. A value of 2 formats FM_TRANS with 2 and shows the
        // transcend background, while 0 falls back to "+enchant".
        if (nTrans > 0)
        {
            ObjTransBG.gameObject.SetActive(true);
            TxtEnchant.text = string.Format(Lean.LeanLocalization.GetText("FM_TRANS", true), nTrans);
        }
        else
        {
            int nEnchant = pet.prEnchant.GetValue();

            TxtEnchant.text    = string.Format("+{0}", nEnchant);
        }

        ImgElement.sprite = cIconPool.GetElementIcon(pet.nElement);

        if (pet.bNew)
        {
            ImgNew.gameObject.SetActive(true);
        }

        // Equip indices are zero-based, so combat slot 0 displays "1". A pet in the other lineup
        // only gets the plain marker, and a pet in both lineups shows the current lineup's number.
        if (nCurrentType == 0)
        {
            if (pet.nEquipCombat >= 0)
            {
                ImgEquip.gameObject.SetActive(true);
                TxtEquip.text = (pet.nEquipCombat + 1).ToString();
            }
            else if (pet.nEquipBattle >= 0)
            {
                ImgEquipAnother.gameObject.SetActive(true);
            }
        }
        else
        {
            if (pet.nEquipBattle >= 0)
            {
                ImgEquip.gameObject.SetActive(true);
                TxtEquip.text = (pet.nEquipBattle+ 1).ToString();
            }
            else if (pet.nEquipCombat >= 0)
            {
                ImgEquipAnother.gameObject.SetActive(true);
            }
        }
    }

	public void RefreshUpgrade(bool upgrade)
	{
		// This marker is controlled only here; Initialize does not reset it.
		if(ImgNotUpgrade != null)
		{
			ImgNotUpgrade.gameObject.SetActive(upgrade);
		}
	}
}
