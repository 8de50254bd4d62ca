/*
 * Shows a pet battle display. Awake fills in both players' names, grade icons and class icons, and
 * caches each side's total pet max HP. A coroutine started on enable then refreshes the remaining
 * time and both HP gauges once per RefreshSecond until OnDisable clears isRefresh.
 */
using Lean;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PetBattleModule : MonoBehaviour
{
    public Text TxtHeroName;
    public BaseGaugeUI ObjHeroHpGauge;
    public Image ImgHeroGrade;
    public Image ImgHeroClass;

    public Text TxtBattleName;
    public BaseGaugeUI ObjBattleHpGauge;
    public Image ImgBattleGrade;
    public Image ImgBattleClass;

    public Text TxtRemainTime;

    private int nMyTotalHP;     //내펫 전체 HP
    private int nBattleTotalHP; //상대 펫 전체 HP

    private CBattleObj pBattle;

    private PetBattleManager cPetBattleManager;

    private bool isRefresh;

    //--------------------------------------------------------------------------------------------------
    void Awake()
    {
        IconPool pIcon = IconPool.Instance;
        CSlotInfo pSlotInfo = GameGlobal.m_pSlotInfo;

        this.cPetBattleManager = PetBattleManager.Instance;
        // The opponent is the first entry of m_pBattle. In the manager calls, side 0 is the player
        // and side 1 is the opponent.
        pBattle = BattleChar.Instance.m_pBattle[0];

        TxtHeroName.text = pSlotInfo.pName;
        ImgHeroGrade.sprite = pIcon.GetPetBattleGradeIcon(PetBattleManager.Instance.m_pMyPvpInfo.nGrade);
        ImgHeroClass.sprite = pIcon.GetClassIcon(pSlotInfo.nClass);

        TxtBattleName.text = pBattle.pCharInfo.pName;
        ImgBattleGrade.sprite = pIcon.GetPetBattleGradeIcon(pBattle.pCharInfo.nGrade);
        ImgBattleClass.sprite = pIcon.GetClassIcon(pBattle.pCharInfo.nClass);

        // Cached once here; the gauge refresh fetches them again only while a cached total equals
        // 1.
        nMyTotalHP      = cPetBattleManager.Pet_TotalMaxHP(0);
        nBattleTotalHP  = cPetBattleManager.Pet_TotalMaxHP(1);
    }

    //--------------------------------------------------------------------------------------------------
    void OnEnable()
    {
        isRefresh = true;
        StartCoroutine(this._OnRefresh());
    }

    //--------------------------------------------------------------------------------------------------
    void OnDisable()
    {
        isRefresh = false;
    }

    //--------------------------------------------------------------------------------------------------
    IEnumerator _OnRefresh()
    {
        yield return GameGlobal.EndFrame;

        while (isRefresh == true)
        {
            // Remaining frames are clamped at 0 before conversion, so a negative counter shows
            // zero time.
            TxtRemainTime.text = Util.ConvertFrameToTime(Util.MAX(PetBattleManager.Instance.m_nPetBattleRemain, 0));
            _OnRefreshGauge();
           
            yield return GameGlobal.RefreshSecond;
        }
    }

    //-------------------------------------------------------------
    void _OnRefreshGauge()
    {
        // A cached total of 1 is re-read from the manager on every tick until it changes.
        if (this.nMyTotalHP == 1)
            this.nMyTotalHP = cPetBattleManager.Pet_TotalMaxHP(0);

        if (this.nBattleTotalHP == 1)
            this.nBattleTotalHP = cPetBattleManager.Pet_TotalMaxHP(1);

        // Current HP sums are read every tick and shown against the cached totals.
        int nHeroCurHP      = cPetBattleManager.Pet_TotalCurHP(0);
        int nBattleCurHP    = cPetBattleManager.Pet_TotalCurHP(1);
        
        ObjHeroHpGauge.SetValue(nHeroCurHP, nMyTotalHP);
        ObjBattleHpGauge.SetValue(nBattleCurHP, nBattleTotalHP);
    }
}
