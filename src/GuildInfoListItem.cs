/*
 * One row of the guild member list. It shows a member's icon, name, time text, attack, defence and
 * rank label, and clicking the icon opens that member's character info.
 */
using UnityEngine;
using UnityEngine.UI;


public class GuildInfoListItem : MonoBehaviour
{
    public GameObject ObjCharIcon;

    public Text TxtName;
    public Text TxtTime;
    public Text TxtAttack;
    public Text TxtDefence;
    public Text TxtMemberGrade;   

    private Image _ImgCharIcon;
   
    private long _CharIdx;

    protected void Awake()       
    {
        _ImgCharIcon = ObjCharIcon.GetComponent<Image>();

        ObjCharIcon.GetComponent<Button>().onClick.AddListener(() =>
        {
            _OnClickCharIcon();
        });
    }

    public void RefreshInfo(CUserInfo info, bool isMaster)
    {
        // Stored so the icon click can ask CharInfoManager for this specific member.
        _CharIdx = info.DBID;

        IconPool cIcon = IconPool.Instance;

        _ImgCharIcon.sprite = cIcon.GetClassIcon(info.Class);           
        TxtName.text = Common.FormatLevelName(info.Level, info.Name);
        TxtTime.text = info.Connect;
        TxtAttack.text = Util.ValueAddComma(info.Attack);
        TxtDefence.text = Util.ValueAddComma(info.Defence);

        // The rank label uses one of two localized keys, chosen by whether this row is the guild
        // master.
        TxtMemberGrade.text = isMaster ? Lean.LeanLocalization.GetText("UI_TEXT_535") : Lean.LeanLocalization.GetText("UI_TEXT_549");
    }

    private void _OnClickCharIcon()
    {
        CharInfoManager.Instance.DoOtherCharInfo(_CharIdx);
    }
}
