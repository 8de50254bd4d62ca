using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Items (jobs 20-24): the inventory as the player opens it from the combat UI, its detail panel's
// buttons, and the menus those buttons open; each reply from the server stand-in changes the
// inventory.
[Collection("game")]
public class ItemsTests
{
    readonly GameSession _Session;

    public ItemsTests(GameSession session)
    {
        _Session = session;
        _Session.EnterGame();
    }

    // The inventory tab of the game menu, opened with the combat UI's inventory button.
    static GameInvenPanel OpenInventory()
    {
        CombatGameUI ui = UnityEngine.Object.FindObjectOfType<CombatGameUI>();
        ui.BtnMenus[CombatGameUI.EVENT_INVEN].OnPointerClick(null);
        GameSession.Until(() => Active<GameInvenPanel>() != null);
        EngineLoop.RunFrames(5, 0.05f);
        return Active<GameInvenPanel>();
    }

    // The active component of that type.
    static T Active<T>() where T : Component
    {
        foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
            if (c.gameObject.activeInHierarchy)
                return c;
        return null;
    }

    // The Weapon Box of the consume table (row 10), which a new character starts with.
    const int BOX = 40010;

    // Shows a sub tab (ItemInvenHelper.TYPE_*) of the inventory, as the player taps it.
    static void ShowTab(GameInvenPanel panel, int tab)
    {
        panel.transform.Find("SubTabs/Tab" + tab).GetComponent<Toggle>().isOn = true;
        EngineLoop.RunFrames(3, 0.05f);
    }

    // Taps the item in the inventory list (the list shows ItemInvenHelper's order) and returns the
    // detail panel that opens for it.
    static ItemInvenDetailPanelUI SelectItem(GameInvenPanel panel, int tab, CItem item)
    {
        ShowTab(panel, tab);
        int index = ItemInvenHelper.GetInvenItems(tab).IndexOf(item);
        Assert.True(index >= 0);
        var pool = UnityEngine.Object.FindObjectsOfType<ObjectPool>();
        InvenListItem listItem = panel.ListContainer.GetComponentsInChildren<InvenListItem>()[index];
        listItem.ToggleInven.isOn = false;
        listItem.ToggleInven.isOn = true;
        EngineLoop.RunFrames(3, 0.05f);
        return Active<ItemInvenDetailPanelUI>();
    }

    static List<CItem> Items(int tab)
    {
        return ItemInvenHelper.GetInvenItems(tab);
    }

    static void CloseMenus()
    {
        for (int i = 0; i < 10 && SceneController.IsCurrentScene("menu_scene"); i++)
        {
            SceneController.Instance.CloseView();
            EngineLoop.RunFrames(5, 0.05f);
        }
        Assert.False(SceneController.IsCurrentScene("menu_scene"));
    }

    // Job 21: the box is used from its detail panel; the server spends it and gives a weapon.
    [Fact]
    public void OpeningABoxGivesAWeapon()
    {
        Inventory inven = Inventory.Instance;
        int boxes = inven.GetBundle(BOX);
        Assert.True(boxes > 0);
        int weapons = Items(ItemInvenHelper.TYPE_WEAPON).Count;
        GameInvenPanel panel = OpenInventory();

        ItemInvenDetailPanelUI detail = SelectItem(panel, ItemInvenHelper.TYPE_ETC, inven.GetItem(-BOX));
        detail.ObjsBottomButton[ItemInvenDetailPanelUI.EVENT_USE].OnPointerClick(null);
        GameSession.Until(() => inven.GetBundle(BOX) == boxes - 1);

        Assert.Equal(weapons + 1, Items(ItemInvenHelper.TYPE_WEAPON).Count);
        Assert.Equal(10000, Items(ItemInvenHelper.TYPE_WEAPON).Last().nCode);
        Assert.NotNull(Active<ObtainPopup>());
        CloseObtainPopup();
        CloseMenus();
    }

    // An unequipped weapon: one already held, or one from a box opened as the player does.
    static CItem Weapon(GameInvenPanel panel, CItem besides = null)
    {
        Inventory inven = Inventory.Instance;
        CItem weapon = Items(ItemInvenHelper.TYPE_WEAPON).FirstOrDefault(x => !x.bIsEquip && x != besides);
        if (weapon != null)
            return weapon;
        int boxes = inven.GetBundle(BOX);
        Assert.True(boxes > 0);
        SelectItem(panel, ItemInvenHelper.TYPE_ETC, inven.GetItem(-BOX))
            .ObjsBottomButton[ItemInvenDetailPanelUI.EVENT_USE].OnPointerClick(null);
        GameSession.Until(() => inven.GetBundle(BOX) == boxes - 1);
        EngineLoop.RunFrames(3, 0.05f);
        CloseObtainPopup();
        return Items(ItemInvenHelper.TYPE_WEAPON).First(x => !x.bIsEquip && x != besides);
    }

    static void CloseObtainPopup()
    {
        ObtainPopup popup = Active<ObtainPopup>();
        if (popup != null)
        {
            popup.BtnOK.OnPointerClick(null);
            EngineLoop.RunFrames(3, 0.05f);
        }
    }

    // Job 20: the recommended-gear popup (combat UI) equips the weapon; its slot's detail panel
    // takes it off; the empty slot's change-equip menu puts it on again, and its list entry's
    // detail panel takes it off. Each change is the server's reply to EquipItemProtocol.
    [Fact]
    public void RecommendedWeaponIsEquippedAndReleased()
    {
        Inventory inven = Inventory.Instance;
        GameInvenPanel panel = OpenInventory();
        CItem weapon = Weapon(panel);
        CloseMenus();

        CombatGameUI ui = UnityEngine.Object.FindObjectOfType<CombatGameUI>();
        ui.BtnRecommend.OnPointerClick(null);
        GameSession.Until(() => Active<RecommendEquipsPopup>() != null);
        EngineLoop.RunFrames(3, 0.05f);
        Active<RecommendEquipsPopup>().BtnEquip.OnPointerClick(null);
        GameSession.Until(() => weapon.bIsEquip && Active<RecommendEquipsPopup>() == null);
        Assert.Same(weapon, inven.GetEquipItem(0));

        panel = OpenInventory();
        ReleaseSlot(panel, weapon);

        // The empty slot opens the change-equip menu, which lists what fits it.
        TapSlot(panel);
        GameSession.Until(() => Active<ChangeEquipMenu>() != null);
        EngineLoop.RunFrames(3, 0.05f);
        ChangeEquipMenu change = Active<ChangeEquipMenu>();
        int index = ItemInvenHelper.GetChangeEquipItems(0).IndexOf(weapon);
        change.ListContainer.GetComponentsInChildren<Toggle>()[index].isOn = true;
        change.BtnEquip.OnPointerClick(null);
        GameSession.Until(() => weapon.bIsEquip && Active<GameInvenPanel>() != null);
        Assert.Same(weapon, inven.GetEquipItem(0));

        // and the weapon's own entry in the list takes it off again
        SelectItem(Active<GameInvenPanel>(), ItemInvenHelper.TYPE_WEAPON, weapon)
            .ObjsBottomButton[ItemInvenDetailPanelUI.EVENT_RELEASE].OnPointerClick(null);
        GameSession.Until(() => !weapon.bIsEquip);
        Assert.Null(inven.GetEquipItem(0));
        CloseMenus();
    }

    static void TapSlot(GameInvenPanel panel)
    {
        Toggle slot = panel.EquipItems[0].GetComponent<Toggle>();
        slot.isOn = false;
        slot.isOn = true;
        EngineLoop.RunFrames(3, 0.05f);
    }

    // The weapon slot's detail panel takes the weapon off.
    static void ReleaseSlot(GameInvenPanel panel, CItem weapon)
    {
        TapSlot(panel);
        Active<ItemInvenDetailPanelUI>().ObjsBottomButton[ItemInvenDetailPanelUI.EVENT_RELEASE].OnPointerClick(null);
        GameSession.Until(() => !weapon.bIsEquip);
        Assert.Null(Inventory.Instance.GetEquipItem(0));
        // the detail panel slides away and lets go of the slot
        EngineLoop.RunFrames(10, 0.05f);
    }

    // Ticks the item in a sell or disassemble menu's list (ItemInvenHelper.GetSellItems order).
    static void Tick(BaseInvenMenu menu, CItem item)
    {
        int index = ItemInvenHelper.GetSellItems().IndexOf(item);
        Assert.True(index >= 0);
        menu.ListContainer.GetComponentsInChildren<InvenListItem>()[index].ToggleSelect.isOn = true;
        EngineLoop.RunFrames(2, 0.05f);
    }

    static void Confirm()
    {
        GameSession.Until(() => Active<ConfirmPopup>() != null);
        Active<ConfirmPopup>().BtnYes.OnPointerClick(null);
    }

    // Job 22: a weapon is sold from its detail panel (SellProtocol), another from the sell menu
    // (MultiSellProtocol), and a third is taken apart in the disassemble menu into a smelt stone;
    // the gold is the price the client shows (Util.GetSellCost).
    [Fact]
    public void WeaponsAreSoldAndDisassembled()
    {
        Inventory inven = Inventory.Instance;
        const int STONE = 40011;
        GameInvenPanel panel = OpenInventory();

        CItem first = Weapon(panel);
        int gold = inven.GetCurrentGold();
        int price = Util.GetSellCost(first.nCode, first.prLevel.GetValue(), first.prClass.GetValue(), 0, 1);
        Assert.True(price > 0);
        SelectItem(panel, ItemInvenHelper.TYPE_WEAPON, first).ObjsBottomButton[ItemInvenDetailPanelUI.EVENT_SELL].OnPointerClick(null);
        Confirm();
        GameSession.Until(() => inven.GetItem(first.nDBID) == null);
        Assert.Equal(gold + price, inven.GetCurrentGold());

        CItem second = Weapon(panel);
        panel.BtnSelectSell.OnPointerClick(null);
        GameSession.Until(() => Active<SellItemsMenu>() != null);
        EngineLoop.RunFrames(3, 0.05f);
        SellItemsMenu sell = Active<SellItemsMenu>();
        Tick(sell, second);
        sell.BtnSell.OnPointerClick(null);
        Confirm();
        GameSession.Until(() => inven.GetItem(second.nDBID) == null);
        Assert.Equal(gold + 2 * price, inven.GetCurrentGold());
        SceneController.Instance.CloseView();
        GameSession.Until(() => Active<GameInvenPanel>() != null);

        panel = Active<GameInvenPanel>();
        CItem third = Weapon(panel);
        int stones = inven.GetBundle(STONE);
        panel.BtnDisassemble.OnPointerClick(null);
        GameSession.Until(() => Active<DisassembleItemsMenu>() != null);
        EngineLoop.RunFrames(3, 0.05f);
        DisassembleItemsMenu disassemble = Active<DisassembleItemsMenu>();
        Tick(disassemble, third);
        disassemble.BtnDisassemble.OnPointerClick(null);
        Confirm();
        GameSession.Until(() => inven.GetItem(third.nDBID) == null && inven.GetBundle(STONE) == stones + 1);
        CloseObtainPopup();
        CloseMenus();
    }

    // Job 24: the weapon's upgrade button opens the growth menu; on its enchant tab a second weapon
    // is ticked as material and the enchant is confirmed. The server's reply (EnchantItemProtocol)
    // gives the weapon the material's exp, the material is gone and the result menu shows.
    [Fact]
    public void EnchantingUsesUpAMaterialForExp()
    {
        Inventory inven = Inventory.Instance;
        GameInvenPanel panel = OpenInventory();
        CItem target = Weapon(panel);
        CItem material = Weapon(panel, target);
        int exp = target.nCurExp;

        SelectItem(panel, ItemInvenHelper.TYPE_WEAPON, target).ObjsBottomButton[ItemInvenDetailPanelUI.EVENT_UPGRADE].OnPointerClick(null);
        GameSession.Until(() => Active<GrowItemMenu>() != null);
        EngineLoop.RunFrames(3, 0.05f);
        MenuScene.Instance.ObjMainTab.transform.Find("Tab" + GrowItemMenu.STATE_ENCHANT).GetComponent<Toggle>().isOn = true;
        GameSession.Until(() => Active<GrowItemEnchantPanel>() != null);
        EngineLoop.RunFrames(3, 0.05f);
        GrowItemEnchantPanel enchant = Active<GrowItemEnchantPanel>();
        int index = ItemInvenHelper.GetEnchantMaterialItems(target).IndexOf(material);
        enchant.GridContainer.transform.GetChild(index).GetComponent<Toggle>().isOn = true;
        EngineLoop.RunFrames(2, 0.05f);
        enchant.BtnEnchant.GetComponent<Button>().OnPointerClick(null);
        Confirm();

        GameSession.Until(() => inven.GetItem(material.nDBID) == null && Active<GrowItemResultMenu>() != null);
        Assert.Equal(exp + ItemGrowManager.Instance.NextUpGradeExp(target) / 2, target.nCurExp);
        CloseMenus();
    }

    // Sends a request as the game's managers do and waits for its reply; a refusal's alert is
    // closed as the player would. Returns the reply's result.
    static int Send(GameProtocol protocol)
    {
        bool done = false;
        protocol.SetListener(() => done = true);
        GameNetwork.Instance.SendProtocol(protocol);
        GameSession.Until(() => done);
        EngineLoop.RunFrames(3, 0.05f);
        AlertPopup alert = Active<AlertPopup>();
        if (alert != null)
        {
            alert.BtnOK.OnPointerClick(null);
            EngineLoop.RunFrames(3, 0.05f);
        }
        return protocol.Result;
    }

    // Jobs 18, 19, 23: what the server refuses leaves the character as it was. A new character has
    // no seed to expand its bag (refused as "not enough seed", NetworkError 8), no pure for the pure
    // engine (13), and a normal-class weapon has no added option to reroll (nor an option scroll to pay
    // with).
    [Fact]
    public void RequestsWithoutTheirCostAreRefused()
    {
        Inventory inven = Inventory.Instance;
        GameInvenPanel panel = OpenInventory();
        CItem weapon = Weapon(panel);
        CloseMenus();
        int limit = inven.LimitItem;

        ExpandProtocol expand = (ExpandProtocol)ProtocolFactory.Create(ExpandProtocol.PROTOCOL);
        expand.ExpandType = (int)eEXPAND_TYPE.EXPAND_ITEM;
        expand.ExpandIndex = 0;
        Assert.Equal(8, Send(expand));
        Assert.Equal(limit, inven.LimitItem);

        PureEngineProtocol pure = (PureEngineProtocol)ProtocolFactory.Create(PureEngineProtocol.PROTOCOL);
        pure.Type = PureEngineProtocol.TYPE_PURE;
        Assert.Equal(13, Send(pure));

        ChangeOptionProtocol option = (ChangeOptionProtocol)ProtocolFactory.Create(ChangeOptionProtocol.PROTOCOL);
        option.ItemID = weapon.nDBID;
        option.Index = 0;
        int opt = weapon.nAddOpt[0];
        Assert.NotEqual(0, Send(option));
        Assert.Equal(opt, weapon.nAddOpt[0]);
        // The seed alert's close goes on to the seed shop.
        CloseMenus();
    }
}
