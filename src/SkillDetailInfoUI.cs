/*
 * Fills a detail panel for one skill: a title with its level, paired current and next-level
 * ability lines computed from the skill's data fields, the MP cost, the description, and either an
 * enchant button with its cost or the level needed to enchant. RefreshInfo stores the skill and
 * redraws all of these. The enchant button checks the player's stock of the skill enchant item
 * against the cost, sends an enchant protocol, and when the response arrives deducts that cost
 * locally and calls RefreshInfo again for the same skill.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class SkillDetailInfoUI : MonoBehaviour
{
    public Text TxtTitle;
    /// <summary>
    /// Paired with TxtAbilitiesNext by index; _DrawSkillText loops over this array's length and
    /// indexes both, and writes up to three lines per skill.
    /// </summary>
    public Text[] TxtAbilitiesCurrent;
    public Text[] TxtAbilitiesNext;
    public Text TxtDescription;

    public Button BtnEnchant;
    public Text TxtEnchantLevel;
    public Text TxtValue;

    private SkillManager pManager;

    /// <summary>
    /// The skill last passed to RefreshInfo; the enchant click and its response both act on it.
    /// </summary>
    private CSkillInfo _SkillInfo;

    private void Awake()
    {
        pManager = SkillManager.Instance;
        BtnEnchant.onClick.AddListener(_OnClickEnchant);
    }

    private void _OnClickEnchant()
    {
        int skillEnchantCode = ItemManager.FUNCITEM_SKILLENCHANT;
        int itemBlance = Inventory.Instance.GetBundle(skillEnchantCode);
        int cost = SkillManager.Instance.GetSkillCost(_SkillInfo.nCode);

        // With fewer enchant items than the cost a not-enough popup appears and nothing is sent.
        if (cost > itemBlance)
        {
            PopupCreate.Instance.CreateNotEnoughPopup(4, skillEnchantCode, Lean.LeanLocalization.GetText("UI_TEXT_959"));
            return;
        }

        // Protocol 174 is created through the factory and cast; it carries the skill's index from
        // SkillManager.
        SkillEnchantProtocol protocol = (SkillEnchantProtocol) ProtocolFactory.Create(174);
        protocol.Index = SkillManager.Instance.GetSkillIndex(_SkillInfo.nCode);
        protocol.SetListener(() =>
        {
            // Runs when the response arrives: subtracts the cost read at click time and redraws,
            // which re-reads the skill level and enchant state.
            Inventory.Instance.SubtractFuncItem(ItemManager.FUNCITEM_SKILLENCHANT, cost);
            RefreshInfo(_SkillInfo);
        });

        GameNetwork.Instance.SendProtocol(protocol);   
    }

    public void RefreshInfo(CSkillInfo info)
    {
        _SkillInfo = info;

        int skillLevel = pManager.GetSkillLevel(info.nCode);

        _SetText(TxtTitle, Common.FormatLevelName(skillLevel, DataUtil.GetText(info.nCode, 0)));

        _DrawSkillText(info.nCode, skillLevel);

        _RefreshSkillEnchant(info);
    }

    private void _DrawSkillText(int skillCode, int skillLevel)
    {
        // Every ability line starts hidden; _SetText reshows only the lines written below, and
        // index tracks the next free pair.
        for (int i = 0; i < TxtAbilitiesCurrent.Length; i++)
        {
            TxtAbilitiesCurrent[i].gameObject.SetActive(false);
            TxtAbilitiesNext[i].gameObject.SetActive(false);
        }

        int hitRatio = DataUtil.GetInfo(skillCode, 10);
        int reduceRatio = DataUtil.GetInfo(skillCode, 11);
        int buffRatio = DataUtil.GetInfo(skillCode, 12);
        int ratioPerLevel = DataUtil.GetInfo(skillCode, 27);
        int mp = DataUtil.GetInfo(skillCode, 9);
        int mpPerLevel = DataUtil.GetInfo(skillCode, 26);

        int current = 0;
        int next;
        string label;
        int index = 0;
        // Only one of hit, reduce and buff ratio is shown, tested in that order.
        if (hitRatio > 0)
        {
            // Integer division by ten: hitRatio 20, ratioPerLevel 15, level 3 gives 20 + 30/10 =
            // 23, and next is 23 + 15/10 = 24.
            current = hitRatio + ratioPerLevel*(skillLevel - 1)/10;
            next = current + ratioPerLevel/10;

            label = Lean.LeanLocalization.GetText("UI_TEXT_34");
            _SetText(TxtAbilitiesCurrent[index], string.Format("-{0} {1}%", label, current));
            _SetText(TxtAbilitiesNext[index], string.Format("[UP]({0} {1}%)", label, next));
            index++;
        }
        else if (reduceRatio > 0)
        {
            current = reduceRatio + ratioPerLevel * (skillLevel - 1) / 10;
            next = current + ratioPerLevel / 10;


            label = Lean.LeanLocalization.GetText("UI_TEXT_36");
            _SetText(TxtAbilitiesCurrent[index], string.Format("-{0} {1}%", label, current));
            _SetText(TxtAbilitiesNext[index], string.Format("[UP]({0} {1}%)", label, next));
            index++;
        }
        else if (buffRatio > 0)
        {
            current = buffRatio + ratioPerLevel*(skillLevel - 1)/10;
            next = current + ratioPerLevel/10;

            label = Lean.LeanLocalization.GetText("UI_TEXT_38");
            _SetText(TxtAbilitiesCurrent[index], string.Format("-{0} {1}%", label, current));
            _SetText(TxtAbilitiesNext[index], string.Format("[UP]({0} {1}%)", label, next));
            index++;
        }

        // Text field 2 is a template; its lines are shown only when it is non-empty.
        label = DataUtil.GetText(skillCode, 2);
        if (!string.IsNullOrEmpty(label))
        {
            int addPhysical = DataUtil.GetInfo(skillCode, 21);

            int addPointMin = DataUtil.GetInfo(skillCode, 19);
            int addPointMax = DataUtil.GetInfo(skillCode, 20);
            
            int perLevelMin = DataUtil.GetInfo(skillCode, 30);
            int perLevelMax = DataUtil.GetInfo(skillCode, 31);

            int addSkillMin = DataUtil.GetInfo(skillCode, 15);
            int addSkillMax = DataUtil.GetInfo(skillCode, 16);

            int perSkillMin = DataUtil.GetInfo(skillCode, 28);
            int perSkillMax = DataUtil.GetInfo(skillCode, 29);

            if (addPhysical > 0)
            {
                int addPhysicalPerLevel = DataUtil.GetInfo(skillCode, 23);

                // Scales with level alone: per-level 5 at level 3 gives 15 now and 20 next, put in
                // place of "*" in the template.
                current = addPhysicalPerLevel * skillLevel;
                next = addPhysicalPerLevel * (skillLevel + 1);

                string labelAppend = label.Replace("*", Util.ValueAddPoint(current));
                _SetText(TxtAbilitiesCurrent[index], string.Format("-{0}", labelAppend));
                labelAppend = label.Replace("*", Util.ValueAddPoint(next));
                _SetText(TxtAbilitiesNext[index], string.Format("[UP]({0})", labelAppend));
                index++;
            }
            else if (addPointMin != 0 || addPointMax != 0)
            {
                // Field 19 plus one step per level above 1: 100 with step 10 at level 3 gives 120
                // now and 130 next, replacing "^".
                int adPointCurrent = addPointMin + (skillLevel - 1)*perLevelMin;
                int adPointNext = addPointMin + (skillLevel)*perLevelMin;

                string curText = label.Replace("^", Util.ValueAddPoint(adPointCurrent));
                int divisor = 30;
                
                // The max part is divided by 30 with integer division and replaces "&": 90 plus
                // step 30 at level 3 gives 150/30 = 5 now and 180/30 = 6 next.
                int tempCountCurrent = (addPointMax + (skillLevel - 1) * perLevelMax) / divisor;
                string appendTextCurrent = curText.Replace("&", tempCountCurrent.ToString());
                _SetText(TxtAbilitiesCurrent[index], string.Format("-{0}", appendTextCurrent));

                string nextText = label.Replace("^", Util.ValueAddPoint(adPointNext));
                int tempCountNext = (addPointMax + (skillLevel) * perLevelMax) / divisor;
                string appendTextNext = nextText.Replace("&", tempCountNext.ToString());
                _SetText(TxtAbilitiesNext[index], string.Format("[UP]({0})", appendTextNext));

                index++;
            }
        }

        if (mp > 0)
        {
            // MP grows by its step per level: 10 with step 2 at level 4 gives 16 now and 18 next.
            current = mp + mpPerLevel*(skillLevel - 1);
            next = current + mpPerLevel;

            _SetText(TxtAbilitiesCurrent[index], string.Format("-{0}", string.Format(Lean.LeanLocalization.GetText("FM_NEED_MP"), current)));
            _SetText(TxtAbilitiesNext[index], string.Format("[UP]({0})", string.Format(Lean.LeanLocalization.GetText("FM_NEED_MP"), next)));
            index++;
        }

        TxtDescription.text = string.Format("-{0}", DataUtil.GetText(skillCode, 1));
    }

    private void _RefreshSkillEnchant(CSkillInfo info)
    {
        int limitLevel = DataUtil.GetInfo(info.nCode, 1);
        int slotLevel = pManager.GetSkillLevel(info.nCode);
        int playerLevel = GameGlobal.m_pSlotInfo.prLevel.GetValue();

        // Both enchant controls start hidden, so the early return leaves neither shown.
        BtnEnchant.gameObject.SetActive(false);
        TxtEnchantLevel.gameObject.SetActive(false);

        // Nothing is shown when the player is below the skill's field 1 level or the skill is
        // already at level 10 or more.
        if (limitLevel > playerLevel || slotLevel >= 10)
        {
            return;
        }

        int enchantLevel = pManager.GetEnchantLevel(info.nCode);
        // Reaching the enchant level shows the button with the comma-formatted cost; otherwise the
        // level needed is shown instead.
        if (playerLevel >= enchantLevel)
        {
            BtnEnchant.gameObject.SetActive(true);
            TxtValue.text = Util.ValueAddComma(SkillManager.Instance.GetSkillCost(info.nCode));
        }
        else
        {
            TxtEnchantLevel.gameObject.SetActive(true);
            _SetText(TxtEnchantLevel, string.Format("{0} (Lv.{1} {2})", Lean.LeanLocalization.GetText("UI_TEXT_815"), enchantLevel, Lean.LeanLocalization.GetText("UI_TEXT_817")));
        }

      
    }

    private void _SetText(Text component, string text)
    {
        component.gameObject.SetActive(true);
        component.text = text;
    }
}
