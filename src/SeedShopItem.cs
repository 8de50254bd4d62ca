/*
 * Fills one seed-shop list entry from a CSeedShopItemInfo. For wing offers, it also keeps a wing
 * preview shown only while the entry is near the scrolled-to part of its parent scroll view.
 * RefreshInfo first resets every optional widget through _Initilize and sets the VIP discount
 * label. It then dispatches on nType to one _Refresh* method, which turns on only the widgets that
 * kind of offer uses. _RefreshCostume is the only place that gives _CurrentWing a wing number, and
 * Update does nothing while it stays negative. AddListener wires the buy button separately from
 * RefreshInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeedShopItem : MonoBehaviour
{
    #region Constant

    /// <summary>
    /// Number of entries treated as one screen's width when Update works out which entries the
    /// scroll position has reached.
    /// </summary>
    const int MAX_VIEW_ITEM = 3;

    #endregion

    #region Variables

    public GameObject ObjContainer;
    public GameObject ObjFirst;
    public Text TxtTitle;
    public Image ImgIcon;
    public Text TxtBonus;
    public Text TxtAbility;
    public Text TxtRemain;
    public Text TxtVipDiscount;
    public Text TxtBundle;
    public GameObject ObjDescription;
    public Text TxtDescription;
    public BuyButtonUI BtnBuy;
    public WingRawImage ObjWing;
    public Image ImgEmerald;
    public Text TxtEmerald;
    public Text TxtSellDesc;
    public Text TxtStar;

    IconPool cIconPool;
    ItemManager cItemManager;

    /// <summary>
    /// Looked up lazily by Update on the first frame a wing is set; that frame does only the lookup
    /// and returns.
    /// </summary>
    ScrollRect _ParentScrollRect;
    /// <summary>
    /// This entry's position in the list, passed into RefreshInfo together with the list length and
    /// used only by Update's visibility test.
    /// </summary>
    int _CurrentIndex;
    int _MaxCount;
    /// <summary>
    /// Wing number to preview; -1 means the entry has no wing and switches Update's work off.
    /// </summary>
    int _CurrentWing;
    /// <summary>
    /// Tracks whether the preview is on, so Update hides it once when the entry leaves range
    /// instead of on every frame.
    /// </summary>
    bool _IsShowWing;

    public int CurrentItemCode { get; private set; }
    #endregion

    #region Initialize

    void Awake()
    {
        cIconPool = IconPool.Instance;
        cItemManager = ItemManager.Instance;

        _CurrentWing = -1;
        _IsShowWing = false;
    }

    void Update()
    {
        // No wing is assigned (a non-wing offer, or reset by _Initilize), so no scroll tracking is
        // needed.
        if (_CurrentWing < 0) return;

        if (_ParentScrollRect == null)
        {
            _ParentScrollRect = GetComponentInParent<ScrollRect>();
            return;
        }
        else
        {
            // Estimates the first reached index from the horizontal scroll fraction: with 10
            // entries at position 0.5, (10-3)*0.5 = 3.5 truncates to 3, so entries 3 through 6
            // count as in range.
            int _currentIndex = (int)(((_MaxCount - MAX_VIEW_ITEM) * _ParentScrollRect.horizontalNormalizedPosition));
            if (_currentIndex <= _CurrentIndex && (_currentIndex + MAX_VIEW_ITEM) >= _CurrentIndex)
            {
                _IsShowWing = true;

                // ChangeWing is called again on every frame the entry stays in range, not only
                // when it enters.
                ObjWing.gameObject.SetActive(_IsShowWing);
                ObjWing.ChangeWing(_CurrentWing);
            }
            else if (_IsShowWing == true)
            {
                _IsShowWing = false;
                ObjWing.gameObject.SetActive(_IsShowWing);
            }
        }
    }

    /// <summary>
    /// Puts every optional widget back to hidden so a reused entry shows nothing left over from its
    /// previous offer; the icon is the one widget reset to visible.
    /// </summary>
    void _Initilize()
    {
        _CurrentWing = -1;

        ObjContainer.SetActive(false);
        ObjFirst.SetActive(false);
        ImgIcon.gameObject.SetActive(true);
        TxtAbility.gameObject.SetActive(false);
        TxtBundle.gameObject.SetActive(false);
        ObjDescription.SetActive(false);
        TxtRemain.gameObject.SetActive(false);
        ObjWing.gameObject.SetActive(false);
        TxtVipDiscount.gameObject.SetActive(false);
        ImgEmerald.gameObject.SetActive(false);
        TxtSellDesc.gameObject.SetActive(false);
        TxtStar.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Replaces the buy button's code-added click listeners with just this one, so calling it again
    /// on a reused entry doesn't stack handlers; does nothing if BtnBuy has no Button.
    /// </summary>
    public void AddListener(System.Action listener)
    {
        Button _btn = BtnBuy.GetComponent<Button>();
        if (_btn != null)
        {
            _btn.onClick.RemoveAllListeners();
            _btn.onClick.AddListener(() =>
            {
                listener();
            });
        }
    }
    /// <summary>
    /// currentIdx and maxCount are stored only for Update's wing visibility; an nType outside the
    /// switch leaves the entry in its reset state.
    /// </summary>
    public void RefreshInfo(CSeedShopItemInfo info, int currentIdx, int maxCount)
    {
        _Initilize();
        _CurrentIndex = currentIdx;
        _MaxCount = maxCount;
        CurrentItemCode = info.nItemCode;

        // VIP 할인 및 이벤트 정보 표시
        int _maxVipDiscount = Util.MAX(PaymentManager.m_pVipInfo.nSeedShop, PaymentManager.m_pVipInfo.VipDisCount);
        // The discount label is skipped for seed offers and when the combined rate is zero; the
        // text variant depends on whether the seed-shop rate is above the general VIP rate.
        if (_maxVipDiscount != 0 && info.nType != (int)Constant_DB.SEEDSHOP_TYPE.SEED)
        {
            TxtVipDiscount.gameObject.SetActive(true);
            if (PaymentManager.m_pVipInfo.nSeedShop > PaymentManager.m_pVipInfo.VipDisCount)
            {
                TxtVipDiscount.text = string.Format(Lean.LeanLocalization.GetText("FM_VIP_DISCOUNT"), _maxVipDiscount);
            }
            else
            {
                TxtVipDiscount.text = string.Format(Lean.LeanLocalization.GetText("FM_VIP_EVENT_DISCOUNT"), _maxVipDiscount);
            }
        }

        // 상품 정보 표시
        switch (info.nType)
        {
            case (int)Constant_DB.SEEDSHOP_TYPE.GOLD:
                _RefreshGold(info);
                break;
            case (int)Constant_DB.SEEDSHOP_TYPE.SEED:
                _RefreshSeed(info);
                break;
            case (int)Constant_DB.SEEDSHOP_TYPE.LOTTERY:
            case (int)Constant_DB.SEEDSHOP_TYPE.RANDOM:
            case (int)Constant_DB.SEEDSHOP_TYPE.SOCKETRANDOM:
                _RefreshLottery(info);
                break;
            case (int)Constant_DB.SEEDSHOP_TYPE.COSTUME:
            case (int)Constant_DB.SEEDSHOP_TYPE.WING:
                _RefreshCostume(info);
                break;
            case (int)Constant_DB.SEEDSHOP_TYPE.CONSUME:
                _RefreshConsume(info);
                break;
        }
    }
    /// <summary>
    /// Gold packs use a title of the bundle amount plus the localized gold word; a positive bonus
    /// shows in the bonus container with thousands separators.
    /// </summary>
    void _RefreshGold(CSeedShopItemInfo info)
    {
        string _goldText = Lean.LeanLocalization.GetText("UI_TEXT_97");

        // 이름 설정
        TxtTitle.text = string.Format("{0} {1}", info.nBundle, _goldText);

        // 이미지 설정
        ImgIcon.sprite = cIconPool.GetIcon(info.nCode);

        // 보너스가 있으면 설정
        if (info.nBonus > 0)
        {
            ObjContainer.SetActive(true);
            TxtBonus.text = string.Format("{0} {1}", Util.ValueAddComma(info.nBonus), _goldText);
        }

        // 구매 버튼 설정
        BtnBuy.transform.parent.gameObject.SetActive(true);
        BtnBuy.Refresh((int)Constant_DB.SEEDSHOP_BUTTON_TYPE.COST, info.nCost);
    }
    /// <summary>
    /// Seed packs add an emerald label and a first-purchase bonus, and choose the price style from
    /// the cost type and current language.
    /// </summary>
    void _RefreshSeed(CSeedShopItemInfo info)
    {
        ImgEmerald.gameObject.SetActive(true);
        // Integer division gives a tenth of the bundle: 95 seeds shows 9, and bundles under 10
        // show 0.
        TxtEmerald.text = string.Format(Lean.LeanLocalization.GetText("FM_ADD_EMERALD"), info.nBundle / 10);

        string _seedText = Lean.LeanLocalization.GetText("UI_TEXT_176");

        // 이름 설정
        TxtTitle.text = string.Format("{0} {1}", info.nBundle, _seedText);

        // 이미지 설정
        ImgIcon.sprite = cIconPool.GetIcon(info.nCode);

        // 보너스가 있으면 설정
        if (info.nBonus > 0 && PaymentManager.Instance.CheckFirstPayment(info.nCode) == 0)
        {
            // The bonus only shows when CheckFirstPayment returns 0 for this code, and it also
            // turns on the ObjFirst marker.
            ObjContainer.SetActive(true);
            ObjFirst.SetActive(true);
            TxtBonus.text = string.Format("{0} {1}", Util.ValueAddComma(info.nBonus), _seedText);
        }

        // 구매 버튼 설정
        BtnBuy.transform.parent.gameObject.SetActive(true);
        // Real-money prices pick a button style from the current language: Korean and English have
        // their own, and every other language uses the JP style.
        if (info.nCostType == (int)Constant_DB.SEEDSHOP_COSTTYPE.REAL)
        {
            // 현재 언어와 상품 가격이 맞지 않으면 다르게 표시한다.
            int _currentLangCode = Lean.LeanLocalization.Instance.GetLanguageIndex();
            if (_currentLangCode == (int)Constant_DB.LANGUAGE.KR)
            {
                BtnBuy.Refresh((int)Constant_DB.SEEDSHOP_BUTTON_TYPE.COST_KR, info.nCost);
            }
            else if (_currentLangCode == (int)Constant_DB.LANGUAGE.EN)
            {
                BtnBuy.Refresh((int)Constant_DB.SEEDSHOP_BUTTON_TYPE.COST_EN, info.nCost);
            }
            else
            {
                BtnBuy.Refresh((int)Constant_DB.SEEDSHOP_BUTTON_TYPE.COST_JP, info.nCost);
            }
        }
        else if (info.nCostType == (int)Constant_DB.SEEDSHOP_COSTTYPE.MONEY)
        {
            // The MONEY cost type uses the COST_CHINA button style.
            BtnBuy.Refresh((int)Constant_DB.SEEDSHOP_BUTTON_TYPE.COST_CHINA, info.nCost);
        }
    }
    /// <summary>
    /// Shared by lottery, random and socket-random offers.
    /// </summary>
    void _RefreshLottery(CSeedShopItemInfo info)
    {
        // 이름 표시
        TxtTitle.text = DataUtil.GetText(info.nItemCode, 0);

        // 이미지 표시
        ImgIcon.sprite = cIconPool.GetIcon(info.nCode);
        // Hides the icon when the pool has no sprite for this code, instead of showing an empty
        // image.
        ImgIcon.gameObject.SetActive(ImgIcon.sprite != null);

        // 보너스가 있으면 설정
        if (info.nBundle > 10/*십연차*/)
        {
            // Only bundles larger than ten show the bonus label: 11 qualifies, exactly 10 does
            // not.
            ObjContainer.SetActive(true);
            TxtBonus.text = Lean.LeanLocalization.GetText("UI_TEXT_571");
        }

        // 구매 버튼 설정
        BtnBuy.transform.parent.gameObject.SetActive(true);
        // Gold-priced draws use the plain COST style, and any other cost type uses COST_2.
        if (info.nCostType == (int)Constant_DB.SEEDSHOP_COSTTYPE.GOLD)
        {
            BtnBuy.Refresh((int)Constant_DB.SEEDSHOP_BUTTON_TYPE.COST, info.nCost);
        }
        else
        {
            BtnBuy.Refresh((int)Constant_DB.SEEDSHOP_BUTTON_TYPE.COST_2, info.nCost);
        }
    }
    /// <summary>
    /// Costumes and wings share this path; both show stats and stars for the grade read from the
    /// shop data.
    /// </summary>
    void _RefreshCostume(CSeedShopItemInfo info)
    {
        int _enhance = DataUtil.GetInfo(info.nCode, DataOffset.SEEDSHOP_ITEM_GRADE);

        // 이름 표시
        TxtTitle.text = DataUtil.GetText(info.nItemCode, 0);

        if (info.nType == (int)Constant_DB.SEEDSHOP_TYPE.COSTUME)
        {
            // 복장 이미지 표시
            ImgIcon.sprite = cIconPool.GetIcon(info.nCode);
        }
        else
        {
            // 날개 표시 
            ImgIcon.gameObject.SetActive(false);
            // Wings get no static icon; setting _CurrentWing here is what makes Update start
            // showing the wing preview.
            _CurrentWing = Util.GetNo(info.nItemCode);
        }

        // 능력치 표시
        TxtAbility.gameObject.SetActive(true);
        TxtAbility.text = cItemManager.GetCostumeStatString(info.nItemCode, _enhance);

        // 강화 수치를 별로 표시
        TxtStar.gameObject.SetActive(true);
        TxtStar.text = string.Empty;
        // The loop runs _enhance + 1 times, so grade 0 shows one star and grade 2 shows three.
        for (int i = 0; i <= _enhance; ++i)
        {
            TxtStar.text += "★";
        }

        // 구매 버튼 설정
        if (info.nCost != 0)
        {
            // A nonzero cost shows the buy button; at zero the button is hidden and TxtSellDesc
            // names the event the costume is sold through.
            BtnBuy.transform.parent.gameObject.SetActive(true);
            BtnBuy.Refresh((int)Constant_DB.SEEDSHOP_BUTTON_TYPE.COST, info.nCost);
        }
        else
        {
            BtnBuy.transform.parent.gameObject.SetActive(false);
            if (info.nCashAD == (int)Constant_DB_Item.SELL_AD.EVENT)
            {
                TxtSellDesc.text = Lean.LeanLocalization.GetText("UI_TEXT_261"); // 혈성 이벤트로 판매 
            }
            else if (info.nCashAD == (int)Constant_DB_Item.SELL_AD.CINEMA)
            {
                TxtSellDesc.text = Lean.LeanLocalization.GetText("UI_TEXT_260"); // 리얼타임 시네마 이벤트로 판매
            }

            TxtSellDesc.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Consumables show a bundle size such as x5 when positive, plus the item's second text line as
    /// a dash-prefixed description.
    /// </summary>
    void _RefreshConsume(CSeedShopItemInfo info)
    {
        // 이름 표시
        TxtTitle.text = DataUtil.GetText(info.nItemCode, 0);

        // 이미지 표시
        ImgIcon.sprite = cIconPool.GetIcon(info.nCode);
        ImgIcon.gameObject.SetActive(ImgIcon.sprite != null);

        // 묶음 단위 표시
        if (info.nBundle > 0)
        {
            TxtBundle.gameObject.SetActive(true);
            TxtBundle.text = string.Format("x{0}", info.nBundle);
        }

        // 설명 표시
        ObjDescription.SetActive(true);
        TxtDescription.text = string.Format("-{0}", DataUtil.GetText(info.nItemCode, 1));

        // 구매 버튼 설정
        BtnBuy.transform.parent.gameObject.SetActive(true);
        BtnBuy.Refresh((int)Constant_DB.SEEDSHOP_BUTTON_TYPE.COST, info.nCost);
    }
}
