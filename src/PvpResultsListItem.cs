/*
 * Fills one PvP result row with the player's class icon, name, score, grade and win or lose text,
 * and opens that player's character info when the icon is clicked.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class PvpResultsListItem : MonoBehaviour
{
    public GameObject  ObjCharIcon;

    public Text TxtName;

    public Text TxtScore;
    public Image ImgGrade;
    public Text  TxtGrade;
    public Text TxtResult;

    Image _ImgCharIcon;

    long _CharIdx;

    protected void Awake()
    {
        _ImgCharIcon = ObjCharIcon.GetComponent<Image>();
        ObjCharIcon.GetComponent<Button>().onClick.AddListener(() => {
            _OnClickCharIcon();
        });
    }

    void _OnClickCharIcon()
    {
        // A row whose DBID is 0 or negative ignores clicks.
        if (_CharIdx>0)
        {
            CharInfoManager.Instance.DoOtherCharInfo(_CharIdx);
        }
    }

    public void RefreshInfo( CResultsItem item)
    {
        _CharIdx = item.nDBID;

        var iconPool = IconPool.Instance;
        _ImgCharIcon.sprite = iconPool.GetClassIcon(item.nClass);

        TxtName.text = item.pName;
        TxtScore.text = Common.FormatScore(item.nScore);
        // The font size is changed only for index 1; other languages keep the prefab's size.
        var type = Singleton<LeanLocalization>.Instance.GetLanguageIndex();
        if (type == 1) // 언어가 영어면
        {
            TxtGrade.fontSize = 10;
        }

        // The grade icon and tier text are filled only in individual PvP; in other modes both
        // objects are hidden.
        if (PvpState.Type == PvpState.TYPE_INDIVIDUAL)
        {
            ImgGrade.sprite = iconPool.GetPvpGradeIcon(item.nRankGrade);
            TxtGrade.text = Util.ChangeGradeToTier(item.nRankGrade);
        }
        else
        {
            ImgGrade.gameObject.SetActive(false);
            TxtGrade.gameObject.SetActive(false);
        }
        TxtResult.text = item.IsWin ? LeanLocalization.GetText("UI_TEXT_1001") : LeanLocalization.GetText("UI_TEXT_1002"); // WIN/LOSE
    }
}
