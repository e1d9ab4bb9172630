/*
 * Drives the world map scene for a fresh account with a chosen amount of gold. The tests open and
 * close the menu-bar and Hero City panels, follow or skip the tutorial bubbles, and buy heroes and
 * potions. They also build, save and reset a team and start a stage battle. A panel counts as open
 * when it sits at the anchored origin rather than by its active flag, and hero lists are read as
 * the Label texts of a container's children, in order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : Play
{
    void EnterWorld(string user, int gold = 1000)
    {
        Login(user);
        // Gold is overwritten after registration, so each test can set its own budget.
        PlayerPrefs.SetInt(user + "MyGold", gold);
        Do("click Canvas/PlayerMenu/NewGame", "wait 0.1");
    }

    static bool Shown(string path)
    {
        // Relies on the exact vector == of the stub, so only a panel at exactly (0, 0) counts as
        // shown.
        return ((RectTransform)Find(path).transform).anchoredPosition == new Vector2(0, 0);
    }

    static string[] Labels(string spacer)
    {
        return Find(spacer).transform.Cast<Transform>().Select(b => b.Find("Label").GetComponent<Text>().text).ToArray();
    }

    [Fact]
    public void MenuBarAndHeroCityPanelsOpenAndClose()
    {
        EnterWorld("gus");
        // Each entry is a menu-bar button and its panel, split on the colon.
        foreach (string name in new[] { "Characters:CharacterPanel", "Inventory:InventoryPanel", "Weapons:WeaponPanel", "Save:SavePanel", "Settings:SettingsPanel" })
        {
            string[] pair = name.Split(':');
            Assert.False(Shown("Canvas/" + pair[1]));
            Do("click Canvas/MenuBar/" + pair[0]);
            Assert.True(Shown("Canvas/" + pair[1]));
            Do("click Canvas/" + pair[1] + "/Close");
            Assert.False(Shown("Canvas/" + pair[1]));
        }
        Do("click Canvas/TutorialPanel/Close");
        Assert.False(Shown("Canvas/TutorialPanel"));

        Do("click Canvas/Map/HeroCity");
        Assert.True(Shown("Canvas/HeroCityPanel"));
        // Opening Hero City hides the menu bar, and each shop panel replaces Hero City until Back
        // brings it back.
        Assert.False(Find("Canvas/MenuBar").activeSelf);
        foreach (string shop in new[] { "TownHall", "CharacterShop", "ItemShop", "WeaponShop" })
        {
            Do("click Canvas/HeroCityPanel/" + shop);
            Assert.True(Shown("Canvas/" + shop + "Panel"));
            Assert.False(Shown("Canvas/HeroCityPanel"));
            Do("click Canvas/" + shop + "Panel/Back");
            Assert.True(Shown("Canvas/HeroCityPanel"));
        }
        Do("click Canvas/HeroCityPanel/Close");
        Assert.False(Shown("Canvas/HeroCityPanel"));
        Assert.True(Find("Canvas/Map").activeSelf);

        Do("click Canvas/MenuBar/Tutorial", "click Canvas/Continue");
        // Fifteen Next clicks page through the tutorial; End then stays in the world scene.
        for (int i = 0; i < 15; i++)
        {
            Do("click Canvas/Next");
        }
        Do("click Canvas/End");
        Assert.Contains("World", Do("scene"));
    }

    [Fact]
    public void TutorialBubblesLeadOnOrSkip()
    {
        EnterWorld("fay");
        Assert.True(Find("Canvas/Bubble1").activeSelf);
        Do("click Canvas/Bubble1/Next");
        Assert.False(Find("Canvas/Bubble1").activeSelf);
        Assert.True(Find("Canvas/Bubble2").activeSelf);
        Do("click Canvas/Bubble2/Skip");
        Assert.False(Find("Canvas/Bubble2").activeSelf);
        // Skip on the second bubble hides the third as well.
        Assert.False(Find("Canvas/Bubble3").activeSelf);

        Do("click Canvas/MenuBar/Settings", "set Canvas/SettingsPanel/Instructions off");
        Assert.Equal(0, PlayerPrefs.GetInt("fayInstructionEnabled"));
        Do("click Canvas/MenuBar/Tutorial", "click Canvas/Continue");
        for (int i = 0; i < 15; i++)
        {
            Do("click Canvas/Next");
        }
        // With instructions turned off, finishing the tutorial must not bring back the first
        // bubble.
        Do("click Canvas/End", "wait 0.1");
        Assert.False(Find("Canvas/Bubble1").activeSelf);
    }

    [Fact]
    public void CharacterShopSellsHeroesForGold()
    {
        EnterWorld("hal");
        Do("click Canvas/Map/HeroCity", "click Canvas/HeroCityPanel/CharacterShop", "click Canvas/CharacterShopPanel/Berseker");
        // The first hero bought costs 500, so 1000 gold leaves 500; its button then reads Sold and
        // is disabled, and it is listed after the Knight.
        Assert.Equal(500, PlayerPrefs.GetInt("halMyGold"));
        Assert.Equal("500", Get<Text>("Canvas/CharacterShopPanel/Gold").text);
        Assert.Equal("Sold", Get<Text>("Canvas/CharacterShopPanel/Berseker/Text").text);
        Assert.False(Get<Button>("Canvas/CharacterShopPanel/Berseker").interactable);
        Assert.Equal(new[] { "Knight", "Berseker" }, Labels("Canvas/CharacterPanel/Heroes"));

        // The second hero costs more than the 500 left, so gold stays at 500 and its button still
        // reads Buy.
        Assert.Contains("Not enough gold", Do("click Canvas/CharacterShopPanel/Wizard"));
        Assert.Equal(500, PlayerPrefs.GetInt("halMyGold"));
        Assert.Equal("Buy", Get<Text>("Canvas/CharacterShopPanel/Wizard/Text").text);
    }

    [Fact]
    public void WeaponListGrowsWithEachHeroBought()
    {
        EnterWorld("ida");
        Assert.Equal(new[] { "Knight" }, Labels("Canvas/WeaponPanel/Heroes"));
        Do("click Canvas/Map/HeroCity", "click Canvas/HeroCityPanel/CharacterShop", "click Canvas/CharacterShopPanel/Hunter");
        Assert.Equal(new[] { "Knight", "Hunter" }, Labels("Canvas/WeaponPanel/Heroes"));
    }

    [Fact]
    public void ItemShopSellsUpToFiveOfEachPotion()
    {
        EnterWorld("jon", 320);
        Do("click Canvas/Map/HeroCity", "click Canvas/HeroCityPanel/ItemShop");
        // Six clicks with 320 gold: the count stops at five, and five potions take 250, leaving
        // 70.
        for (int i = 0; i < 6; i++)
        {
            Do("click Canvas/ItemShopPanel/HealthPotion");
        }
        Assert.Equal(5, PlayerPrefs.GetInt("jonHealthPotionQTY"));
        Assert.Equal(70, PlayerPrefs.GetInt("jonMyGold"));
        // A mana potion then costs 50, leaving 20, which is too little for the third potion.
        Do("click Canvas/ItemShopPanel/ManaPotion");
        Assert.Contains("Not enough gold", Do("click Canvas/ItemShopPanel/XManaPotion"));
        Assert.Equal(20, PlayerPrefs.GetInt("jonMyGold"));
        Assert.Equal("5x", Get<Text>("Canvas/InventoryPanel/HealthPotion").text);
        Assert.Equal("1x", Get<Text>("Canvas/InventoryPanel/ManaPotion").text);
        Assert.Equal("0x", Get<Text>("Canvas/InventoryPanel/XManaPotion").text);
    }

    [Fact]
    public void TeamTakesThreeHeroesAndIsSavedOrReset()
    {
        EnterWorld("kim", 5000);
        Do("click Canvas/Map/HeroCity", "click Canvas/HeroCityPanel/CharacterShop", "click Canvas/CharacterShopPanel/Berseker",
           "click Canvas/CharacterShopPanel/Hunter", "click Canvas/CharacterShopPanel/Wizard");
        // The list shifts after each pick, so clicking slot #0 three times takes the first three
        // heroes, and a fourth pick is refused as full.
        Do("click Canvas/CharacterPanel/Heroes/#0", "click Canvas/CharacterPanel/Heroes/#0", "click Canvas/CharacterPanel/Heroes/#0");
        Assert.Contains("Full Slot", Do("click Canvas/CharacterPanel/Heroes/#0"));
        Assert.Equal(new[] { "Knight", "Berseker", "Hunter" }, Labels("Canvas/CharacterPanel/Team"));
        // Removing team slot #1 sends that hero back to the hero list, after the one still there.
        Do("click Canvas/CharacterPanel/Team/#1");
        Assert.Equal(new[] { "Knight", "Hunter" }, Labels("Canvas/CharacterPanel/Team"));
        Assert.Equal(new[] { "Wizard", "Berseker" }, Labels("Canvas/CharacterPanel/Heroes"));

        Do("click Canvas/CharacterPanel/SaveTeam");
        Assert.Equal(2, PlayerPrefs.GetInt("kimNumberOfSelected"));
        Assert.Equal("Hunter", PlayerPrefs.GetString("kimSelectedHero1"));
        // Resetting empties the team and lists all four heroes, and reopening the scene still
        // shows four.
        Do("click Canvas/CharacterPanel/ResetTeam", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("kimNumberOfSelected"));
        Assert.Empty(Labels("Canvas/CharacterPanel/Team"));
        Assert.Equal(4, Labels("Canvas/CharacterPanel/Heroes").Length);
        Open("World");
        Assert.Equal(4, Labels("Canvas/CharacterPanel/Heroes").Length);
    }

    [Fact]
    public void WorldMapOpensStagesAndStartsABattleOnlyWithATeam()
    {
        EnterWorld("lea");
        Do("click Canvas/Map/HauntedForest");
        Assert.True(Shown("Canvas/HauntedForestPanel"));
        Do("click Canvas/HauntedForestPanel/Close", "click Canvas/Map/HiddenForest");
        Assert.True(Get<Button>("Canvas/HiddenForestPanel/Stage1").interactable);
        Assert.False(Get<Button>("Canvas/HiddenForestPanel/Stage2").interactable);
        // Unlocking is read from PlayerPrefs while the scene runs, so setting the flag directly
        // enables Stage 2 within 0.1 seconds.
        PlayerPrefs.SetInt("leaUnlockLevel0", 1);
        Do("wait 0.1");
        Assert.True(Get<Button>("Canvas/HiddenForestPanel/Stage2").interactable);

        Do("click Canvas/HiddenForestPanel/Stage1");
        Assert.True(Shown("Canvas/ConfirmationPrompt"));
        Do("click Canvas/ConfirmationPrompt/Decline");
        Assert.False(Shown("Canvas/ConfirmationPrompt"));
        Assert.True(Shown("Canvas/HiddenForestPanel"));
        // With no team saved, accepting the prompt leaves the player in the world scene.
        Do("click Canvas/HiddenForestPanel/Stage2", "click Canvas/ConfirmationPrompt/Accept");
        Assert.Contains("World", Do("scene"));

        // Once a team is saved, Accept loads the battle; Stage 2 saves two enemies, names the
        // first one, and sets level 1 as the one to unlock.
        Do("click Canvas/CharacterPanel/Heroes/#0", "click Canvas/CharacterPanel/SaveTeam", "click Canvas/ConfirmationPrompt/Accept");
        Assert.Contains("BattleGrounds", Do("scene"));
        Assert.Equal(2, PlayerPrefs.GetInt("leaNumberOfEnemies"));
        Assert.Equal("Popoy", PlayerPrefs.GetString("leaEnemyToBattle0"));
        Assert.Equal(1, PlayerPrefs.GetInt("leaLevelToUnlock"));
    }
}
