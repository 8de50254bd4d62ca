/*
 * Fills one ranking row from a CUserInfo and makes the character icon open that user's details.
 * Awake caches the icon image and hooks up its button. RefreshInfo stores the user's DBID, which a
 * later click passes to CharInfoManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankListItem : MonoBehaviour {

    public GameObject ObjCharIcon;
    public Text TxtName;
    public Text TxtScore;
    public Text TxtAttack;
    public Text TxtDefence;
    public Image ImgPvpGrade;
    public Text TxtPvpGrade;
    public Image ImgPetBattleGrade;
    public Text TxtPetBattleGrade;
    public Text TxtRank;

    private Image _ImgCharIcon;
    private long _CharIdx;

    protected void Awake() {
        _ImgCharIcon = ObjCharIcon.GetComponent<Image>();
        // The click reads _CharIdx when it fires, so it always uses the most recent RefreshInfo.
        ObjCharIcon.GetComponent<Button>().onClick.AddListener(delegate () { _OnClickCharIcon(); });
    }

    private void _OnClickCharIcon() {
        CharInfoManager.Instance.DoOtherCharInfo(_CharIdx);
    }

    public void RefreshInfo(int index, CUserInfo info, int type) {
        _CharIdx = info.DBID;

        IconPool pIcon = IconPool.Instance;

        _ImgCharIcon.sprite = pIcon.GetClassIcon(info.Class);
        TxtName.text = Common.FormatLevelName(info.Level, info.Name);
        TxtScore.text = Common.FormatScore(info.Value1);
        TxtAttack.text = Util.ValueAddComma(info.Attack);
        TxtDefence.text = Util.ValueAddComma(info.Defence);

        // Type 0 shows the PvP grade and hides the pet-battle group, type 1 does the reverse, and
        // any other type fills in both grades.
        if (type == 0) {
            ImgPvpGrade.sprite = pIcon.GetPvpGradeIcon(info.PvpGrade);
            TxtPvpGrade.text = Util.ChangeGradeToTier(info.PvpGrade);
            ImgPetBattleGrade.transform.parent.gameObject.SetActive(false);
        } else if (type == 1) {
            ImgPvpGrade.transform.parent.gameObject.SetActive(false);
            ImgPetBattleGrade.sprite = pIcon.GetPetBattleGradeIcon(info.PetBattleGrade);
            TxtPetBattleGrade.text = Util.ChangeGradeToTier(info.PetBattleGrade);
        } else {
            ImgPvpGrade.sprite = pIcon.GetPvpGradeIcon(info.PvpGrade);
            TxtPvpGrade.text = Util.ChangeGradeToTier(info.PvpGrade);
            ImgPetBattleGrade.sprite = pIcon.GetPetBattleGradeIcon(info.PetBattleGrade);
            TxtPetBattleGrade.text = Util.ChangeGradeToTier(info.PetBattleGrade);
        }

        // The rank is 1-based: index 0 reads "1".
        TxtRank.text = (index + 1).ToString();
    }
}
