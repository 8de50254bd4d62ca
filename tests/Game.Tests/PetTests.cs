extern alias GameServerStandIn;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class PetTests
{
    readonly GameSession _Session;

    public PetTests(GameSession session)
    {
        _Session = session;
    }

    // The pet island as a player goes there: its list, the first island, the wait in dungeon_scene,
    // the eggs opened on the result menu and the way back to game_scene.
    static void _VisitPetIsland()
    {
        DungeonManager.Instance.PetDungeonMenu();
        GameSession.Until(() => Object.FindObjectOfType<PetDungeonListMenu>() != null);
        GameSession.Find<Button>("BtnDungeons_0").OnPointerClick(null);
        GameSession.Find<ConfirmPopup>("confirm_popup(Clone)").BtnYes.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<DungeonScene>() != null);
        GameSession.Until(() => Object.FindObjectOfType<PetDungeonResultMenu>() != null);
        PetDungeonResultMenu result = Object.FindObjectOfType<PetDungeonResultMenu>();
        result.BtnOpen.OnPointerClick(null);
        result.BtnExit.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<GameScene>() != null && Object.FindObjectOfType<PetDungeonResultMenu>() == null);
    }

    // The count of the day's pet island food (33/weekday/0); the day comes from the server (169).
    static int _FoodOfTheDay()
    {
        CItem food = Inventory.Instance.GetFood(Util.GetCode(33, Inventory.Instance.WeekToday, 0));
        return food == null ? 0 : food.prBundle.GetValue();
    }

    [Fact]
    public void PetIslandGivesItsPetsAndTheFoodOfTheDay()
    {
        _Session.EnterGame();
        int pets = Inventory.Instance.GetPetCount();
        int food = _FoodOfTheDay();
        _VisitPetIsland();
        Assert.Equal(pets + 2, Inventory.Instance.GetPetCount());
        Assert.Equal(food + 3, _FoodOfTheDay());
        // The pet (row 0 of the pet table) is in the collection, on the client and on the server.
        Assert.True(PetCollectionHelper.IsCollect(63000));
        Assert.Equal(1, GameServerStandIn::GameServerStandIn.Accounts.FindCharByName("Tess").PetCollect.Collect0 % 10);
    }

    // The first exp time dungeon from its menu: the entry, the time running out in dungeon_scene,
    // the result (ResultDungeonProtocol) and the way back to game_scene.
    [Fact]
    public void TimeDungeonRunsOutItsTimeAndShowsTheResult()
    {
        _Session.EnterGame();
        SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, TimeDungeonMenu.PATH));
        GameSession.Until(() => Object.FindObjectOfType<TimeDungeonMenu>() != null);
        GameSession.Find<Button>("Buttons_0").OnPointerClick(null);
        GameSession.Find<ConfirmPopup>("confirm_popup(Clone)").BtnYes.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<DungeonScene>() != null);
        Assert.Equal(151, GameGlobal.m_pSlotInfo.nCurMap);
        GameSession.Until(() => Object.FindObjectOfType<TimeDungeonResultMenu>() != null);
        Object.FindObjectOfType<TimeDungeonResultMenu>().BtnExit.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<GameScene>() != null && Object.FindObjectOfType<TimeDungeonResultMenu>() == null);
        Assert.Equal(1, GameGlobal.m_pSlotInfo.nCurMap);
    }

    // The high exp time dungeon asks level 50: a level 1 hero is told so and does not go in.
    [Fact]
    public void TimeDungeonAboveTheHerosLevelIsRefused()
    {
        _Session.EnterGame();
        SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, TimeDungeonMenu.PATH));
        GameSession.Until(() => Object.FindObjectOfType<TimeDungeonMenu>() != null);
        GameSession.Find<Button>("Buttons_1").OnPointerClick(null);
        AlertPopup alert = Object.FindObjectOfType<AlertPopup>();
        Assert.NotNull(alert);
        Assert.Null(Object.FindObjectOfType<ConfirmPopup>());
        alert.BtnOK.OnPointerClick(null);
        SceneController.Instance.OnBackPressed();
        GameSession.Until(() => Object.FindObjectOfType<TimeDungeonMenu>() == null && Object.FindObjectOfType<GameScene>() != null);
        Assert.Equal(1, GameGlobal.m_pSlotInfo.nCurMap);
    }

    // Pets come from the pet island, as in the game: visits until the bag holds count of them.
    static void _EnsurePets(int count)
    {
        while (Inventory.Instance.GetPetCount() < count)
            _VisitPetIsland();
    }

    static CPetInfo[] _Pets()
    {
        var pets = new System.Collections.Generic.List<CPetInfo>();
        var e = Inventory.Instance.GetPets();
        while (e.MoveNext())
            pets.Add(e.Current.Value);
        return pets.ToArray();
    }

    // Equip a pet in a combat slot, move it to another slot and release it (PetManager, 110): the
    // client's slots follow the server's answers.
    [Fact]
    public void EquipMovesAndReleasesAPet()
    {
        _Session.EnterGame();
        _EnsurePets(1);
        CPetInfo pet = _Pets()[0];
        PetManager.Instance.EquipCombatPet(pet, 2);
        GameSession.Until(() => pet.nEquipCombat == 2);
        PetManager.Instance.EquipCombatPet(pet, 0);
        GameSession.Until(() => pet.nEquipCombat == 0);
        Assert.Null(Inventory.Instance.GetNormalEquipPet(2));
        Assert.Same(pet, Inventory.Instance.GetNormalEquipPet(0));
        PetManager.Instance.ReleaseCombatPet(pet);
        GameSession.Until(() => pet.nEquipCombat == -1);
        Assert.Null(Inventory.Instance.GetNormalEquipPet(0));
    }

    // Enchant a pet with another as material (PetGrowManager, 115, grow_pet_result_menu): the
    // material is used up and its exp (pet growth table) raises the target.
    [Fact]
    public void EnchantUsesUpTheMaterialPet()
    {
        _Session.EnterGame();
        _EnsurePets(3);
        CPetInfo[] pets = _Pets();
        CPetInfo target = pets[0], material = pets.Skip(1).First(p => p.prClass.GetValue() == 1 && p.prEnchant.GetValue() == 0);
        int enchantExp = target.nEnchantExp;
        PetGrowManager.Instance.DoEnchant(target, new System.Collections.Generic.List<long> { material.nDBID });
        GameSession.Until(() => PetGrowManager.Instance.m_bSuccess);
        Assert.NotNull(Object.FindObjectOfType<GrowPetResultMenu>());
        Assert.Null(Inventory.Instance.GetPet(material.nDBID));
        Assert.Equal(enchantExp + 50, target.nEnchantExp);
        // The result's animation needs the upgrade sprite (none here): the back key closes it.
        SceneController.Instance.OnBackPressed();
        GameSession.Until(() => Object.FindObjectOfType<GrowPetResultMenu>() == null && Object.FindObjectOfType<GameScene>() != null);
    }

    // Compose two pets of one class (116): the target's class rises; transcend with a pet of its
    // code (118): its transcend rises. Each material is used up.
    [Fact]
    public void ComposeAndTranscendUseUpTheirMaterials()
    {
        _Session.EnterGame();
        _EnsurePets(3);
        CPetInfo[] pets = _Pets();
        CPetInfo target = pets[0];
        System.Action<System.Action, long> grow = (act, materialID) =>
        {
            act();
            GameSession.Until(() => PetGrowManager.Instance.m_bSuccess);
            Assert.Null(Inventory.Instance.GetPet(materialID));
            SceneController.Instance.OnBackPressed();
            GameSession.Until(() => Object.FindObjectOfType<GrowPetResultMenu>() == null && Object.FindObjectOfType<GameScene>() != null);
        };
        int grade = target.prClass.GetValue();
        grow(() => PetGrowManager.Instance.DoCompose(target, pets[1]), pets[1].nDBID);
        Assert.Equal(grade + 1, target.prClass.GetValue());
        int transcend = target.prTranscend.GetValue();
        grow(() => PetGrowManager.Instance.DoTranscend(target, pets[2]), pets[2].nDBID);
        Assert.Equal(transcend + 1, target.prTranscend.GetValue());
    }

    // Feed a pet one of the day's pet island food from the pet food menu (a tap on the food, 164):
    // the server's pet has the food's exp and one food fewer is left.
    [Fact]
    public void FeedingGivesThePetTheFoodsExp()
    {
        _Session.EnterGame();
        if (_FoodOfTheDay() == 0)
            _VisitPetIsland();
        CPetInfo pet = _Pets()[0];
        int food = _FoodOfTheDay();
        int exp = pet.prCurExp.GetValue() + (Inventory.Instance.WeekToday == pet.nElement ? 45 : 30);
        ChangeMenuInfo menuInfo = new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, PetFoodMenu.PATH);
        menuInfo.PutData(PetFoodMenu.KEY_TARGET, pet.nDBID);
        SceneController.Instance.AppendMenu(menuInfo);
        GameSession.Until(() => Object.FindObjectOfType<ButtonRepeatController>() != null);
        ButtonRepeatController button = Object.FindObjectOfType<ButtonRepeatController>();
        button.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
        button.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
        var serverPet = GameServerStandIn::GameServerStandIn.Accounts.FindCharByName("Tess").PetMap[pet.nDBID];
        GameSession.Until(() => serverPet.Exp == exp);
        Assert.Equal(food - 1, _FoodOfTheDay());
        Assert.Equal(exp, pet.prCurExp.GetValue());
        SceneController.Instance.OnBackPressed();
        GameSession.Until(() => Object.FindObjectOfType<PetFoodMenu>() == null && Object.FindObjectOfType<GameScene>() != null);
    }
}
