/*
 * Plays stage 1's battle through the battle UI and checks the damage, healing, mana and rewards
 * that follow. StartBattle sets up a fresh account with one potion and a one-Knight team and
 * enters the battle. WaitTurn polls until the attack panel shows that the hero may act. The last
 * test skips the UI: it fills the turn queue by hand, kills an enemy and checks that its targets
 * and turns are cleaned up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : Play
{
    const string Panel = "BattleCanvas/AttackPanel";

    // A new user with one Knight in the team and one health potion, at stage 1's battle.
    void StartBattle(string user)
    {
        Login(user);
        // Set before New Game so that the battle's potion list holds exactly one health potion.
        PlayerPrefs.SetInt(user + "HealthPotionQTY", 1);
        Do("click Canvas/PlayerMenu/NewGame", "wait 0.1", "click Canvas/CharacterPanel/Heroes/#0", "click Canvas/CharacterPanel/SaveTeam",
           "click Canvas/HiddenForestPanel/Stage1", "click Canvas/ConfirmationPrompt/Accept", "wait 0.1");
    }

    void WaitTurn()
    {
        // Up to 100 waits of half a second, so a turn that takes longer than about 50 seconds
        // fails the assert below.
        for (int i = 0; i < 100 && !Find(Panel).activeSelf; i++)
        {
            Do("wait 0.5");
        }
        Assert.True(Find(Panel).activeSelf);
    }

    static HeroStateMachine Knight()
    {
        return Get<HeroStateMachine>("Knight");
    }

    static float HP(string enemy)
    {
        return Get<EnemyStateMachine>(enemy).enemy.curHP;
    }

    [Fact]
    public void ABattleWonWithEveryCommandPaysAndOpensTheNextStage()
    {
        StartBattle("max");
        // Starting at 50 XP lets this win's reward lift the Knight to 100 XP, which the level-up
        // asserts at the end rely on.
        PlayerPrefs.SetFloat("maxKnightCurXP", 50);
        WaitTurn();
        Do("click " + Panel + "/Attack", "click BattleCanvas/EnemySelectPanel/Enemies/#0");
        WaitTurn();
        // Enemies start at 80 HP; one Attack takes 25, and the clip plays at volume 0.5.
        Assert.Equal(80 - 25, HP("Bruce"));
        Assert.Contains(Get<AudioSource>("Knight").played, p => p.clip.name == "Attack" && p.volume == 0.5f);

        Do("click " + Panel + "/Defend");
        Assert.True(Knight().isDefending);
        WaitTurn();
        float hp = Knight().hero.curHP;
        Do("click " + Panel + "/Potion");
        Assert.Equal("HealthPotion x1", Get<Text>("BattleCanvas/PotionPanel/Potions/#0/Text").text);
        Do("click BattleCanvas/PotionPanel/Potions/#0");
        // The potion heals 50, capped at the Knight's maximum of 200, and using the only potion
        // leaves the saved count at 0 and the potion list empty.
        Assert.Equal(System.Math.Min(200, hp + 50), Knight().hero.curHP);
        Assert.Equal(0, PlayerPrefs.GetInt("maxHealthPotionQTY"));
        Assert.Empty(Object.FindObjectOfType<PotionManager>().Potions);

        WaitTurn();
        Do("click " + Panel + "/Skill", "click BattleCanvas/SkillPanel/Skill1", "click BattleCanvas/EnemySelectPanel/Enemies/#1");
        WaitTurn();
        Assert.Equal(80 - 35, HP("Wayne"));
        // Skill1 deals 35 to the chosen enemy (#1) and costs 10 of the Knight's 150 MP.
        Assert.Equal(150 - 10, Knight().hero.curMP);
        // Skill3 takes no target: it hits both enemies for 30 each, and the Knight's HP must fall
        // below 200.
        Do("click " + Panel + "/Skill", "click BattleCanvas/SkillPanel/Skill3");
        WaitTurn();
        Assert.Equal(80 - 25 - 30, HP("Bruce"));
        Assert.Equal(80 - 35 - 30, HP("Wayne"));
        Assert.True(Knight().hero.curHP < 200);

        // Attacks enemy #0 until the battle manager reaches WIN; the 5-second wait after each
        // attack lets the turn finish before polling again.
        while (Get<BattleStateMachine>("BattleManager").battleStates != BattleStateMachine.PerformAction.WIN)
        {
            WaitTurn();
            Do("click " + Panel + "/Attack", "click BattleCanvas/EnemySelectPanel/Enemies/#0", "wait 5");
        }
        Do("wait 15");
        Assert.Contains("YOU WIN", Get<Text>("GameResultPanel/result").text);
        // Winning pays 300 gold (1000 to 1300) and brings XP from 50 to 100, which gives level 2,
        // 250 base HP and 17 base ATK.
        Assert.Equal(1300, PlayerPrefs.GetInt("maxMyGold"));
        Assert.Equal(100, PlayerPrefs.GetFloat("maxKnightCurXP"));
        Assert.Equal(2, PlayerPrefs.GetInt("maxKnightCurLvl"));
        Assert.Equal(250, PlayerPrefs.GetFloat("maxKnightBaseHP"));
        Assert.Equal(17, PlayerPrefs.GetFloat("maxKnightBaseATK"));
        // The XP bar of the first hero in the result panel is compared to full to within two
        // decimal places.
        Assert.Equal(1f, Get<Image>("GameResultPanel/Stats/#0/XP/XPStatus").fillAmount, 2);

        Do("click GameResultPanel/Continue", "wait 0.1");
        Assert.True(Get<Button>("Canvas/HiddenForestPanel/Stage2").interactable);
    }

    [Fact]
    public void ALostBattlePaysNothing()
    {
        StartBattle("ned");
        // Base HP is lowered after the battle scene has loaded, so the scene is opened again to
        // start the battle with a one-HP Knight.
        PlayerPrefs.SetFloat("nedKnightBaseHP", 1);
        Open("BattleGrounds");
        Do("wait 20");
        Assert.True(Get<HeroPanelStats>("BattleCanvas/HeroPanel/HeroPanelSpacer/#0").DeadStamp.gameObject.activeSelf);
        Assert.Contains("YOU LOSE", Get<Text>("GameResultPanel/result").text);
        Do("wait 10");
        // A loss leaves gold at 1000, XP at 0 and stage 2 still locked.
        Assert.Equal(1000, PlayerPrefs.GetInt("nedMyGold"));
        Assert.Equal(0, PlayerPrefs.GetFloat("nedKnightCurXP"));
        Assert.Equal(0, PlayerPrefs.GetInt("nedUnlockLevel0"));
    }

    [Fact]
    public void ADeadEnemyLeavesTheTargetsAndItsTurns()
    {
        StartBattle("ola");
        BattleStateMachine bsm = Get<BattleStateMachine>("BattleManager");
        GameObject bruce = Find("Bruce"), wayne = Find("Wayne");
        // Three turns are queued by hand: the Knight's first attack on the second enemy, the first
        // enemy's attack, and a Knight turn aimed at the first enemy.
        bsm.PerformList.Add(new HandleTurn { Type = "Hero", AttackersGameObject = Find("Knight"), AttackersTarget = wayne, choosenAttack = Knight().hero.attacks[0] });
        bsm.PerformList.Add(new HandleTurn { Type = "Enemy", AttackersGameObject = bruce, AttackersTarget = Find("Knight") });
        bsm.PerformList.Add(new HandleTurn { Type = "Hero", AttackersGameObject = Find("Knight"), AttackersTarget = bruce });
        bsm.battleStates = BattleStateMachine.PerformAction.PERFORMACTION;
        // 500 damage is far above the enemy's 80 HP, so it dies while the queued turns still name
        // it.
        bruce.GetComponent<EnemyStateMachine>().TakeDamage(500);
        Do("scene");

        Assert.Equal("DeadEnemy", bruce.tag);
        // Only the second enemy stays in battle and in the target buttons; of the three queued
        // turns two remain, and the one at index 1 now aims at the second enemy.
        Assert.Equal(new[] { wayne }, bsm.EnemiesInBattle);
        Assert.Equal(2, bsm.PerformList.Count);
        Assert.Equal(wayne, bsm.PerformList[1].AttackersTarget);
        Assert.Equal(new[] { "Wayne" }, Find("BattleCanvas/EnemySelectPanel/Enemies").transform.Cast<Transform>().Select(b => b.GetComponentInChildren<Text>().text));
    }
}
