/*
 * Creates the shared templates that scenes copy or point at. These are the hero panel, the hero
 * stat row and hero button, plain enemy and potion buttons, five heroes in single-player and
 * multiplayer form, and sixteen enemies. Every unit starts in Unit, which adds the renderer,
 * sound, effects and Selector child. Hero and Enemy then attach their state machine and stats.
 * Build must run before any scene is built, because the scene builders read these fields.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs, built once outside every scene: those that Resources.Load names are registered
/// there, the others are wired into the scenes.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// The index order here fixes the order of Heroes and MultiplayerHeroes, which
    /// Scenes.MultiplayerLobby reorders by index.
    /// </summary>
    public static readonly string[] HeroNames = { "Knight", "Berseker", "Hunter", "Wizard", "Spearman" };
    public static GameObject[] Heroes = new GameObject[5];
    public static GameObject[] MultiplayerHeroes = new GameObject[5];
    public static GameObject HeroPanel, HeroStat, HeroButton, EnemyButton, PotionButton;

    public static void Build()
    {
        HeroPanel = Scenes.Obj("HeroPanel");
        // The panel's text and image children are wired into HeroPanelStats; DeadStamp starts
        // hidden.
        HeroPanelStats stats = HeroPanel.AddComponent<HeroPanelStats>();
        stats.HeroName = Scenes.Txt("Name", HeroPanel.transform);
        stats.HeroLVL = Scenes.Txt("Level", HeroPanel.transform);
        stats.HeroHP = Scenes.Txt("HP", HeroPanel.transform);
        stats.HeroMP = Scenes.Txt("MP", HeroPanel.transform);
        stats.HealthBar = Scenes.Add<Image>("HealthBar", HeroPanel.transform);
        stats.ManaBar = Scenes.Add<Image>("ManaBar", HeroPanel.transform);
        stats.ProgressBar = Scenes.Add<Image>("ProgressBar", HeroPanel.transform);
        stats.Avatar = Scenes.Add<Image>("Avatar", HeroPanel.transform);
        stats.DeadStamp = Scenes.Add<Image>("DeadStamp", HeroPanel.transform);
        stats.DeadStamp.gameObject.SetActive(false);

        HeroStat = Scenes.Obj("heroStat");
        HeroStat.AddComponent<HeroStat>();
        Scenes.Txt("Level", HeroStat.transform);
        Scenes.Add<Image>("Icon", HeroStat.transform);
        Transform xp = Scenes.Obj("XP", HeroStat.transform).transform;
        Scenes.Txt("XPtxt", xp);
        Scenes.Add<Image>("XPStatus", xp);

        HeroButton = Scenes.Obj("heroButton");
        HeroButton.AddComponent<Button>();
        HeroButton.AddComponent<HeroButton>();
        Scenes.Txt("Label", HeroButton.transform);
        Scenes.Add<Image>("Icon", HeroButton.transform);

        // Btn also records these two buttons in the scene list. That list is cleared whenever a
        // scene is built, so the click sound is never added to them.
        EnemyButton = Scenes.Btn("enemyButton", null, null).gameObject;
        PotionButton = Scenes.Btn("potionButton", null, null).gameObject;
        PotionButton.AddComponent<Potion_Button>();

        for (int i = 0; i < HeroNames.Length; i++)
        {
            // Both forms of each hero are built, but only the single-player one is registered
            // under "Heroes/". Alongside it goes a sprite carrying only the hero's name, under
            // "Avatars/".
            Heroes[i] = Hero<HeroStateMachine>(HeroNames[i]);
            MultiplayerHeroes[i] = Hero<MultiplayerHeroStateMachine>(HeroNames[i]);
            Resources.Register("Heroes/" + HeroNames[i], Heroes[i]);
            Resources.Register("Avatars/" + HeroNames[i], new Sprite { name = HeroNames[i] });
        }

        // Name, HP, ATK and the damage of its strike, region by region.
        Enemy("Bruce", 80, 3, 3);
        Enemy("Wayne", 80, 3, 3);
        Enemy("Popoy", 90, 4, 4);
        Enemy("Basha", 90, 4, 4);
        Enemy("Dark Black", 250, 8, 6);
        Enemy("Jerighost", 120, 6, 5);
        Enemy("Montyghost", 120, 6, 5);
        Enemy("Tachyghost", 130, 7, 5);
        Enemy("Migsyghost", 130, 7, 5);
        Enemy("Boss Tulak", 300, 10, 8);
        Enemy("Cuteboypogitisoy", 400, 12, 8);
        Enemy("Onab", 160, 9, 6);
        Enemy("Otkapmi", 160, 9, 6);
        Enemy("Tengap", 170, 10, 6);
        Enemy("Oblak", 170, 10, 6);
        Enemy("Jomary Blade", 500, 14, 10);
    }

    static GameObject Unit(string name, string tag)
    {
        GameObject g = Scenes.Obj(name);
        g.tag = tag;
        g.AddComponent<Animator>();
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<AudioSource>();
        // Each clip is named after its action, so Host.Show can tell played sounds apart.
        SoungFX sfx = g.AddComponent<SoungFX>();
        sfx.attack = new AudioClip { name = "Attack" };
        sfx.hurt = new AudioClip { name = "Hurt" };
        sfx.dodge = new AudioClip { name = "Dodge" };
        sfx.death = new AudioClip { name = "Death" };
        sfx.skill1 = new AudioClip { name = "Skill1" };
        sfx.skill2 = new AudioClip { name = "Skill2" };
        sfx.skill3 = new AudioClip { name = "Skill3" };
        // Hero and Enemy look this child up by the name "Selector".
        Scenes.Obj("Selector", g.transform);
        return g;
    }

    /// <summary>
    /// Every hero gets the same four attacks: a free attack of 10, then skills of 20, 30 and 15
    /// costing 10, 20 and 30, the last hitting all enemies. All heroes share the one HeroPanel
    /// template.
    /// </summary>
    static GameObject Hero<T>(string name) where T : HeroStateMachine, new()
    {
        GameObject g = Unit(name, "Hero");
        T hsm = g.AddComponent<T>();
        hsm.Selector = g.transform.Find("Selector").gameObject;
        hsm.HeroPanel = HeroPanel;
        hsm.hero = new BaseHero { theName = name };
        hsm.hero.attacks.Add(new BaseAttack { attackName = "Attack", attackDamage = 10 });
        hsm.hero.attacks.Add(new BaseAttack { attackName = "Skill 1", attackDamage = 20, attackCost = 10 });
        hsm.hero.attacks.Add(new BaseAttack { attackName = "Skill 2", attackDamage = 30, attackCost = 20 });
        hsm.hero.attacks.Add(new BaseAttack { attackName = "Skill 3", attackDamage = 15, attackCost = 30, isAOE = true });
        return g;
    }

    static void Enemy(string name, float hp, float atk, float strike)
    {
        GameObject g = Unit(name, "Enemy");
        EnemyStateMachine esm = g.AddComponent<EnemyStateMachine>();
        esm.Selector = g.transform.Find("Selector").gameObject;
        // Only HP and ATK are set on the enemy; its single Strike attack carries the per-enemy
        // damage.
        esm.enemy = new BaseEnemy { theName = name, curHP = hp, curATK = atk };
        esm.enemy.attacks.Add(new BaseAttack { attackName = "Strike", attackDamage = strike });
        // The key must match the "Enemies/" loads in Scenes.Enemy, so an enemy name used there
        // must appear in the list above.
        Resources.Register("Enemies/" + name, g);
    }
}
