/*
 * Chooses what the attack-mode HUD shows: a normal indicator, an auto indicator, and a centre
 * banner with localized text for auto attack, quest auto-progress or auto move. Awake publishes
 * the singleton and wires every button to one handler, which turns auto attack off and redraws.
 * SetAutoAttackActive hides all three objects on town, tutorial, hidden and guild-battle PvP maps,
 * and otherwise redraws through _RefreshAutoAttack. _RefreshAutoAttack ends by calling
 * SetDisplayAuto, so quest or move text can overwrite the banner it just set.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoAttackModule : MonoBehaviour
{
    public static AutoAttackModule Instance { get; private set; }
    
    public GameObject ObjNormal;
    public GameObject ObjAuto;
    public GameObject ObjCenter;
    public Text TxtCenter;

    public Button[] Buttons;

    public const int EVENT_AUTOATTACK_NORMAL = 0;
    public const int EVENT_AUTOATTACK_AUTO = 1;

    private AutoAttack cAutoAttack;

    void Awake()
    {
        Instance = this;
        cAutoAttack = AutoAttack.Instance;

        for (int i = 0; i < Buttons.Length; i++)
        {
            // A new IntMessage is made on each pass, so each listener captures its own index
            // instead of the shared loop variable.
            IntMessage message = new IntMessage(i);
            Buttons[i].onClick.AddListener(() =>
                {
                    _OnClickButton(message);
                });
        }
    }

    void OnEnable()
    {
        _RefreshAutoAttack();
    }

    void _OnClickButton(IntMessage message)
    {
        // Every button does the same thing, whatever its index: it switches auto attack off and
        // redraws the indicators.
        cAutoAttack.SetAutoAttack(false);
        
        _RefreshAutoAttack();
    }

    public void SetAutoAttackActive(int map)
    {
        int mapType = DataUtil.GetInfo(eCODE.MAP, eCODE.MAP_FIELD, map, eMAP.TYPE);

        if (mapType == eMAP.TYPE_TOWN
            || mapType == eMAP.TYPE_TUTORIAL
            || mapType == eMAP.TYPE_HIDDEN
            || (mapType == eMAP.TYPE_PVP && PvpState.Type == PvpState.TYPE_GUILDBATTLE))
        {
            if (ObjNormal != null)
                ObjNormal.SetActive(false);
            if (ObjAuto != null)
                ObjAuto.SetActive(false);
            if (ObjCenter != null)
                ObjCenter.SetActive(false);
        }
        else
        {
            // When the hero is steered by movement keys, the banner is hidden first; the refresh
            // that follows decides again whether to show it.
            if (Hero.Instance.IsMoveKey && ObjCenter != null)
                ObjCenter.SetActive(false);
            _RefreshAutoAttack();
        }
    }

    void _RefreshAutoAttack()
    {
        int autoAttack = cAutoAttack.GetRealAutoAttack();
        int autoStart = cAutoAttack.GetRealAutoStart();

        // The banner starts hidden on each refresh and is shown again only by the auto branch or
        // by SetDisplayAuto.
        if (ObjCenter != null) ObjCenter.SetActive(false);

        // The normal view wins when both flags are 0 or when auto start is 2, even if auto attack
        // is 1; for example, autoAttack 1 with autoStart 2 shows the normal indicator.
        if ((autoAttack == 0 && autoStart == 0) || autoStart == 2)
        {
            if (ObjNormal != null)
                ObjNormal.SetActive(true);
            if (ObjAuto != null)
                ObjAuto.SetActive(false);
        }
        else if (autoAttack == 1 || autoStart == 1)
        {
            // This branch is reached when auto attack or auto start is 1 and auto start is not 2.
            if (ObjNormal != null)
                ObjNormal.SetActive(false);
            if (ObjAuto != null)
                ObjAuto.SetActive(true);
            if (ObjCenter != null)
            {
                ObjCenter.SetActive(true);
                TxtCenter.text = Lean.LeanLocalization.GetText("UI_TEXT_830");
            }
        }
        SetDisplayAuto(true);
    }

    public void SetDisplayAuto(bool isShow)
    {
        //	퀘스트 자동 진행 우선 표시
        if (!isShow && ObjCenter != null) ObjCenter.SetActive(false);
        // Quest auto-progress takes precedence over auto move; if neither is active, the banner
        // keeps whatever state it had.
        if (QuestManager.Instance.IsQuestAuto())
            _SetAutoQuest();
        else if (AutoMove.Instance.IsPlayingAuto())
            _SetAutoMove();
    }

    void _SetAutoMove()
    {
        if (ObjCenter == null ||
            TxtCenter == null)
            return;

        ObjCenter.SetActive(true);
        TxtCenter.text = Lean.LeanLocalization.GetText("UI_TEXT_829");
    }

    void _SetAutoQuest()
    {
        if (ObjCenter == null ||
            TxtCenter == null)
            return;

        ObjCenter.SetActive(true);
        TxtCenter.text = Lean.LeanLocalization.GetText("UI_TEXT_827");
    }
}
