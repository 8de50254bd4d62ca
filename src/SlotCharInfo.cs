/*
 * Fills a character summary panel from a CSlotInfo. The experience gauge shows current experience
 * against the level-up total for the current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotCharInfo : MonoBehaviour {

    public Text TxtName;
    public Text TxtClass;
    public Text TxtLevel;
    public Text TxtAtk;
    public Text TxtDef;
    public Text TxtHP;
    public Text TxtMP;
    public NormalGaugeUI ObjExpGauge;

    public void RefreshInfo(CSlotInfo info) {
        int iLevel = info.prLevel.GetValue();
        int iMaxExp = Util.GetLevelUpExp(iLevel);
        TxtName.text = info.pName;
        // nClass is 1-based here, so class 1 looks up entry 0.
        TxtClass.text = DataUtil.GetText(6, 0, info.nClass - 1, 0);
        TxtLevel.text = info.prLevel.GetValue().ToString();
        TxtAtk.text = Util.ValueAddComma(info.Attack);
        TxtDef.text = Util.ValueAddComma(info.Def);
        TxtHP.text = Util.ValueAddComma(info.MaxHP);
        TxtMP.text = Util.ValueAddComma(info.MaxMP);
        ObjExpGauge.SetValue(info.prCurExp.GetValue(), iMaxExp, false);
    }
}
