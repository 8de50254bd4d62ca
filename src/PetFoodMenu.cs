/*
 * Feeds food items to one pet, chosen by DB id through the menu data, and shows that pet's title,
 * ability rows, level and experience gauge. Each food entry carries a ButtonRepeatController.
 * Every repeat tick runs _OnClickPetFood, which spends one food locally, adds experience and
 * counts the tick in _FoodCount. The controller's protocol listener then runs _OnClickEnchant,
 * which sends the counted ticks to the server as one PET_FOOD request. OnRefresh looks the pet up
 * by the _TargetID that RefreshMenu stored.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PetFoodMenu : BaseListMenu
{
    public new const string PATH = "prefabs/menu/pet/pet_food_menu";

    public const int KEY_TARGET = 0;

    public static readonly string[] TAB_LABELS = new string[]
    {
        "UI_TEXT_909" // 재료 넣기
    };

    public GameObject InvenInfoPrefab;
    public Text TxtTitle;
    public EquipmentAbilityUI[] ObjsAbilities;
    public Text TxtLevel;
    public PercentGaugeUI ObjGauge;

    public PetInvenInfoUI TargetInfo;

    private PetManager cPetManager;
    private Inventory cInventory;
    private CPetInfo pTargetPet;
    private List<CItem> pFoods;
    private ToggleGroup pListToggleGroup;

    /// <summary>
    /// _FoodCode and _FoodCount gather feeding ticks until _OnClickEnchant sends them and resets
    /// the count.
    /// </summary>
    private long _TargetID;
    private int _FoodCode;
    private int _FoodCount;

    public PetFoodMenu() : base(PATH, TAB_LABELS) { }

    // 메뉴 초기화
    public override void RefreshMenu(ChangeMenuInfo info)
    {
        base.RefreshMenu(info);

        if (info.Data != null)
        {
            // Data[0] holds the target pet's DB id as text (KEY_TARGET is 0). long.Parse throws if
            // the text is not a number, and null Data keeps the previous id.
            _TargetID = long.Parse(info.Data[0]);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        cInventory = Inventory.Instance;
        cPetManager = PetManager.Instance;
        pListToggleGroup = ListContainer.GetComponent<ToggleGroup>();
    }

    private void _Initilize()
    {
        pTargetPet = null;
        for (int i = 0; i < ObjsAbilities.Length; ++i)
        {
            ObjsAbilities[i].transform.parent.gameObject.SetActive(false);
        }
    }

    public override void OnRefresh()
    {
        _Initilize();

        pTargetPet = cInventory.GetPet(_TargetID);

        // TargetInfo is refreshed even when no pet matches the id. The title, abilities and gauge
        // below are filled only for a pet that was found.
        TargetInfo.RefreshInfo(pTargetPet, 0);

        if (pTargetPet != null)
        {
            TxtTitle.text = PetManager.ConvertDetailTitle(pTargetPet);
            TxtTitle.color = DefineColor.GetItemColor(pTargetPet.prClass.GetValue());

            int value;
            int type;
            for (int i = 0; i < ObjsAbilities.Length; ++i)
            {
                // As in the detail card, row 0 uses the pet's type from its monster data and the
                // other rows use PetManager.AbilityNo[i]; each row's parent is re-shown after
                // _Initilize hid it.
                value = cPetManager.Get_PetInfo_Total(pTargetPet, PetManager.AbilityOffset[i]);
                type = DataUtil.GetInfo(pTargetPet.nMonsterCode, DataUtil.INFO_PET_TYPE);
                ObjsAbilities[i].transform.parent.gameObject.SetActive(true);

                if (i == 0)
                {
                    ObjsAbilities[i].RefreshInfo(type, value, -1);
                }
                else
                {
                    ObjsAbilities[i].RefreshInfo(PetManager.AbilityNo[i], value, -1);
                }
            }

            int level = pTargetPet.prLevel.GetValue();

            TxtLevel.text = level.ToString();

            // The gauge shows current experience against the amount LevelUpExp gives for the
            // current level.
            int nMaxExp = PetManager.LevelUpExp(level);
            ObjGauge.SetValue(pTargetPet.prCurExp.GetValue(), nMaxExp, false);
        }

        _RefreshList();
    }

    private void _RefreshList()
    {
        _ClearListItems();

        pFoods = FoodInvenHelper.GetFoods(pTargetPet);

        for (int i = 0; i < pFoods.Count; ++i)
        {
            GameObject objContainer = _InsertListItem();

            ButtonRepeatController repeatButton = objContainer.GetComponent<ButtonRepeatController>();
            if (repeatButton == null)
            {
                repeatButton = objContainer.AddComponent<ButtonRepeatController>();
                // The index is set only when the controller is first added, so a reused container
                // keeps the index it was given then.
                repeatButton.SetIndex(i);

            }
            repeatButton.gameObject.SetActive(true);

            Toggle toggle = objContainer.GetComponent<Toggle>();
            toggle.group = pListToggleGroup;

            PetFoodInvenInfoUI itemCardUI = objContainer.GetComponentInChildren<PetFoodInvenInfoUI>();
            if (itemCardUI == null)
            {
                GameObject tInven = (GameObject)Instantiate(InvenInfoPrefab);
                tInven.transform.SetParent(objContainer.transform);
                itemCardUI = tInven.GetComponent<PetFoodInvenInfoUI>();
            }


            // Listeners are set again on every refresh. A false result from _OnClickPetFood stops
            // the repeat, so no more food is spent.
            repeatButton.SetClickListener((int index) =>
            {
                if (_OnClickPetFood(index) == false)
                {
                    repeatButton.SetStopController();
                }
            });

            repeatButton.SetProtocolListener(() =>
            {
                _OnClickEnchant();
            });



            toggle.isOn = false;

            itemCardUI.RefreshInfo(pFoods[i]);
        }

        pListToggleGroup.SetAllTogglesOff();
    }

    private bool _OnClickPetFood(int index)
    {
        int level = pTargetPet.prLevel.GetValue();
        // At level 10 or above, feeding is refused with a toast and the repeat stops.
        if (level >= 10)
        {
            Singleton<ToastManager>.Instance.ShowMessage(65);
            return false;
        }

        CItem food = pFoods[index];
        if (food == null)
        {
            return false;
        }

        // The code and the tick are recorded for the next batch. The food is then subtracted
        // locally right away, and SubtractFood reports whether that was the last one, which ends
        // the repeat below.
        _FoodCode = food.nCode;
        _FoodCount++;

        // 강화 재료 차감
        bool isUsedUp = cInventory.SubtractFood(_FoodCode, 1);

        int givenExp = DataUtil.GetInfo(food.nCode, 1);
        int typeElement = DataUtil.GetInfo(food.nCode, 0);

        // A pet whose element matches the food's gets half again the experience, rounded down: 100
        // becomes 150, and 7 becomes 7 + 3 = 10.
        if (pTargetPet.nElement == typeElement)
        {
            givenExp += givenExp >> 1;
        }

        // Experience is applied locally and the view is refreshed now. The server only hears of it
        // in the batch sent by _OnClickEnchant.
        cPetManager.Give_AddExp(pTargetPet, givenExp);

        Singleton<SceneController>.Instance.RefreshView();

        if (isUsedUp == true)
        {
            return false;
        }
        return true;
    }

    private void _OnClickEnchant()
    {
        // Nothing is sent when no food was fed since the last batch.
        if (_FoodCount <= 0)
        {
            return;
        }

        RaisePetProtocol protocol = (RaisePetProtocol)ProtocolFactory.Create(server.ProtocolGameServer.PET_FOOD);
        protocol.DBID = _TargetID;
        protocol.Code = _FoodCode;
        protocol.Count = _FoodCount;

        // The count is cleared before sending, so later ticks start a new batch. The protocol
        // listener is empty, so no response is handled here.
        _FoodCount = 0;

        protocol.SetListener(() =>
        {
        });

        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }
}
