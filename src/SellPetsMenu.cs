/*
 * Lets the player pick several pets from the sell list and dismantle them for gold. Each list
 * click adds or removes the pet's DB id in pSelectPets and keeps nCurrentTotalCost as the running
 * sum of their sell costs. The grade toggles switch every pet of a grade with no experience and no
 * enchantment at once. The sell button shows a confirmation with that total and hands the id list
 * to PetManager.SellPets.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SellPetsMenu : BaseInvenMenu {

    public new const string PATH = "prefabs/menu/pet/sell_pets_menu";

    public static readonly string[] TAB_LABELS = new string[]
    {
        "UI_TEXT_58", // 분해하기
    };

    public GameObject ObjButtonInfo;
    public Text TxtTotalGold;
    public Button BtnSell;
    public Toggle[] GradeButtons;
    public PetInvenDetailPanelUI ObjDetailInfo;

    private PetManager cPetManager;
    /// <summary>
    /// DB ids of the chosen pets. The list is created in Start and emptied by each OnRefresh.
    /// </summary>
    private List<long> pSelectPets;
    private List<CPetInfo> pInvenPets;
    private CPetInfo pCurrentPet;
    private int nCurrentTotalCost;
    
    public SellPetsMenu() : base(PATH, TAB_LABELS) {}

    protected override void Awake()
    {
        base.Awake();
        cPetManager = PetManager.Instance;

        // 펫 판매
        BtnSell.onClick.AddListener(_OnClickSell);

        // 등급 선택 버튼 (★1 ~ ★5)
        if (GradeButtons != null)
        {
            for (int i = 0; i < GradeButtons.Length; ++i)
            {
                // Each toggle captures its own IntMessage so its listener keeps index i. The
                // labels read ★1 for index 0, and so on upward.
                IntMessage message = new IntMessage(i);
                GradeButtons[i].onValueChanged.AddListener((bool isOn) =>
                {
                    _OnClickGrade(message.value, isOn);
                });

                Text toggleText = GradeButtons[i].GetComponentInChildren<Text>();
                
                if (toggleText != null)
                {
                    toggleText.text = string.Format("★{0}", i + 1);
                }
            }
        }
    }

    protected override void Start()
    {
        pSelectPets = new List<long>();
        pCurrentPet = null;
        nCurrentTotalCost = 0;

        base.Start();
    }

    private void _Initilize()
    {
        pSelectPets.Clear();
        nCurrentTotalCost = 0;

        if (GradeButtons != null)
        {
            for (int i = 0; i < GradeButtons.Length; ++i)
            {
                GradeButtons[i].isOn = false;
            }
        }

        ObjButtonInfo.SetActive(false);
    }

    public override void OnRefresh()
    {
        _Initilize();

        _RefreshList();

        // pCurrentPet survives a refresh, so the detail panel still shows the last clicked pet, or
        // null after a sale.
        ObjDetailInfo.RefreshInfo(pCurrentPet);
        _RefreshCost();
    }

    private void _RefreshList()
    {
        _ClearListItems();

       pInvenPets = PetInvenHelper.GetSellPets();

        for (int i = 0; i < pInvenPets.Count; ++i)
        {
            InvenListItem item = _InsertListItem();

            item.SetType(InvenListItem.TYPE_SELECT);
            item.SetInfo(pInvenPets[i], -1, true);

            item.SetListener(i, _OnClickInvenItem);
        }
    }

    private void _OnClickInvenItem(bool isClicked, int value)
    {
        pCurrentPet = pInvenPets[value];
        long dbid = pCurrentPet.nDBID;

        if (isClicked == true)
        {
            // Contains guards against counting the same pet twice, so the total only moves when
            // the selection really changes. For example, selecting pets worth 300 and 500 gives
            // 800, and deselecting the first leaves 500.
            if (pSelectPets.Contains(dbid) == false)
            {
                pSelectPets.Add(dbid);
                nCurrentTotalCost += Util.GetSellCost(
                    pCurrentPet.Code, pCurrentPet.prClass.GetValue(), pCurrentPet.prEnchant.GetValue(), 0, 1
                );
            }
        }
        else
        {
            if (pSelectPets.Contains(dbid) == true)
            {
                pSelectPets.Remove(dbid);
                nCurrentTotalCost -= Util.GetSellCost(
                    pCurrentPet.Code, pCurrentPet.prClass.GetValue(), pCurrentPet.prEnchant.GetValue(), 0, 1
                );
            }
        }

        ObjDetailInfo.RefreshInfo(pCurrentPet);
        _RefreshCost();
    }

    private void _RefreshCost()
    {
        // The gold total and the sell button show only while at least one pet is selected.
        if (pSelectPets.Count > 0)
        {
            TxtTotalGold.text = Util.ValueAddComma(nCurrentTotalCost);
            ObjButtonInfo.SetActive(true);
        }
        else
        {
            ObjButtonInfo.SetActive(false);
        }
    }

    private void _OnClickGrade(int grade, bool isOn)
    {
        for (int i = 0; i < pInvenPets.Count; ++i)
        {
            // Pets whose grade equals the toggle index are switched, skipping any with experience
            // or enchantment. _ListItems[i] matches pInvenPets[i] because _RefreshList inserts
            // them in the same order.
            if (pInvenPets[i].prClass.GetValue() == grade)
            {
                CPetInfo tPetInfo = pInvenPets[i];
                if (tPetInfo.prCurExp.GetValue() > 0)	continue;
                if (tPetInfo.prEnchant.GetValue() > 0)	continue;
                _ListItems[i].ChangeToggle(isOn);
            }
        }
    }

    private void _OnClickSell()
    {
        // Nothing happens when no pet is selected.
        if (pSelectPets.Count == 0) return;

        ConfirmPopup popup = (ConfirmPopup)PopupController.Instance.AppendPopup(ConfirmPopup.PATH);

        popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_58"));
        popup.SetDescription(
            string.Format(Lean.LeanLocalization.GetText("FM_SELL_CONFIRM"), nCurrentTotalCost)
        );

        // ~ 샤샤샥 골드를 드립니다~
        popup.AddListener(new BasePopup.OnResultPopup((int result) =>
        {
            if (result == ConfirmPopup.RESULT_YES)
            {
                // On confirmation, the total is zeroed, the id list is passed to SellPets, and the
                // detail pet is cleared.
                nCurrentTotalCost = 0;
                cPetManager.SellPets(pSelectPets);
                pCurrentPet = null;
            }
        }));
    }
}
