/*
 * Shows a PvP display for the hero and the first battle opponent. Names, class icons and grade
 * icons (for individual arena matches only) are set in Awake. A coroutine refreshes the remaining
 * time and both HP gauges each RefreshSecond while enabled.
 */
using Lean;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PvpModule : MonoBehaviour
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

    private CBattleObj pBattle;

    private bool isRefresh;

    //--------------------------------------------------------------------------------------------------
    void Awake()
    {
        IconPool pIcon = IconPool.Instance;
        CSlotInfo pSlotInfo = GameGlobal.m_pSlotInfo;

        TxtHeroName.text    = pSlotInfo.pName;
        ImgHeroClass.sprite = pIcon.GetClassIcon(pSlotInfo.nClass);

        pBattle = BattleChar.Instance.m_pBattle[0];
        TxtBattleName.text      = pBattle.pCharInfo.pName;
        ImgBattleClass.sprite   = pIcon.GetClassIcon(pBattle.pCharInfo.nClass);

        // 캐릭터 능력치 얻기
        HeroAbilityManager.Instance.SetAbility();
        // Abilities for both sides are set here, so the TotalHP values read by the gauges are
        // already in place.
        BattleManager.Instance.SetAbility(pBattle);
        // Only the individual type shows grade icons; every other type hides both.
        if (PvpState.Type == PvpState.TYPE_INDIVIDUAL)// 아레나
        {
            ImgHeroGrade.sprite = pIcon.GetPvpGradeIcon(PvpManager.Instance.m_pMyPvpInfo.nGrade);
            ImgBattleGrade.sprite = pIcon.GetPvpGradeIcon(pBattle.pCharInfo.nGrade);
        }
        else
        {
            ImgHeroGrade.gameObject.SetActive(false);
            ImgBattleGrade.gameObject.SetActive(false);
        }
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
            // The hero object is re-read each tick rather than cached.
            CHeroObj pHero = Hero.Instance.m_pHero;

            // Remaining frames are clamped at 0 before being converted to time text.
            TxtRemainTime.text = Util.ConvertFrameToTime(Util.MAX(PvpState.Remain, 0));

            ObjHeroHpGauge.SetValue(pHero.prCurHP.GetValue(), pHero.pAbility.TotalHP);
            // Opponent HP comes from its character info and is shown against the total from its
            // abilities set in Awake.
            ObjBattleHpGauge.SetValue(pBattle.pCharInfo.nCurHP, pBattle.pAbility.TotalHP);

            yield return GameGlobal.RefreshSecond;
        }
    }
}
