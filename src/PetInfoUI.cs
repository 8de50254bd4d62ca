/*
 * Shows a compact pet slot with the icon, class stars, grade background, level, enchant value and
 * element. Awake caches the icon pool, the star images and an opaque white color. Start fits the
 * rect to its parent. RefreshInfo hides the slot and shows it again only for a non-null pet with a
 * nonzero Code.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetInfoUI : MonoBehaviour
{
    public Image        ImgGradeBG;
    public Image        ImgItem;
    public GameObject   ObjStarContainer;
    public Text         TxtEnchant;
    public Text         TxtLevel;

    public Image        ImgElement;

    IconPool            cIconPool;
    
    Image[]             pStarChildren;
    Color               _OriginalColor;
    
    private void Awake()
    {
        cIconPool   = IconPool.Instance;
        // Unity's GetComponentsInChildren also returns an Image on the container itself.
        // RefreshInfo indexes six entries, so at least six must be found.
        pStarChildren = ObjStarContainer.GetComponentsInChildren<Image>();
        _OriginalColor = new Color(1f, 1f, 1f, 1f);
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
    }

    public void RefreshInfo(CPetInfo pet)
    {
        Initialize();

        if (pet == null || pet.Code == 0)
        {
            return;
        }

        gameObject.SetActive(true);
        ImgItem.sprite = cIconPool.GetIcon (pet.nMonsterCode);
        ImgItem.color  = _OriginalColor;
        ObjStarContainer.gameObject.SetActive(true);

        int nClass = pet.prClass.GetValue();
        // Star i is shown when i <= nClass: class 0 shows one star, class 2 shows three, and class
        // 5 or higher shows all six.
        for (int i = 0; i < 6; ++i)
        {
            pStarChildren[i].gameObject.SetActive(i <= nClass);
        }

        // The grade background is optional, and it is skipped when it is not assigned.
        if(ImgGradeBG != null)
        {
            ImgGradeBG.gameObject.SetActive(true);
            ImgGradeBG.sprite = cIconPool.GetInvenGradeIcon(nClass);
            ImgGradeBG.color  = _OriginalColor;
        }

        TxtLevel.text    = Common.FormatLevel(pet.prLevel.GetValue());
        
        TxtEnchant.gameObject.SetActive(true);
        int nEnchant = pet.prEnchant.GetValue();
        // The enchant text is always shown, so an enchant of 0 displays "+0".
        TxtEnchant.text = string.Format("+{0}", nEnchant);

        ImgElement.sprite = cIconPool.GetElementIcon(pet.nElement);
    }
}
