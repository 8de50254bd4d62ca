/*
 * Shows one item slot: an icon whose opacity is set by a display type, and, for equipment
 * categories, a star row, an optional grade background and a stat string. RefreshInfo first hides
 * the whole slot and shows it again only for a non-null item with a nonzero code, so an empty item
 * leaves the slot hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventItemInfoUI : MonoBehaviour
{
    public Image ImgGradeBG;
    public Image ImgItem;
    public GameObject ObjStarContainer;
    public Text TxtValue;

    private Image[] pStarChildren = null;
    private IconPool cIconPool = null;

    private void Awake()
    {
        cIconPool = IconPool.Instance;
        // Without includeInactive, only active Images are collected, including any on the
        // container itself, and the star loop reads the first six.
        pStarChildren = ObjStarContainer.GetComponentsInChildren<Image>();
    }

    private void Start()
    {
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        RectTransform _rect = transform as RectTransform;
        // Zero offsets make the rect match its anchor box exactly.
        _rect.offsetMin = Vector2.zero;
        _rect.offsetMax = Vector2.zero;
    }

    private void _Initialize()
    {
        gameObject.SetActive(false);
        ObjStarContainer.gameObject.SetActive(false);
        if (ImgGradeBG != null)
        {
            ImgGradeBG.gameObject.SetActive(false);
        }
    }

    public void RefreshInfo(CItem item, int type = 0, int bundle = 0)
    {
        _Initialize();

        if (item == null || item.nCode == 0)
        {
            return;
        }

        gameObject.SetActive(true);

        ImgItem.sprite = cIconPool.GetIcon(item.nCode);
        // Type 0 draws the icon opaque, type 1 fully transparent, and any other value at half
        // alpha.
        if (type == 0)
        {
            ImgItem.color = new Color(1f, 1f, 1f, 1f);
        }
        else if (type == 1)
        {
            ImgItem.color = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            ImgItem.color = new Color(1f, 1f, 1f, 0.5f);
        }

        int _itemType = Util.GetCategory(item.nCode);
        switch (_itemType)
        {
            case 1:
            case 2:
            case 3:
                _RefreshEquipmentType(item, type);
                break;
            case 4:
                TxtValue.text = DataUtil.GetText(item.nCode, 0);
                break;
            default:
                break;
        }
    }

    private void _RefreshEquipmentType(CItem item, int type = 0)
    {
        ObjStarContainer.gameObject.SetActive(true);

        int _itemClass = item.prClass.GetValue();
        for (int i = 0; i < 6; i++)
        {
            // Shows class + 1 stars: class 2 lights stars 0, 1 and 2.
            pStarChildren[i].gameObject.SetActive(i <= _itemClass);
        }

        if (ImgGradeBG != null)
        {
            ImgGradeBG.gameObject.SetActive(true);
            ImgGradeBG.sprite = cIconPool.GetInvenGradeIcon(_itemClass);

            // Only type 0 keeps the grade background opaque, and other types use 0.7 alpha.
            if (type == 0)
            {
                ImgGradeBG.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                ImgGradeBG.color = new Color(1f, 1f, 1f, 0.7f);
            }
        }

        TxtValue.text = ItemManager.Instance.GetCostumeStatString(item.nCode, _itemClass);
    }
}
