/*
 * Fills one row of a battle results list from a CResultsItem: class icon, name, score, grade icon
 * and tier, and a win or loss label. Tapping the icon opens that character's info. Awake must run
 * before RefreshInfo, because RefreshInfo writes to the Image cached in Awake.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class PetBattleResultsListItem : MonoBehaviour {

    public GameObject ObjCharIcon;
    public Text TxtName;
    public Text TxtScore;
    public Image ImgGrade;
    public Text TxtGrade;
    public Text TxtResult;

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

    private void _OnClickCharIcon()
    {
        // Ids of 0 or below are ignored; the field starts at 0, so a row that was never filled
        // opens nothing.
        if (_CharIdx > 0)
        {
            CharInfoManager.Instance.DoOtherCharInfo(_CharIdx);
        }
    }

    public void RefreshInfo(CResultsItem item)
    {
        _CharIdx = item.nDBID;
        IconPool iconPool = IconPool.Instance;
        _ImgCharIcon.sprite = iconPool.GetClassIcon(item.nClass);
        TxtName.text = item.pName;
        TxtScore.text = Common.FormatScore(item.nScore);
        ImgGrade.sprite = iconPool.GetPvpGradeIcon(item.nRankGrade);
        TxtGrade.text = Util.ChangeGradeToTier(item.nRankGrade);
        TxtResult.text = (item.IsWin)
            ? LeanLocalization.GetText("UI_TEXT_1001")
            : LeanLocalization.GetText("UI_TEXT_1002");
    }
}
