/*
 * Draws one mail entry: the sender's class icon, level and name, the remaining time, the attached
 * item's icon and two description lines. A row of stars is added for certain item categories.
 * PostMenu attaches the ReceiveBtn handler; this class only displays the entry.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class PostListItem : MonoBehaviour
{
    public Image    CharIcon;
    public Text     Name;
    public Text     RemainTime;
    public Image    ItemIcon;
    public Text     Description0;
    public Text     Description1;
    public Button   ReceiveBtn;
    public GameObject ObjStars;

    private Image[] _StarChildren;

    private void Awake()
    {
        if (ObjStars != null)
        {
            // Collected before ObjStars is hidden, because GetComponentsInChildren without
            // includeInactive skips inactive objects. _ShowStars expects at least six images here.
            _StarChildren = ObjStars.GetComponentsInChildren<Image>();
            ObjStars.SetActive(false);
        }
    }

    public void RefreshInfo(CPostInfo info)
    {
        // Stars are hidden on every refresh, so an entry whose item matches none of the categories
        // below shows none.
        ObjStars.SetActive(false);

        int cate = Util.GetCategory(info.ItemCode);
        int type = Util.GetType(info.ItemCode);

        if (cate == 1 || cate == 2 || 
            cate == 3 || (cate == 6 && type == 3))
        {
            _ShowStars(info.Bundle);
        }

        this.CharIcon.sprite = IconPool.Instance.GetClassIcon(info.Class);
        this.Name.text = Common.FormatLevelName(info.Level, info.Name);
        this.RemainTime.text = info.RemainTime;
        this.ItemIcon.sprite = IconPool.Instance.GetIcon(info.ItemCode);
        this.Description0.text = DataUtil.GetText(info.PostCode);
        this.Description1.text = Util.TranslateText(info.ItemCode, info.Bundle);
    }

    private void _ShowStars(int count)
    {
        ObjStars.SetActive(true);
        for (int i = 0; i < 6; i++)
        {
            // Shows count + 1 images. A bundle of 2 lights indexes 0, 1 and 2, and any count of 5
            // or more lights all six.
            _StarChildren[i].gameObject.SetActive((i <= count));
        }
    }
}
