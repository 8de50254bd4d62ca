/*
 * Draws one item cell: icon, grade background, stars, transcend or upgrade text, stack count,
 * level, and new, equipped and unusable markers. RefreshInfo first hides the whole cell and every
 * optional part, then for a valid item shows the icon and only the parts its category uses:
 * categories 4 and 33 show a stack count, categories 1 to 3 show equipment details. Awake caches
 * the star images and the equipped marker parts; Start snaps the cell to fill whatever parent it
 * was placed under.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInvenInfoUI : MonoBehaviour
{
    public Image ImgGradeBG;
    public Image ImgItem;
    public GameObject ObjTransBG;
    public GameObject ObjStarContainer;
    public Text TxtTopRight;
    public Text TxtBundle;
    public Text TxtLevel;
    public Image ImgNew;
    public GameObject ObjEquiped;
    public Image ImgNotUse;
    public Image ImgNotUpgrade;

    /// <summary>
    /// Collected in Awake from the star container; _RefreshEquipmentType indexes entries 0 to 5, so
    /// the container needs at least six images.
    /// </summary>
    private Image[] pStarChildren;

    private Image _EquipedCurrent;
    private Image _EquipedAnother;
    private Text _EquipedText;

    private IconPool cIconPool;
    private GameObject _ObjQuestion;

    private void Awake()
    {
        cIconPool = IconPool.Instance;

        pStarChildren = ObjStarContainer.GetComponentsInChildren<Image>();
        if (ObjEquiped != null)
        {
            // The first two Image components found under ObjEquiped are used as the current and
            // other markers, so it needs at least two.
            Image[] iamges = ObjEquiped.GetComponentsInChildren<Image>();
            _EquipedCurrent = iamges[0];
            _EquipedAnother = iamges[1];
            _EquipedText = ObjEquiped.GetComponentInChildren<Text>();
        }
    }

    private void Start()
    {
        // Callers parent this cell with SetParent, which keeps world placement, so the scale,
        // position and offsets are reset here to make it stretch over the parent.
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        ((RectTransform)transform).offsetMin = Vector2.zero;
        ((RectTransform)transform).offsetMax = Vector2.zero;
    }

    private void _Initialize()
    {
        // The whole cell is hidden; RefreshInfo shows it again only for a non-null item with a
        // nonzero code, so an empty slot stays hidden.
        gameObject.SetActive(false);
        ImgNew.gameObject.SetActive(false);
        TxtTopRight.gameObject.SetActive(false);
        if (TxtLevel != null)
        {
            TxtLevel.gameObject.SetActive(false);
        }
        TxtBundle.gameObject.SetActive(false);
        ObjTransBG.gameObject.SetActive(false);
        ObjStarContainer.gameObject.SetActive(false);
        if (ImgGradeBG != null)
        {
            ImgGradeBG.gameObject.SetActive(false);
        }
        if (ObjEquiped != null)
        {
            ObjEquiped.SetActive(false);
        }
        if (ImgNotUse != null)
        {
            ImgNotUse.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// type 0 draws the icon opaque, type 1 fully transparent, any other value at half alpha; a
    /// nonzero bundle replaces the item's own count in the stack text.
    /// </summary>
    public void RefreshInfo(CItem item, int type = 0, int bundle = 0)
    {
        _Initialize();

        if (item == null || item.nCode == 0)
        {
            return;
        }

        gameObject.SetActive(true);

        ImgItem.sprite = cIconPool.GetIcon(item.nCode);
        if (type == 0)
        {
            ImgItem.color = new Color(1, 1, 1, 1);
        }
        else if (type == 1)
        {
            ImgItem.color = new Color(1, 1, 1, 0);
        }
        else
        {
            ImgItem.color = new Color(1, 1, 1, 0.5f);
        }

        int category = Util.GetCategory(item.nCode);

        // Categories not listed here show only the icon.
        switch (category)
        {
            case 4:
            case 33:
                _RefreshFuncType(item, bundle);
                break;
            case 1:
            case 2:
            case 3:
                _RefreshEquipmentType(item, type);
                break;
        }
    }

    /// <summary>
    /// ImgNotUpgrade is not touched by _Initialize, so the state set here survives later
    /// RefreshInfo calls.
    /// </summary>
    public void RefreshUpgrade(bool upgrade)
    {
        if (ImgNotUpgrade != null)
        {
            ImgNotUpgrade.gameObject.SetActive(upgrade);
        }
    }

    private void _RefreshEquipmentType(CItem item, int type = 0)
    {
        ObjStarContainer.gameObject.SetActive(true);
        int gradeValue = item.prClass.GetValue();
        // A star shows when its index is at most the grade: grade 0 shows one star, grade 2 shows
        // three, grade 5 or more shows all six.
        for (int i = 0; i < 6; i++)
        {
            pStarChildren[i].gameObject.SetActive(i <= gradeValue);
        }
        if (ImgGradeBG != null)
        {
            ImgGradeBG.gameObject.SetActive(true);

            ImgGradeBG.sprite = cIconPool.GetInvenGradeIcon(gradeValue);
            // Grade background is opaque for type 0 and 70% alpha for every other type, including
            // type 1 where the icon itself is invisible.
            if (type == 0)
            {
                ImgGradeBG.color = new Color(1, 1, 1, 1);
            }
            else
            {
                ImgGradeBG.color = new Color(1, 1, 1, 0.7f);
            }
        }

        TxtTopRight.gameObject.SetActive(true);
        int transValue = item.prTranscend.GetValue();
        // Transcend takes priority over upgrade: transcend 2 shows the FM_TRANS text with 2 and
        // the transcend background, otherwise upgrade 7 shows "+7".
        if (transValue > 0)
        {
            ObjTransBG.gameObject.SetActive(true);
            TxtTopRight.text = string.Format(Lean.LeanLocalization.GetText("FM_TRANS"), transValue);
        }
        else
        {
            int upgradeValue = item.prUpGrade.GetValue();
            TxtTopRight.text = string.Format("+{0}", upgradeValue);
        }

        if (item.bIsEquip)
        {
            // Called with the default index of -1, so equipped items here always show the
            // other-equipped marker and the UI_TEXT_662 label.
            _ShowEquipStatus();
        }

        if (item.bNew)
        {
            ImgNew.gameObject.SetActive(true);
        }

        int category = Util.GetCategory(item.nCode);
        // Level text is shown only for category 1.
        if (1 == category)
        {
            TxtLevel.gameObject.SetActive(true);
            TxtLevel.text = Common.FormatLevel(item.prLevel.GetValue());
        }

        if (ImgNotUse != null)
        {
            // A negative result from CheckEquipItem shows the not-usable overlay.
            if (ItemManager.Instance.CheckEquipItem(item) < 0)
            {
                ImgNotUse.gameObject.SetActive(true);
            }
        }
    }

    private void _RefreshFuncType(CItem item, int bundle = 0)
    {
        TxtBundle.gameObject.SetActive(true);
        // A bundle of 0 falls back to the item's own count; bundle 5 shows "x5" whatever the item
        // holds.
        if (bundle == 0)
        {
            TxtBundle.text = string.Format("x{0}", item.prBundle.GetValue());
        }
        else
        {
            TxtBundle.text = string.Format("x{0}", bundle);
        }
    }

    private void _ShowEquipStatus(int index = -1)
    {
        if (ObjEquiped == null)
        {
            return;
        }

        ObjEquiped.gameObject.SetActive(true);

        // A negative index shows the other marker with localized text; index 0 or more shows the
        // current marker with the index number.
        if (index < 0)
        {
            _EquipedCurrent.gameObject.SetActive(false);
            _EquipedAnother.gameObject.SetActive(true);
            _EquipedText.text = Lean.LeanLocalization.GetText("UI_TEXT_662");
        }
        else
        {
            _EquipedCurrent.gameObject.SetActive(true);
            _EquipedAnother.gameObject.SetActive(false);
            _EquipedText.text = index.ToString();
        }
    }

}
