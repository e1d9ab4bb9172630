/*
 * Builds the two battle scenes in code. The single-player ground gets three spawners per side and
 * three terrain holders. The multiplayer lobby gets a hidden battle, two enemies loaded by
 * resource name and a hero picker. Both scenes use BattleCanvas, which wires the command, skill,
 * enemy and potion panels to the state machine's input methods. Both also use ResultPanel, whose
 * out parameters write the gold text and stats spacer straight into the game manager's fields.
 * Each builder ends with Sounds, so the click reaches every button made before it.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BattleGrounds()
    {
        // The battle state machine and the game manager are separate root objects; gm is given the
        // shared stat row template from Prefabs.
        BattleStateMachine bsm = Add<BattleStateMachine>("BattleManager");
        GameManager gm = Add<GameManager>("GameManager");
        gm.heroStat = Prefabs.HeroStat;
        // Hero spawners alternate between x = 2, 3, 2 while y steps 1.5, 0, -1.5, giving a
        // staggered column. The enemy loop below mirrors it at x = -2, -3, -2. The tag is the only
        // thing that tells the two sets apart.
        for (int i = 0; i < 3; i++)
        {
            Spawner("HeroSpawner" + (i + 1), "herospawner", 2 + i % 2, 1.5f - 1.5f * i);
        }
        for (int i = 0; i < 3; i++)
        {
            Spawner("EnemySpawner" + (i + 1), "enemyspawner", -2 - i % 2, 1.5f - 1.5f * i);
        }
        // The three region objects become children of Terrains, the transform handed to the battle
        // state machine.
        bsm.Terrains = Obj("Terrains").transform;
        Obj("HiddenForest", bsm.Terrains);
        Obj("HauntedForest", bsm.Terrains);
        Obj("AncientRuins", bsm.Terrains);
        BattleCanvas(bsm);
        // The out arguments fill gm.MyGoldText and gm.Spacer directly, so the game manager needs
        // no further wiring for the result panel.
        Transform result = ResultPanel(out gm.MyGoldText, out gm.Spacer);
        Btn("Continue", result, gm.returnToWorld);
        // Called last, so every button above, including those made inside BattleCanvas and
        // ResultPanel, gets the click sound.
        Sounds();
    }

    static void MultiplayerLobby()
    {
        MultiplayerBattleStateMachine bsm = Add<MultiplayerBattleStateMachine>("BattleManager");
        MultiplayerGameManager gm = Add<MultiplayerGameManager>("GameManager");
        gm.heroStat = Prefabs.HeroStat;
        PlayerController pc = Add<PlayerController>("PlayerController");
        // Reorders the heroes built from Prefabs.HeroNames (Knight, Berseker, Hunter, Wizard,
        // Spearman). Index 0..4 then reads Berseker, Hunter, Knight, Spearman, Wizard, the same
        // order as the buttons in HeroButtons below.
        pc.Heroes = new[] { Prefabs.MultiplayerHeroes[1], Prefabs.MultiplayerHeroes[2], Prefabs.MultiplayerHeroes[0], Prefabs.MultiplayerHeroes[4], Prefabs.MultiplayerHeroes[3] };
        // Battle starts inactive. The spawner and both enemies are parented under it, so they stay
        // hidden along with it.
        pc.Battle = Obj("Battle", null, false);
        pc.HeroSpawner = Spawner("HeroSpawner", "herospawner", 2, 0).transform;
        pc.HeroSpawner.SetParent(pc.Battle.transform);
        Enemy("Bruce", pc.Battle.transform, -2, 1);
        Enemy("Wayne", pc.Battle.transform, -2, -1);
        BattleCanvas(bsm);

        Transform select = Obj("HeroSelectPanel", Obj("Canvas").transform).transform;
        MultiplayerHeroSelection mhs = Add<MultiplayerHeroSelection>("MultiplayerHeroSelection");
        mhs.PC = pc;
        mhs.HeroSelectPanel = select.gameObject;
        mhs.HeroButtons = new[]
        {
            Btn("Berseker", select, mhs.Berseker), Btn("Hunter", select, mhs.Hunter), Btn("Knight", select, mhs.Knight),
            Btn("Spearman", select, mhs.Spearman), Btn("Wizard", select, mhs.Wizard),
        };
        mhs.heroname = Txt("HeroName", select);
        mhs.preview = Add<Image>("Preview", select);
        Btn("Select", select, mhs.SelectHero);

        // The lobby's result panel offers two exits, back to the lobby or out to the world map.
        Transform result = ResultPanel(out gm.MyGoldText, out gm.Spacer);
        Btn("Lobby", result, gm.ReturnToLobby);
        Btn("World", result, gm.returnToWorld);
        Sounds();
    }

    static GameObject Spawner(string name, string tag, float x, float y)
    {
        GameObject g = Obj(name);
        g.tag = tag;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static void Enemy(string name, Transform parent, float x, float y)
    {
        // The path must match a name that Prefabs registered under "Enemies/". The copy is placed
        // at (x, y) first and only then reparented.
        GameObject enemy = Object.Instantiate(Resources.Load<GameObject>("Enemies/" + name), new Vector3(x, y, 0), Quaternion.identity);
        enemy.transform.SetParent(parent);
    }

    // The hero panels, the battle log, the command panels and the potions in stock.
    static void BattleCanvas(BattleStateMachine bsm)
    {
        Transform canvas = Obj("BattleCanvas").transform;
        Obj("HeroPanelSpacer", Obj("HeroPanel", canvas).transform);
        bsm.BattleLog = Txt("BattleLog", canvas);
        bsm.enemyButton = Prefabs.EnemyButton;
        bsm.potionButton = Prefabs.PotionButton;

        // Each panel is stored on the state machine and also serves as the parent of its buttons.
        // Attack, Skill, Defend and Potion call Input1, Input3, Input5 and Input6. The three skill
        // buttons pass 1, 2 and 3 to Input4 through lambdas that capture bsm.
        Transform attack = (bsm.AttackPanel = Obj("AttackPanel", canvas)).transform;
        Btn("Attack", attack, bsm.Input1);
        Btn("Skill", attack, bsm.Input3);
        Btn("Defend", attack, bsm.Input5);
        Btn("Potion", attack, bsm.Input6);
        Transform skills = (bsm.SkillPanel = Obj("SkillPanel", canvas)).transform;
        Btn("Skill1", skills, () => bsm.Input4(1));
        Btn("Skill2", skills, () => bsm.Input4(2));
        Btn("Skill3", skills, () => bsm.Input4(3));
        // The enemy and potion panels each get an inner spacer object, stored apart from the panel
        // itself.
        bsm.EnemySpacer = Obj("Enemies", (bsm.EnemySelectPanel = Obj("EnemySelectPanel", canvas)).transform).transform;
        bsm.PotionSpacer = Obj("Potions", (bsm.PotionPanel = Obj("PotionPanel", canvas)).transform).transform;

        PotionManager potions = Add<PotionManager>("PotionManager");
        // Restored fractions: the plain potions give 0.25 and the X potions 0.5, each to HP or MP
        // only. The array order is health, mana, X health, X mana.
        potions._Potions = new[]
        {
            Potion(potions, "HealthPotion", 0.25f, 0), Potion(potions, "ManaPotion", 0, 0.25f),
            Potion(potions, "XHealthPotion", 0.5f, 0), Potion(potions, "XManaPotion", 0, 0.5f),
        };
    }

    static GameObject Potion(PotionManager manager, string name, float hp, float mp)
    {
        // Each potion object is a child of the manager's object and uses its own object name as
        // potionName.
        Potion potion = Add<Potion>(name, manager.transform);
        potion.potion = new BasePotion { potionName = name, hpRegen = hp, mpRegen = mp };
        return potion.gameObject;
    }

    static Transform ResultPanel(out Text gold, out Transform spacer)
    {
        Transform result = Obj("GameResultPanel").transform;
        // The result panel gets an Animator. The result, gold reward and exp reward texts are
        // created here but not passed out; only Gold and the Stats spacer are.
        result.gameObject.AddComponent<Animator>();
        Txt("result", result);
        Txt("goldreward", result);
        Txt("expreward", result);
        gold = Txt("Gold", result);
        spacer = Obj("Stats", result).transform;
        return result;
    }
}
