extern alias GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Accounts = GameServerStandIn::GameServerStandIn.Accounts;
using GameChar = GameServerStandIn::server.GameChar;

// Jobs 43 to 45: the seed shop (and its lottery), the potion shop and VIP, through the menus the
// main menu opens and the game server's BuyProtocol (123) and VipDailyRewardProtocol (182).
[Collection("game")]
public class ShopTests
{
    readonly GameSession _Session;

    public ShopTests(GameSession session)
    {
        _Session = session;
    }

    internal static T OpenMenu<T>(string path, int state = 0) where T : Component
    {
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, path, state));
        GameSession.Until(() => Object.FindObjectOfType<T>() != null && Object.FindObjectOfType<T>().gameObject.activeInHierarchy);
        EngineLoop.RunFrames(3, 0.05f);
        return Object.FindObjectOfType<T>();
    }

    internal static void CloseMenus()
    {
        for (int i = 0; i < 5 && SceneController.CurrentScene == "menu_scene"; i++)
        {
            Singleton<SceneController>.Instance.CloseView();
            EngineLoop.RunFrames(5, 0.05f);
        }
        foreach (BasePopup popup in Object.FindObjectsOfType<BasePopup>())
            popup.Release();
        EngineLoop.RunFrames(3, 0.05f);
        Assert.NotEqual("menu_scene", SceneController.CurrentScene);
    }

    internal static GameChar Char()
    {
        return Accounts.FindChar(CAccountInfo.CurrentID);
    }

    // The character's purse on both sides, as after a reply that carries it.
    static void _SetPurse(int gold, int seed)
    {
        Char().Info.Money = gold;
        Char().Info.Seed = seed;
        Inventory.Instance.SetApplyGold(gold);
        Inventory.Instance.SetApplySeed(seed);
    }

    // Frames in real time, so that a reply on its way arrives.
    internal static void RunWhile(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.RunFrame(0.05f);
            System.Threading.Thread.Sleep(5);
        }
    }

    // With 30 seeds, one draw of the seed shop's lottery: its prize reaches both sides and the
    // lottery result shows.
    internal static void BuyLottery()
    {
        _SetPurse(0, 30);
        SeedShopMenu menu = OpenMenu<SeedShopMenu>(SeedShopMenu.PATH, SeedShopMenu.STATE_LOTTERY);
        // While a tutorial runs (a new character starts in its first quest's), the seed shop sells
        // nothing (ShopManager._BuySeedItem): the character ends it first, as its screen does.
        if (Singleton<TutorialController>.Instance.IsTutorial())
            Singleton<TutorialController>.Instance.CompleteTutorial();
        System.Collections.Generic.List<long> before = new System.Collections.Generic.List<long>(Char().EquipMap.Keys);
        menu.GetComponentInChildren<SeedShopItem>().BtnBuy.GetComponent<Button>().OnPointerClick(null);
        Object.FindObjectOfType<ConfirmPopup>().BtnYes.OnPointerClick(null);
        GameSession.Until(() => Char().EquipMap.Count == before.Count + 1);
        foreach (long idx in Char().EquipMap.Keys)
            if (!before.Contains(idx))
            {
                GameSession.Until(() => Inventory.Instance.GetItem(idx) != null);
                Assert.Equal(DataUtil.GetInfo(40, 0, 0, 0), Inventory.Instance.GetItem(idx).nCode);
            }
        GameSession.Until(() => Object.FindObjectOfType<LotteryResultMenu>() != null);
        CloseMenus();
    }

    // How many of that consume item the client holds.
    internal static int Count(int code)
    {
        CItem item = Inventory.Instance.GetItem(-code);
        return item == null ? 0 : item.prBundle.GetValue();
    }

    static void _ClickWhenDone(Button button, System.Func<bool> done)
    {
        button.OnPointerClick(null);
        GameSession.Until(done);
    }

    [Fact]
    public void PotionShopBuysPotionsForGoldAndIsRefusedWithoutIt()
    {
        _Session.EnterGame();
        int potion = DataUtil.GetInfo(11, 2, 0, 0);
        try
        {
            _SetPurse(0, 0);
            PotionShopMenu menu = OpenMenu<PotionShopMenu>(PotionShopMenu.PATH);
            menu.BtnCounts[2].OnPointerClick(null);
            menu.BtnCounts[2].OnPointerClick(null);
            Assert.Equal("3", menu.EtCount.text);

            // No gold: the server refuses, nothing is given.
            int before = Count(potion);
            menu.BtnBuy.GetComponent<Button>().OnPointerClick(null);
            RunWhile(60);
            Assert.Equal(before, Count(potion));

            _SetPurse(500, 0);
            menu.BtnBuy.GetComponent<Button>().OnPointerClick(null);
            GameSession.Until(() => Count(potion) == before + 3);
            Assert.Equal(500 - 3 * DataUtil.GetInfo(11, 2, 0, 2), Inventory.Instance.GetCurrentGold());
            Assert.Equal(Inventory.Instance.GetCurrentGold(), Char().Info.Money);
        }
        finally
        {
            CloseMenus();
        }
    }

    [Fact]
    public void SeedShopLotteryGivesItsPrizeAndAPaidSeedIsNotGranted()
    {
        _Session.EnterGame();
        try
        {
            BuyLottery();
            Assert.Equal(30 - DataUtil.GetInfo(40, 0, 0, 2), CAccountInfo.Seed);

            // A seed pack is paid money through the store: the billing stand-in answers unpaid and
            // the seeds stay as they were on both sides.
            SeedShopMenu menu = OpenMenu<SeedShopMenu>(SeedShopMenu.PATH, SeedShopMenu.STATE_SEED);
            int seed = CAccountInfo.Seed;
            Button buy = menu.GetComponentInChildren<SeedShopItem>().BtnBuy.GetComponent<Button>();
            buy.OnPointerClick(null);
            RunWhile(60);
            Assert.Equal(seed, CAccountInfo.Seed);

            // Even a store that says paid is checked with the server, which never verifies it.
            Sdk.UnityPlayerActivity.Current.PaymentResultForTests =
                "{\"orderId\":\"ORDER-1\",\"productId\":\"D_1_0\",\"purchaseState\":\"0\",\"developerPayload\":\"x\",\"purchaseToken\":\"t\"}";
            buy.OnPointerClick(null);
            GameSession.Until(() => Object.FindObjectOfType<AlertPopup>() != null);
            Assert.Equal(Lean.LeanLocalization.GetText("DT_POPUP_NOT_PAYMENT", true), Object.FindObjectOfType<AlertPopup>().TxtDesc.text);
            RunWhile(60);
            Assert.Equal(seed, CAccountInfo.Seed);
            Assert.Equal(seed, Char().Info.Seed);
        }
        finally
        {
            Sdk.UnityPlayerActivity.Current.PaymentResultForTests = Sdk.UnityPlayerActivity.PAYMENT_NOT_PAID;
            CloseMenus();
        }
    }

    [Fact]
    public void VipDailyRewardIsTakenOnceAndItsRewardMailed()
    {
        _Session.EnterGame();
        try
        {
            VipMenu menu = OpenMenu<VipMenu>(VipMenu.PATH);
            Assert.Equal("V0", menu.TxtCurrentVip.text);
            Assert.False(menu.BtnReward.gameObject.activeSelf);

            // A VIP 1 with the day's reward waiting, on both sides as after entering the game.
            Char().PaymentInfo.VipLevel = 1;
            Char().PaymentInfo.DailyReward = 1;
            PaymentManager.m_pVipInfo.prVipLevel.SetValue(1);
            PaymentManager.m_pVipInfo.bDailyReward = true;
            Singleton<SceneController>.Instance.RefreshView();
            EngineLoop.RunFrames(3, 0.05f);
            Assert.Equal("V1", menu.TxtCurrentVip.text);
            Assert.True(menu.BtnReward.gameObject.activeSelf);

            int mails = Char().MailMap.Count;
            _ClickWhenDone(menu.BtnReward, () => !PaymentManager.m_pVipInfo.bDailyReward);
            Assert.False(menu.BtnReward.gameObject.activeSelf);
            Assert.Equal(0, Char().PaymentInfo.DailyReward);
            Assert.Equal(mails + 1, Char().MailMap.Count);
            Assert.Equal(DataUtil.GetInfo(32, 2, 0, 1), Char().MailMap[_LastMail()].Code);

            // Asked again the same day, the server refuses and nothing more is mailed.
            PaymentManager.m_pVipInfo.bDailyReward = true;
            Singleton<SceneController>.Instance.RefreshView();
            EngineLoop.RunFrames(3, 0.05f);
            menu.BtnReward.OnPointerClick(null);
            RunWhile(60);
            Assert.True(PaymentManager.m_pVipInfo.bDailyReward);
            Assert.Equal(mails + 1, Char().MailMap.Count);
        }
        finally
        {
            PaymentManager.m_pVipInfo.bDailyReward = false;
            PaymentManager.m_pVipInfo.prVipLevel.SetValue(0);
            Char().PaymentInfo.VipLevel = 0;
            Char().PaymentInfo.DailyReward = 0;
            CloseMenus();
        }
    }

    static long _LastMail()
    {
        long last = 0;
        foreach (long idx in Char().MailMap.Keys)
            last = System.Math.Max(last, idx);
        return last;
    }
}

// Job 44, second part: a special store offered after a kill sells one of its two offers for seeds
// (SpecialStoreBuyProtocol 190), once.
[Collection("game")]
public class SpecialStoreTests
{
    readonly GameSession _Session;

    public SpecialStoreTests(GameSession session)
    {
        _Session = session;
    }

    [Fact]
    public void SpecialStoreSellsAnOfferOnceForSeeds()
    {
        _Session.EnterGame();
        GameChar gameChar = ShopTests.Char();
        int store = Util.GetCode(11, 0, 0);
        int potion = DataUtil.GetInfo(store, 1);
        try
        {
            gameChar.Info.Seed = 20;
            Inventory.Instance.SetApplySeed(20);
            // The kill's reply offers the store (KillMonsterProtocol); the combat UI's special store
            // button opens it with the offer's id and code.
            long id = GameServerStandIn::GameServerStandIn.GameServer.OfferSpecialStore(gameChar, store);
            SystemManager.Instance.SetSpecialStore(id, store);
            ChangeMenuInfo changeInfo = new ChangeMenuInfo(1, SpecialStoreMenu.PATH);
            changeInfo.PutData(SpecialStoreMenu.KEY_SPECIALSTORE_ID, SystemManager.Instance.SpecialStoreID);
            changeInfo.PutData(SpecialStoreMenu.KEY_SPECIALSTORE_CODE, SystemManager.Instance.SpecialStoreCode);
            Singleton<SceneController>.Instance.AppendMenu(changeInfo);
            SystemManager.Instance.InitSpecialStore();
            GameSession.Until(() => Object.FindObjectOfType<SpecialStoreItem>() != null);
            EngineLoop.RunFrames(3, 0.05f);

            int before = ShopTests.Count(potion);
            SpecialStoreItem[] items = Object.FindObjectOfType<SpecialStoreMenu>().GetComponentsInChildren<SpecialStoreItem>();
            Assert.Equal(2, items.Length);
            items[0].BtnBuy.GetComponent<Button>().OnPointerClick(null);
            GameSession.Until(() => ShopTests.Count(potion) == before + 5);
            Assert.Equal(20 - DataUtil.GetInfo(store, 3), CAccountInfo.Seed);
            Assert.Equal(CAccountInfo.Seed, gameChar.Info.Seed);
            GameSession.Until(() => Object.FindObjectOfType<SpecialStoreMenu>() == null);

            // The store closed with the purchase: buying its other offer is refused.
            ShopManager.Instance.SpecialStoreBuyItem(id, 1);
            ShopTests.RunWhile(60);
            Assert.Equal(20 - DataUtil.GetInfo(store, 3), gameChar.Info.Seed);
        }
        finally
        {
            ShopTests.CloseMenus();
        }
    }
}
