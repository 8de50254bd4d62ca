/*
 * Shows another character's name and level, hero sprite at animation 4, HP and MP gauges, per-stat
 * values and ability figures, all read from CharInfoManager's current character. Awake caches the
 * GameMenuStatItem of each stat object and loads the character sprites, which OnDestroy releases.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherCharInfoPanel : BasePanel
{
    #region Variables
    public Text TxtName;
    public BaseGaugeUI ObjHpGauge;
    public BaseGaugeUI ObjMpGauge;
    public GameObject[] ObjStats;
    public Text[] TxtAbilities;
    public Text[] TxtPercents;
    public HeroRawImage ObjHeroRun;

    private GameMenuStatItem[] pStatItems;

    #endregion

    private CCharInfo pCharInfo;
    private CharInfoManager cCharInfoManager;

    protected override void Awake()
    {
        cCharInfoManager = CharInfoManager.Instance;
        pCharInfo = cCharInfoManager.m_pCharInfo;

        pStatItems = new GameMenuStatItem[ObjStats.Length];
        for (int i = 0; i < ObjStats.Length; i++)
        {
            pStatItems[i] = ObjStats[i].GetComponent<GameMenuStatItem>();
        }

        // Paired with ReleaseSprite in OnDestroy.
        cCharInfoManager.LoadSprite();
    }
    private void OnDestroy()
    {
        cCharInfoManager.ReleaseSprite();
    }
    #region message

    public override void OnRefresh()
    {
        int iHpMax = cCharInfoManager.GetCharAbilityValue(pCharInfo, 7);
        int iMpMax = cCharInfoManager.GetCharAbilityValue(pCharInfo, 8);

        ObjHeroRun.SetSprite(pCharInfo.pSpr, cCharInfoManager.GetWingNo());
        ObjHeroRun.AniNo = 4;
        TxtName.text = Common.FormatLevelName(pCharInfo.nLevel, pCharInfo.pName);

        // Gauges are drawn full, with the maximum given as both current and total value.
        ObjHpGauge.SetValue(iHpMax, iHpMax, false);
        ObjMpGauge.SetValue(iMpMax, iMpMax, false);

        for (int i = 0; i < ObjStats.Length; i++)
        {
            int iBasicValue = cCharInfoManager.GetBasicStatInfo(pCharInfo, i);
            int iPlusValue = cCharInfoManager.GetPlusStatInfo(pCharInfo, i);
            // The elixir line is the localized label followed by the invested count over a fixed
            // 200.
            pStatItems[i].TxtElixir.text = string.Format("{0} {1}/{2}",Lean.LeanLocalization.GetText("UI_TEXT_813"), pCharInfo.nInvestElixir[i], 200);
            pStatItems[i].TxtBasicStat.text = iBasicValue.ToString();
            pStatItems[i].TxtPlusStat.text = string.Format("+{0}", iPlusValue);
        }

        // Ability and percent labels map by position onto these code tables, so each table must be
        // at least as long as its label array.
        int[] iAbilityCodes = AbilityManager.m_nAbilityKind;
        int[] iPercentCodes = AbilityManager.m_nDisplayPercent;

        for (int i = 0; i < TxtAbilities.Length; i++)
        {
            int iAbilityCode = iAbilityCodes[i];
            TxtAbilities[i].text = Util.ValueAddComma(cCharInfoManager.GetCharAbilityValue(pCharInfo, iAbilityCode));
        }

        for (int i = 0; i < TxtPercents.Length; i++)
        {
            int iPercentCode = iPercentCodes[i];
            // Integer division by 100 truncates: a value of 1550 displays as (15%).
            TxtPercents[i].text = string.Format("({0}%)", cCharInfoManager.GetCharAbilityValue(pCharInfo, iPercentCode) / 100);           
        }
    }
    #endregion
}
