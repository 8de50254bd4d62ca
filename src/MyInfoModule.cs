/*
 * Keeps the hero status panel current. Name, profile and currencies are set on enable and through
 * the Pure and Blessing manager listeners. A coroutine redraws level, HP, MP, experience, battery,
 * buff icons and the difficulty label once per RefreshSecond. A button's position selects its
 * action in _OnClickButton: opening the game menu, opening the expand list menu, or confirming a
 * direct move to the pure engine. Several display fields are optional and are checked for null
 * before use.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class MyInfoModule : MonoBehaviour
{
    /// <summary>
    /// Button actions by position in Buttons: indices 0, 1 and 2. Any further button matches no
    /// case and does nothing.
    /// </summary>
    public const int EVENT_MYINFO = 0;
    public const int EVENT_BLESSING = 1;
    public const int EVENT_PURE = 2;

    public Text TxtLevel;
    public Text TxtName;

    public Image ImgProfile;

    public NormalGaugeUI ObjHpGauge;
    public NormalGaugeUI ObjMpGauge;
    public PercentGaugeUI ObjExpGauge;

    public CurrentGaugeUI ObjBatteryGauge;

    public GameObject ObjPower;
    public Text TxtPower;

    public GameObject ObjMoney;

    public Text TxtCurrentBlessing;
    public Text TxtCurrentPure;

    public Button[] Buttons;
    public Image[] ImgBuff;

    public Text TxtHellMode;

    public Text TxtServerTime;

    //-------------------------------------------------------------
    private CHeroObj pHero;
    private CSlotInfo pSlotInfo;

    private bool isRefresh;

    private static BasePopup.OnResultPopup os;

    //-------------------------------------------------------------
    void Awake()
    {
        pHero = Hero.Instance.m_pHero;
        pSlotInfo = GameGlobal.m_pSlotInfo;

        // Null slots in Buttons are skipped, so each index stays tied to its position.
        for (int i = 0; i < Buttons.Length; ++i)
        {
            if (Buttons[i] == null)
                continue;

            // A fresh message per iteration gives each listener its own index. Capturing the loop
            // variable i instead would leave every listener seeing its final value.
            IntMessage message = new IntMessage(i);
            Buttons[i].onClick.AddListener(delegate ()
            {
                this._OnClickButton(message);
            });
        }
    }

    //-------------------------------------------------------------
    void OnEnable()
    {
        // 배틀모드 영웅버프 적용.
        HeroAbilityManager.Instance.SetAbility();

        // SetAbility above runs before _RefreshPower, so the power figure is read after abilities
        // are applied.
        this.TxtName.text = pSlotInfo.pName;
        PureManager.Instance.SetPureListener(_RefreshPure);
        BlessingManager.Instance.SetBlessingListener(_RefreshBlessing);
        this.ImgProfile.sprite = IconPool.Instance.GetProfileIcon(pSlotInfo.nClass);
        

        // Draws once now; later changes arrive through the listeners just registered.
        this._RefreshPure();
        this._RefreshBlessing();
        this._RefreshPower();

        isRefresh = true;
        StartCoroutine(this._OnRefresh());
    }

    //-------------------------------------------------------------
    void OnDisable()
    {
        isRefresh = false;
    }

    //-------------------------------------------------------------
    void _OnClickButton(IntMessage message)
    {
        switch (message.value)
        {
            case EVENT_MYINFO:
                // The game menu cannot be opened from the raid or dungeon scenes.
                if (SceneController.IsCurrentScene("raid_scene") || SceneController.IsCurrentScene("dungeon_scene"))
                    return;
                SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/game/game_menu"));
                break;
            case EVENT_BLESSING:
                ChangeMenuInfo menuInfo = new ChangeMenuInfo(1, "prefabs/menu/expand/expand_list_menu");
                // Passes the pair 0, 2 as menu data before the menu is appended.
                menuInfo.PutData(0, 2);
                SceneController.Instance.AppendMenu(menuInfo);
                break;
            case EVENT_PURE:
                // If the pure engine system is not open yet, a closed-system popup is shown
                // instead and nothing else happens.
                if (SystemManager.Instance.CheckSystemOpen(TutorialController.KIND_PUREENGINE_PURE) == false)
                {
                    SystemClosedPopup popup = PopupController.Instance.AppendPopup("prefabs/popup/etc/systemclosed_popup") as SystemClosedPopup;
                    popup.InitializeDescription(TutorialController.KIND_PUREENGINE_PURE);
                    return;
                }

                ConfirmPopup confirmPop = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup") as ConfirmPopup;
                confirmPop.SetTitle(LeanLocalization.GetText("DT_POPUP_43_TITLE"));
                confirmPop.SetDescription(
                    string.Format(
                        LeanLocalization.GetText("FM_LOBBY_MAP"),
                        LeanLocalization.GetText("UI_TEXT_506"),
                        DefineColor.HEXCOLOR_GREEN
                    )
                );
                confirmPop.AddListener(delegate (int result)
                {
                    // Any result other than 0 cancels the move.
                    if (result != 0)
                        return;

                    // 퓨어엔진으로 바로 이동한다.
                    MapMoveManager.Instance.MovePureEngineDirect();
                });
                break;
        }
    }

    //-------------------------------------------------------------
    void _BuffInit()
    {
        for (int i = 0; i < ImgBuff.Length; ++i)
        {
            ImgBuff[i].gameObject.SetActive(false);
        }
    }

    //-------------------------------------------------------------
    IEnumerator _OnRefresh()
    {
        // The first redraw waits for the end of the frame, then repeats each RefreshSecond until
        // OnDisable clears isRefresh.
        yield return GameGlobal.EndFrame;

        while (isRefresh == true)
        {
            this._RefreshGauge();
            this._RefreshBuff();
            this._RefreshHellMode();

            yield return GameGlobal.RefreshSecond;
        }
    }

    //-------------------------------------------------------------
    void _RefreshGauge()
    {
        int level = pSlotInfo.prLevel.GetValue();
        // The level, experience, battery and server-time widgets are optional; the HP and MP
        // gauges are used without a check.
        if (TxtLevel != null)
            TxtLevel.text = Common.FormatLevel(level);

        ObjHpGauge.SetValue(pHero.prCurHP.GetValue(), pHero.pAbility.TotalHP);
        ObjMpGauge.SetValue(pHero.prCurMP.GetValue(), pHero.pAbility.TotalMP);

        if(ObjExpGauge != null)
        {
            // Experience is measured against the level-up requirement for the current level.
            // Server time is only updated when the experience gauge exists.
            ObjExpGauge.SetValue(pSlotInfo.prCurExp.GetValue(), Util.GetLevelUpExp(level));
            TxtServerTime.text = Util.GetServerTime();
        }

        if (ObjBatteryGauge != null) {
            int level120220 = 100;

            level120220 = AndroidHelper.Instance.GetBatteryLevel();

            // Battery level is shown as a value out of 100.
            ObjBatteryGauge.SetValue(level120220, 100);
        }
    }

    //-------------------------------------------------------------
    void _RefreshBuff()
    {
        // All icons are hidden first, then active buffs fill slots from 0 in order: skill buffs,
        // function buffs, special buffs. For example, with 4 icons, 3 active skill buffs and 2
        // function buffs, the second function buff is not shown.
        this._BuffInit();
        int index = 0;
        // 스킬 쿨타임
        for (int row = 0, count = DataUtil.GetCount((int)Category.CATEGORY_SKILL); row < count; row++)
        {                                                    
            // Ends the whole refresh once every slot is used.
            if (index >= ImgBuff.Length)
                return;

            // Skill buffs are indexed by skill data row, and the icon code below is built from
            // that same row rather than read from the entry.
            CBuffInfo pInfo = Hero.Instance.m_pHero.pSkillBuff[row];

            // Entries with no remaining time take no slot.
            if (pInfo.nRemainTime <= 0)
                continue;

            int nSkillCode = Util.GetCode((int)Category.CATEGORY_SKILL, 0, row);

            _RefreshBuff(pInfo, nSkillCode, index);
            ImgBuff[index++].gameObject.SetActive(true);
        }

        // 스킬버프 쿨타임
        for (int i = 0; i < Define.MAX_FUNCBUFF_COUNT; ++i)
        {
            if (index >= ImgBuff.Length)
                return;

            CBuffInfo pInfo = pHero.pFuncBuff[i];

            if (pInfo.nRemainTime <= 0)
                continue;

            _RefreshBuff(pInfo, pInfo.nCode, index);
            ImgBuff[index++].gameObject.SetActive(true);
        }

        for (int i = 0; i < (int)SPECIAL_BUFF.D_MAXNUM; ++i)
        {
            if (index >= ImgBuff.Length)
                return;

            CBuffInfo pInfo = pHero.pSpecialBuff[i];

            if (pInfo.nRemainTime <= 0)
                continue;

            _RefreshBuff(pInfo, pInfo.nCode, index);
            ImgBuff[index++].gameObject.SetActive(true);
        }
    }

    //-------------------------------------------------------------
    void _RefreshBuff(CBuffInfo pBuff, int nCode, int nIndex)
    {
        // The icon source follows the code's category: skill icons, item icons, or buff icons for
        // everything else.
        int nCategory = Util.GetCategory(nCode);
        if (nCategory == (int)Category.CATEGORY_SKILL)
        {
            ImgBuff[nIndex].sprite = IconPool.Instance.GetSkillIcon(nCode);
        }
        else if (nCategory == (int)Category.CATEGORY_ITEM)
        {
            ImgBuff[nIndex].sprite = IconPool.Instance.GetIcon(nCode);
        }
        else
        {
            ImgBuff[nIndex].sprite = IconPool.Instance.GetBuffIcon(nCode);
        }
        ImgBuff[nIndex].gameObject.SetActive(ImgBuff[nIndex].sprite != null);
    }
 
    //-------------------------------------------------------------
    void _RefreshPower()
    {
        if (this.ObjPower == null)
            return;

        // Power is comma-formatted with a leading space.
        this.TxtPower.text = string.Format(" {0}", Util.ValueAddComma(HeroAbilityManager.Instance.GetPower()));
    }

    //-------------------------------------------------------------
    void _RefreshPure()
    {
        // Skipped while the money panel is inactive, so the value only updates while that panel is
        // shown.
        if (this.ObjMoney.activeSelf == false)
            return;

        if (this.pSlotInfo == null)
        {
            this.TxtCurrentBlessing.text = string.Empty;
            return;
        }

        this.TxtCurrentPure.text = Util.ValueAddComma(PureManager.Instance.GetCurPure());
    }

    //-------------------------------------------------------------
    void _RefreshBlessing()
    {
        if (this.ObjMoney.activeSelf == false)
            return;

        if (this.pSlotInfo == null)
        {
            this.TxtCurrentBlessing.text = string.Empty;
            return;
        }

        this.TxtCurrentBlessing.text = Util.ValueAddComma(BlessingManager.Instance.GetCurBlessing());
    }

    //-------------------------------------------------------------
    void _RefreshHellMode()
    {
        if (this.TxtHellMode == null)
            return;

        // The label is hidden on Easy and shown for any other difficulty.
        if (GameGlobal.m_pSlotInfo.prDifficulty.GetValue() == (int)eDIFFICULTY.EDifficulty_Easy)
            this.TxtHellMode.gameObject.SetActive(false);
        else this.TxtHellMode.gameObject.SetActive(true);
    }
}
