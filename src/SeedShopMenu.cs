/*
 * Seed-shop screen that asks ShopManager for the selected tab's offers and builds one SeedShopItem
 * per offer. Each buy click is routed back to ShopManager with the matching offer. Leaving the
 * screen also ends any running tutorial.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class SeedShopMenu : BaseListMenu
{
    #region Constant

    public const string PATH = "prefabs/menu/shop/seed_shop_menu";

    /// <summary>
    /// Tab indices; each value is the position of its label in TAB_LABELS, and nCurrentState holds
    /// one of them.
    /// </summary>
    public const int STATE_LOTTERY = 0; // 복권
    public const int STATE_COSTUME = 1; // 복장
    public const int STATE_CONSUME = 2; // 소모품
    public const int STATE_GOLD = 3; // 골드
    public const int STATE_SEED = 4;    // 혈정
    #endregion

    #region Variables

    public static readonly string[] TAB_LABELS = 
        {
        "UI_TEXT_895",  // 행운
        "UI_TEXT_55",   // 복장
        "UI_TEXT_580",  // 소모품
        "UI_TEXT_97",   // 골드
        "UI_TEXT_176",   // 혈정
    };
    #endregion
    #region Initialize
    public SeedShopMenu()
        : base(PATH, TAB_LABELS)
    {
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();
        _cShopManager = ShopManager.Instance;
    }
    public override void OnRefresh()
    {
        _RefreshList();
    }
    #region Event
    ShopManager _cShopManager;

    List<CSeedShopItemInfo> pItems;

    void _RefreshList()
    {
        _ClearListItems();

        pItems = _cShopManager.GetSeedListItems(nCurrentState);

        int nCount = pItems.Count;
        for (int i = 0; i < nCount; i++)
        {
            var item = _InsertListItem().GetComponent<SeedShopItem>();
            item.RefreshInfo(pItems[i], i, nCount);

            // A fresh IntMessage per iteration gives each click handler its own index; the offer
            // itself is looked up in pItems at click time.
            IntMessage message = new IntMessage(i);
            item.AddListener(() =>
            {
                OnClickBuyButton(message);
            });
        }

        _ScrollToFirst();
    }

    void OnClickBuyButton(IntMessage message)
    {
        _cShopManager.BuySeedItem(pItems[message.value], false);
    }

    /// <summary>
    /// An active tutorial is completed before the normal back handling runs.
    /// </summary>
    public override bool OnBackPressed()
    {
        if (Singleton<TutorialController>.Instance.IsTutorial())
        {
            Singleton<TutorialController>.Instance.CompleteTutorial();
        }

        return base.OnBackPressed();
    }
    #endregion
}
