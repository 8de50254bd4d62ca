/*
 * Shows one inventory slot for an item: always its icon, and for category 33 also a bundle count
 * and an element icon. Start fits the slot to its parent by zeroing scale offsets and position.
 * RefreshInfo hides the slot first and keeps it hidden for a null item or code 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetFoodInvenInfoUI : MonoBehaviour
{
    public Image ImgItem;
    public Image ImgElement;
    public Text TxtBundle;

    private void Start()
    {
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        this.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        this.GetComponent<RectTransform>().offsetMax = Vector2.zero;
    }

    private void _Initialize()
    {
        gameObject.SetActive(false);
        TxtBundle.gameObject.SetActive(false);
    }
    public void RefreshInfo(CItem item)
    {
        _Initialize();

        if(item == null || item.nCode == 0)
        {
            return;
        }

        gameObject.SetActive(true);
        ImgItem.sprite = IconPool.Instance.GetIcon(item.nCode);

        int nCategory = Util.GetCategory(item.nCode);
        // For any other category the method returns with the bundle text still hidden, so only the
        // icon is shown.
        if (nCategory != 33)
            return;

        TxtBundle.gameObject.SetActive(true);
        TxtBundle.text = string.Format("x{0}", item.prBundle.GetValue());

        // The element is read from info offset 0 of the item's own code.
        int nElement = DataUtil.GetInfo(item.nCode, 0);
        ImgElement.sprite = IconPool.Instance.GetElementIcon(nElement);
    }
}
