/*
 * Field combat HUD. It wires the menu, warp, recommended-equipment and special-store buttons, and
 * toggles modules by map type and game mode. Start registers _RefreshMapUI as Map's UI listener
 * and runs it once; OnDestroy unregisters it. _RefreshMapUI hides the field module and attack
 * button on town, hidden, tutorial and type-11 maps. _RefreshGameMode then shows the info, menu
 * and experience objects only in general mode, and the quest module in every mode except
 * auto-level.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatGameUI : BaseCombatUI
{
    public MyInfoModule ObjMyInfo;
    public MiniMapModule ObjMiniMap;
    public FieldModule ObjField;
    public QuestModule ObjQuest;

    public const int EVENT_MAINMENU = 0;
    public const int EVENT_SHOP = 1;
    public const int EVENT_QUEST = 2;
    public const int EVENT_PET = 3;
    public const int EVENT_INVEN = 4;

    public Button[] BtnMenus;
    public Button BtnWarp;
    public Button BtnRecommend;
    public Button BtnSpecialStore;

    public GameObject ObjMenu;

    public GameObject ObjExp;

    /// <summary>
    /// 공격버튼
    /// </summary>
    public GameObject ObjAttack;

    private void Awake()
    {
        // Null slots are skipped but keep their index, so button i still maps to event constant i.
        for (int i = 0, length = BtnMenus.Length; i < length; ++i)
        {
            if (BtnMenus[i] == null) continue;
            // Each listener captures its own IntMessage, so it reports the index it was built
            // with.
            IntMessage message = new IntMessage(i);
            BtnMenus[i].onClick.AddListener(()=>
            {
                _OnClickMenuButton(message);
            });
        }

        BtnWarp.onClick.AddListener(() =>
        {
            // In auto-level mode, warp moves straight to the current main quest's result NPC and
            // reserves the auto-level key instead of opening the warp popup.
            if (GameInfoManager.Instance.m_nGameMode == GameDef.eGAMEMODE_AUTOLEVEL)
            {
                MapMoveManager _instance = MapMoveManager.Instance;
                CQuestInfo curQuest = QuestManager.Instance.m_pCurMainQuest;
                int npc = DataUtil.GetInfo(curQuest.nCode, DataOffset.QUEST_RESULTNPC);

                _instance.SetTownNpcInfo(0);
                _instance.MoveNpcDirect(_instance.GetTownNpcIndex(npc));
                ReservekeyManager.Instance.SetReservekey(Reservekey.AUTOLEVEL);
            }
            else
                PopupCreate.Instance. CreateWarpPopup();
        });

        BtnRecommend.onClick.AddListener(() =>
        {
            var popup = PopupController.Instance.AppendPopup("prefabs/popup/etc/recommend_equips_popup");

            // Whatever the popup returns, the recommended-equipment notification is switched off.
            popup.AddListener(result =>
            {
                NotificationManager.ChangeStatus(NotificationManager.ID_RECOMMENDEQUIPS, false);
            });
        });

        BtnSpecialStore.onClick.AddListener(() =>
        {
            var changeInfo = new ChangeMenuInfo(1, "prefabs/menu/shop/specialstore_menu");
            changeInfo.PutData(0, SystemManager.Instance.SpecialStoreID);//상점ID
            changeInfo.PutData(1, SystemManager.Instance.SpecialStoreCode);//상점코드
            SceneController.Instance.AppendMenu(changeInfo);

            // The store ID and code are copied into the menu data before InitSpecialStore is
            // called.
            SystemManager.Instance.InitSpecialStore();
        });

        // The experience bar starts hidden; _RefreshGameMode shows it only in general mode.
        ObjExp.SetActive(false);
    }

    private void Start()
    {
        // Map calls this listener on later changes, and the direct call draws the current map
        // right away.
        Map.Instance.SetUIListener(_RefreshMapUI);
        _RefreshMapUI();
    }

    private void OnDestroy()
    {
        Map.Instance.SetUIListener(null);
    }

    private void _OnClickMenuButton(IntMessage message)
    {
        // EVENT_PET returns early with a closed-system popup while the pet lottery system is not
        // open; values without a case do nothing.
        switch (message.value)
        {
            case EVENT_MAINMENU:
                SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/mainmenu/mainmenu", -1));
                break;
            case EVENT_SHOP:
                SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/shop/seed_shop_menu"));
                break;
            case EVENT_QUEST:
                SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/quest/quest_menu"));
                break;
            case EVENT_INVEN:
                SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/game/game_menu", 1));
                break;
            case EVENT_PET:
                if (!SystemManager.Instance.CheckSystemOpen(TutorialController.KIND_LOTTERY_PET))
                {
                    var popup = (SystemClosedPopup)PopupController.Instance.AppendPopup("prefabs/popup/etc/systemclosed_popup");
                    popup.InitializeDescription(TutorialController.KIND_LOTTERY_PET);
                    return;
                }
                SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/pet/pet_menu"));
                break;

        }
    }

    void _RefreshMapUI()
    {
        int MapCode = Util.GetCode(eCODE.MAP, eCODE.MAP_FIELD, GameGlobal.m_pSlotInfo.nCurMap);
        // A non-positive map code returns early, leaving every object and the game-mode toggles as
        // they were.
        if (MapCode <= 0)
        {
            return;
        }

        //마을
        int mapType = DataUtil.GetInfo(MapCode, eMAP.TYPE);

        switch (mapType)
        {
            case eMAP.TYPE_TOWN:
            case eMAP.TYPE_HIDDEN:
            case eMAP.TYPE_TUTORIAL:
            case 11:
                if (ObjField != null)
                    ObjField.gameObject.SetActive(false);
                if (ObjAttack != null)
                    ObjAttack.gameObject.SetActive(false);
                break;
            default:
                if (ObjField != null)
                    ObjField.gameObject.SetActive(true);
                if (ObjAttack != null)
                    ObjAttack.gameObject.SetActive(true);
                break;
        }

        _RefreshGameMode();
        ObjField.RefreshActive();
        ObjMiniMap.RefreshActive();
    }

    void _RefreshGameMode()
    {
        // Any mode other than general hides the info and menu objects and the experience bar.
        if (GameInfoManager.Instance.m_nGameMode != GameDef.eGAMEMODE_GENERAL)
        {
            if (ObjMyInfo != null)
                ObjMyInfo.gameObject.SetActive(false);

            if (GameInfoManager.Instance.m_nGameMode == GameDef.eGAMEMODE_AUTOLEVEL)
            {
                if (ObjQuest != null)
                    ObjQuest.gameObject.SetActive(false);
            }
            else
            {
                if (ObjQuest != null)
                    ObjQuest.gameObject.SetActive(true);
            }

            if (ObjMenu != null)
                ObjMenu.gameObject.SetActive(false);

            if (ObjExp != null)
                ObjExp.SetActive(false);
        }
        else
        {
            if (ObjMyInfo != null)
                ObjMyInfo.gameObject.SetActive(true);

            if (ObjQuest != null)
                ObjQuest.gameObject.SetActive(true);

            if (ObjMenu != null)
                ObjMenu.gameObject.SetActive(true);
            if (ObjExp != null)
                ObjExp.SetActive(true);
        }
    }

}
