/*
 * Builds the world map scene. It holds the region and hero city buttons, a menu bar of panels, the
 * hero city and its shops, fifteen stage buttons across three region panels, and three battle
 * prompts. Every panel is made by Panel and starts off-screen. The menu bar, city and level
 * managers share one Visible and one NotVisible marker, the two positions panels slide between.
 * Prices, spacers and level buttons are assigned straight into manager fields, and Sounds at the
 * end gives the click to every button made here.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void World()
    {
        Transform canvas = Obj("Canvas").transform;
        menuBarManager bar = Add<menuBarManager>("menuBarManager");
        heroCityUiManager city = Add<heroCityUiManager>("heroCityUiManager");
        LevelManager levels = Add<LevelManager>("LevelManager");
        // One Visible object is shared by all three managers. NotVisible is made with Panel, so it
        // sits at y = -2000 like the hidden panels themselves.
        bar.visible = city.visible = levels.visible = Obj("Visible", canvas);
        bar.notVisible = city.notVisible = levels.notVisible = Panel("NotVisible", canvas);

        Transform map = Obj("Map", canvas).transform;
        Btn("HeroCity", map, city.showHeroCityPanel);
        Btn("HiddenForest", map, levels.showHiddenForestPanel);
        Btn("HauntedForest", map, levels.showHauntedForestPanel);
        Btn("AncientRuins", map, levels.showAncientRuinsPanel);

        Transform menu = Obj("MenuBar", canvas).transform;
        Btn("Characters", menu, bar.openCharacterSelection);
        Btn("Inventory", menu, bar.openInventory);
        Btn("Weapons", menu, bar.openWeapons);
        Btn("Save", menu, bar.openSave);
        Btn("Settings", menu, bar.openSettings);
        Btn("Tutorial", menu, bar.openTutorial);
        // The map and the menu bar are handed to the city manager as the objects to turn off.
        city.ObjToDisable = new[] { map.gameObject, menu.gameObject };

        Transform team = (bar.characterPanel = Panel("CharacterPanel", canvas)).transform;
        heroSelectionManager heroes = Add<heroSelectionManager>("heroSelectionManager");
        // The team panel gets the hero button template and two spacers: one for the available
        // heroes and one for the chosen team.
        heroes.heroButton = Prefabs.HeroButton;
        heroes.heroSpacer = Obj("Heroes", team).transform;
        heroes.yourTeamSpacer = Obj("Team", team).transform;
        Btn("SaveTeam", team, heroes.SaveTeam);
        Btn("ResetTeam", team, heroes.ResetTeam);
        Btn("Close", team, bar.closeCharacterSelection);

        Transform inventory = (bar.inventoryPanel = Panel("InventoryPanel", canvas)).transform;
        inventoryManager stock = Add<inventoryManager>("inventoryManager");
        stock.hpText = Txt("HealthPotion", inventory);
        stock.mpText = Txt("ManaPotion", inventory);
        stock.xhpText = Txt("XHealthPotion", inventory);
        stock.xmpText = Txt("XManaPotion", inventory);
        Btn("Close", inventory, bar.closeInventory);

        Transform weapons = (bar.weaponPanel = Panel("WeaponPanel", canvas)).transform;
        weaponSelectionManager arms = Add<weaponSelectionManager>("weaponSelectionManager");
        // The weapon manager is given the single-player hero templates from Prefabs.
        arms.Heroes = Prefabs.Heroes;
        arms.heroButton = Prefabs.HeroButton;
        arms.heroSpacer = Obj("Heroes", weapons).transform;
        Btn("Close", weapons, bar.closeWeapons);

        // The save panel holds only its Close button.
        Btn("Close", (bar.savePanel = Panel("SavePanel", canvas)).transform, bar.closeSave);
        // Uses the same Settings helper as the main menu; its instructions toggle drives this
        // scene's tutorial.
        Toggle instructions = Settings(bar.settingsPanel = Panel("SettingsPanel", canvas), bar.closeSettings);
        Transform guide = (bar.turorialPanel = Panel("TutorialPanel", canvas)).transform;
        Txt("Text", guide, "Open How To Play from the menu bar.");
        Btn("Close", guide, bar.closeTutorial);

        Transform cityPanel = (city.heroCityPanel = Panel("HeroCityPanel", canvas)).transform;
        Btn("TownHall", cityPanel, city.showTownHallPanel);
        Btn("CharacterShop", cityPanel, city.showCharacterShopPanel);
        Btn("ItemShop", cityPanel, city.showItemShopPanel);
        Btn("WeaponShop", cityPanel, city.showWeaponShopPanel);
        Btn("Close", cityPanel, city.closeHeroCityPanel);
        // The town hall and weapon shop panels hold only a Back button to the city panel.
        Btn("Back", (city.townHallPanel = Panel("TownHallPanel", canvas)).transform, city.showHeroCityPanel);
        Btn("Back", (city.weaponShopPanel = Panel("WeaponShopPanel", canvas)).transform, city.showHeroCityPanel);

        Transform heroShop = (city.characterShopPanel = Panel("CharacterShopPanel", canvas)).transform;
        characterShopManager shop = Add<characterShopManager>("characterShopManager");
        shop.yourGoldText = Txt("Gold", heroShop);
        shop.buyBerseker = Btn("Berseker", heroShop, shop.BuyBerseker);
        shop.bersekerPriceText = Txt("BersekerPrice", heroShop);
        // Prices: Berseker and Hunter 500, Spearman 600, Wizard 800. The Knight has no shop entry
        // here.
        shop.bersekerPrice = 500;
        shop.buyHunter = Btn("Hunter", heroShop, shop.BuyHunter);
        shop.hunterPriceText = Txt("HunterPrice", heroShop);
        shop.hunterPrice = 500;
        shop.buyWizard = Btn("Wizard", heroShop, shop.BuyWizard);
        shop.wizardPriceText = Txt("WizardPrice", heroShop);
        shop.wizardPrice = 800;
        shop.buySpearman = Btn("Spearman", heroShop, shop.BuySpearman);
        shop.spearmanPriceText = Txt("SpearmanPrice", heroShop);
        shop.spearmanPrice = 600;
        Btn("Back", heroShop, city.showHeroCityPanel);

        Transform itemShop = (city.itemShopPanel = Panel("ItemShopPanel", canvas)).transform;
        itemShopManager items = Add<itemShopManager>("itemShopManager");
        items.yourGoldText = Txt("Gold", itemShop);
        items.buyHP = Btn("HealthPotion", itemShop, items.BuyHealthPotion);
        items.hpPriceText = Txt("HealthPotionPrice", itemShop);
        // Plain potions cost 50 and X potions 100, in the same order as the potion texts in the
        // inventory panel.
        items.hpPrice = 50;
        items.buyMP = Btn("ManaPotion", itemShop, items.BuyManaPotion);
        items.mpPriceText = Txt("ManaPotionPrice", itemShop);
        items.mpPrice = 50;
        items.buyXHP = Btn("XHealthPotion", itemShop, items.BuyXHealthPotion);
        items.xhpPriceText = Txt("XHealthPotionPrice", itemShop);
        items.xhpPrice = 100;
        items.buyXMP = Btn("XManaPotion", itemShop, items.BuyXManaPotion);
        items.xmpPriceText = Txt("XManaPotionPrice", itemShop);
        items.xmpPrice = 100;
        Btn("Back", itemShop, city.showHeroCityPanel);

        // Stage 1 is always open; level[i] is the button of stage i + 2, opened by a win at stage i + 1.
        levels.hiddenForestPanel = Panel("HiddenForestPanel", canvas);
        levels.hauntedForestPanel = Panel("HauntedForestPanel", canvas);
        levels.ancientRuinsPanel = Panel("AncientRuinsPanel", canvas);
        UnityEngine.Events.UnityAction[] select =
        {
            levels.selectLevel1, levels.selectLevel2, levels.selectLevel3, levels.selectLevel4, levels.selectLevel5,
            levels.selectLevel6, levels.selectLevel7, levels.selectLevel8, levels.selectLevel9, levels.selectLevel10,
            levels.selectLevel11, levels.selectLevel12, levels.selectLevel13, levels.selectLevel14, levels.selectLevel15,
        };
        GameObject[] regions = { levels.hiddenForestPanel, levels.hauntedForestPanel, levels.ancientRuinsPanel };
        // 14 slots, one for each stage after the first.
        levels.level = new Button[14];
        for (int i = 0; i < 15; i++)
        {
            // i / 5 picks the region. For example, i = 7 lands in regions[1], the haunted forest
            // panel, as Stage8, and is stored in level[6].
            Button stage = Btn("Stage" + (i + 1), regions[i / 5].transform, select[i]);
            if (i > 0)
            {
                levels.level[i - 1] = stage;
            }
        }
        // Each region panel gets its own Close, bound to that region's close method.
        Btn("Close", regions[0].transform, levels.closeHiddenForestPanel);
        Btn("Close", regions[1].transform, levels.closeHauntedForestPanel);
        Btn("Close", regions[2].transform, levels.closeAncientRuinsPanel);
        // Three prompts, each with Accept and Decline bound to the same two LevelManager methods.
        levels.confirmationPrompt = Prompt("ConfirmationPrompt", canvas, levels);
        levels.confirmationPrompt2 = Prompt("ConfirmationPrompt2", canvas, levels);
        levels.confirmationPrompt3 = Prompt("ConfirmationPrompt3", canvas, levels);

        // Three bubbles placed straight on the canvas; the tutorial shows the first while the
        // instructions toggle is on.
        Tutorial(instructions, canvas, "Tap HeroCity to buy heroes and potions.", "Pick your team under Characters and save it.",
            "Then choose a region and a stage.");
        Sounds();
    }

    static GameObject Prompt(string name, Transform canvas, LevelManager levels)
    {
        // Built with Panel, so each prompt starts off-screen until moved into view.
        GameObject prompt = Panel(name, canvas);
        Btn("Accept", prompt.transform, levels.AcceptBattle);
        Btn("Decline", prompt.transform, levels.DeclineBattle);
        return prompt;
    }
}
