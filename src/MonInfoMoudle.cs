/*
 * Polls the hero's current monster target once per RefreshSecond while enabled, showing its
 * element icon, name, level and HP gauge. The panel is hidden when no target is set. Static
 * details are redrawn only when the target index changes, while the HP gauge updates on every
 * tick.
 */
using Lean;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonInfoMoudle : MonoBehaviour // FieldLayer 하위 UI 정리 {MonInfo}
{
    public GameObject  ObjMonInfo;
    public NormalGaugeUI ObjHpGauge;

    public Image   ImgElement;

    public Text    TxtMonName;
    public Text    TxtMonLevel;

    private int     _TargetMon;

    private Monster cMonster;
    private bool    isRefresh;

    //--------------------------------------------------------------------------------------------------
    void Awake()
    {        
        this.cMonster   = Monster.Instance;
    }
    
    //--------------------------------------------------------------------------------------------------
    void OnEnable()
    {
        // A negative target hides the panel before any redraw, so -1 never matches a drawn target,
        // and the first visible tick after each enable always redraws the details.
        this._TargetMon = -1;
        this.isRefresh  = true;
        StartCoroutine(this._OnRefresh());
    }
    
    //--------------------------------------------------------------------------------------------------
    void OnDisable()
    {
        // Ends the polling loop at its next check.
        this.isRefresh  = false;
    }

    //-------------------------------------------------------------------------------------------------- 리프레시 시키는 시간이 긴건 의도된 것
    IEnumerator _OnRefresh()
    {
        yield return GameGlobal.EndFrame;

        while (this.isRefresh == true)
        {
            if (this.cMonster.m_nTargetMon < 0)
            {
                this.ObjMonInfo.SetActive(false);
            }
            else
            {
                this.ObjMonInfo.SetActive(true);
                // The target is an index into m_pMon.
                CMonObj pMon    = this.cMonster.m_pMon[this.cMonster.m_nTargetMon];
                this._OnRefreshMon(pMon);
                _OnRefreshGauge(pMon);
            }

            yield return GameGlobal.RefreshSecond;
        }

    }

    //--------------------------------------------------------------------------------------------------
    void _OnRefreshMon(CMonObj pMon)
    {
        Color color;
        
        // If the index is the same as the last one drawn, the icon and text work is skipped. For
        // example, targets 3, 3, 5 are redrawn on the first and third ticks only.
        if(_TargetMon == cMonster.m_nTargetMon)
        {
            return;
        }
        else
        {
            _TargetMon = cMonster.m_nTargetMon;
        }
        
            // 속성정보세팅
        int nElementType = DataUtil.GetInfo(pMon.nCode, 4);
        ImgElement.sprite = IconPool.Instance.GetElementIcon(nElementType);

        // 몬스터 이름, 레벨정보 세팅
        int level = this.cMonster.GetMonLevel(pMon.nCode);

        string monName = DataUtil.GetText(pMon.nCode);

        // The name and level share one color chosen from the level.
        color = DefineColor.GetLevelColor(level);
        TxtMonLevel.color = color;
        TxtMonName.color = color;

        this.TxtMonName.text = DataUtil.GetText(pMon.nCode);
        this.TxtMonLevel.text = Common.FormatLevel(level);
    }    

    //--------------------------------------------------------------------------------------------------
    void _OnRefreshGauge(CMonObj pMon)
    {
        // The gauge shows current HP against the HP ability value, for example 250 of 1000.
        int maxHp = cMonster.GetAbilityValue(pMon, (int)EMonsterBasicValue.EMBV_HP);
        ObjHpGauge.SetValue(pMon.nCurHP, maxHp);
    }
}
