/*
 * Runs one battle scene's setup and its reward screen. BeginBattle collects the tagged spawn
 * points, loads the hero and enemy prefabs named in per-user PlayerPrefs keys, builds an XP panel
 * for each hero and places each prefab at the spawner with the same index. WinGame or LoseGame
 * sets the reward amounts and starts a coroutine that shows the result panel after a delay. After
 * a win, Update counts gold up one unit per frame and saves it, then counts XP the same way and
 * saves each hero's XP and any level-up stats. Start must run before WinGame, because WinGame uses
 * the battle manager that Start caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class GameManager : MonoBehaviour
{
    public GameObject heroStat;
    public int levelToUnlock;   // Level to unlock war map
    public Text MyGoldText;
    public Transform Spacer;

    /// <summary>
    /// expPrice is the XP each hero receives. claimedExp rises by one per frame toward it, while
    /// aliasExp falls and is shown as the reward still to be counted.
    /// </summary>
    public float expPrice;
    public float claimedExp, aliasExp;
    public int goldPrice;   // GOLD to be claimed
    public int claimedGold, aliasGold;  // GOLD should be claimed but temporal
    /// <summary>
    /// Gold is counted first. When it finishes, Update turns isClaimingExp on, so XP counting
    /// starts only once gold is done.
    /// </summary>
    public bool isClaimingGold;
    public bool isClaimingExp;

    private BattleStateMachine BSM;    // Call BattleManager

    public soundsManager SM;

    /// <summary>
    /// Heroes and Enemies hold prefabs loaded from Resources, not the spawned instances. HeroStats
    /// holds the panels built from Heroes.
    /// </summary>
    public List<GameObject> Heroes = new List<GameObject>();
    public List<GameObject> Enemies = new List<GameObject>();
    public List<GameObject> HeroSpawner = new List<GameObject>();
    public List<GameObject> EnemySpawner = new List<GameObject>();
    public List<GameObject> HeroStats = new List<GameObject>();

    public void BeginBattle()
    {
        // Spawners are matched to prefabs by list position, so the scene needs at least as many
        // tagged spawners as heroes or enemies loaded.
        HeroSpawner.AddRange(GameObject.FindGameObjectsWithTag("herospawner"));
        EnemySpawner.AddRange(GameObject.FindGameObjectsWithTag("enemyspawner"));
        LoadYourHeroes();
        LoadYourEnemies();
    }

    private void LoadYourHeroes()
    {
        // The count and each name come from keys prefixed with the current user. A missing count
        // key reads as zero, so nothing is loaded.
        for (int i = 0; i < PlayerPrefs.GetInt(DataHelper.currentUser + "NumberOfSelected"); i++)
        {
            Heroes.Add(Resources.Load<GameObject>("Heroes/" + PlayerPrefs.GetString(DataHelper.currentUser + "SelectedHero" + i)));
        }
        // Panels are built from the prefabs before spawning. Each panel keeps a reference to its
        // hero prefab, and Update uses that hero's name to find the saved XP keys.
        CreateHeroStat();
        SpawnHero();
    }

    private void LoadYourEnemies()
    {
        for (int i = 0; i < PlayerPrefs.GetInt(DataHelper.currentUser + "NumberOfEnemies"); i++)
        {
            Enemies.Add(Resources.Load<GameObject>("Enemies/" + PlayerPrefs.GetString(DataHelper.currentUser + "EnemyToBattle" + i)));
        }
        SpawnEnemy();
    }

    private void SpawnHero()
    {
        for (int i = 0; i < Heroes.Count; i++)
        {
            // Hero i is placed at spawner i's position and rotation, so the third selected hero
            // spawns at HeroSpawner[2].
            Instantiate(Heroes[i], HeroSpawner[i].transform.position, HeroSpawner[i].transform.rotation);
        }
    }

    private void SpawnEnemy()
    {
        for (int i = 0; i < Enemies.Count; i++)
        {
            Instantiate(Enemies[i], EnemySpawner[i].transform.position, EnemySpawner[i].transform.rotation);
        }
    }


    public void returnToWorld()
    {
        SceneManager.LoadScene("World");
    }

    // Use this for initialization
    void Start()
    {
        // This is the level index that win() marks as unlocked.
        levelToUnlock = PlayerPrefs.GetInt(DataHelper.currentUser + "LevelToUnlock");
        // Both lookups are by exact object name in the loaded scene.
        SM = GameObject.Find("soundsManager").GetComponent<soundsManager>();
        BSM = GameObject.Find("BattleManager").GetComponent<BattleStateMachine>();
        isClaimingGold = false;
        isClaimingExp = false;
        UpdateGold();
    }

    // Update is called once per frame
    void Update()
    {
        if (isClaimingGold)
        {
            // Each frame moves one unit from the displayed remainder to the claimed amount. With
            // goldPrice 900, counting takes 900 frames.
            aliasGold--;
            claimedGold++;
            // The label shows saved gold plus the part claimed so far, so gold is written to
            // PlayerPrefs only once, on the last step.
            MyGoldText.text = (PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") + claimedGold).ToString();
            if (claimedGold >= goldPrice)
            {
                // Clamping makes the saved amount exactly goldPrice, even if the counter went past
                // it.
                claimedGold = goldPrice; //ending
                PlayerPrefs.SetInt(DataHelper.currentUser + "MyGold", PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") + claimedGold);
                isClaimingGold = false;
                isClaimingExp = true;
                aliasGold = 0;
            }
        }
        if (isClaimingExp)
        {
            aliasExp--;
            claimedExp++;
            foreach (GameObject x in HeroStats)
            {
                // Each frame raises every panel's bar by one XP as a fraction of that hero's
                // BaseXP. With BaseXP 100 and expPrice 50, the bar rises 0.01 per frame, or 0.5
                // over the 50 frames.
                x.transform.Find("XP").transform.Find("XPStatus").gameObject.GetComponent<Image>().fillAmount += 1 / PlayerPrefs.GetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "BaseXP");
                // The label shows fill × BaseXP over BaseXP. The "#" format prints nothing for a
                // zero value.
                x.transform.Find("XP").transform.Find("XPtxt").gameObject.GetComponent<Text>().text = (x.transform.Find("XP").transform.Find("XPStatus").gameObject.GetComponent<Image>().fillAmount * PlayerPrefs.GetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "BaseXP")).ToString("#") + "/" + PlayerPrefs.GetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "BaseXP").ToString("#");
                // The check is inside the loop, so on the frame the target is reached, every
                // panel's hero gets expPrice added to CurXP. isClaimingExp is then cleared, which
                // stops counting from the next frame.
                if (claimedExp >= expPrice)
                {
                    claimedExp = expPrice; // ending
                    PlayerPrefs.SetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "CurXP", PlayerPrefs.GetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "CurXP") + claimedExp);
                    // Reaching BaseXP raises the level by one and adds 100 to BaseXP, 2 to ATK, 50
                    // to HP and 25 to MP. For example, a BaseXP of 100 becomes 200.
                    if (PlayerPrefs.GetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "CurXP") >= PlayerPrefs.GetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "BaseXP"))
                    {
                        PlayerPrefs.SetInt(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "CurLvl", PlayerPrefs.GetInt(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "CurLvl") + 1);
                        PlayerPrefs.SetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "BaseXP", PlayerPrefs.GetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "BaseXP") + 100);
                        PlayerPrefs.SetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "BaseATK", PlayerPrefs.GetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "BaseATK") + 2);
                        PlayerPrefs.SetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "BaseHP", PlayerPrefs.GetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "BaseHP") + 50);
                        PlayerPrefs.SetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "BaseMP", PlayerPrefs.GetFloat(DataHelper.currentUser + (x.GetComponent<HeroStat>().Hero.GetComponent<HeroStateMachine>().hero.theName) + "BaseMP") + 25);
                    }
                    isClaimingExp = false;
                }
            }
        }
        // Both reward labels are rewritten every frame from the remaining counts, so they follow
        // the count-down while claiming.
        GameObject.Find("GameResultPanel").transform.Find("goldreward").GetComponent<Text>().text = aliasGold.ToString("#");
        GameObject.Find("GameResultPanel").transform.Find("expreward").GetComponent<Text>().text = aliasExp.ToString("#");
    }

    public void WinGame()	//Demostrate the winning stats in GameResultPanel And calculate stats in GameManager Script
    {
        // Gold is 300 for each entry in BSM.HeroesInBattle, so two heroes earn 600. XP is a flat
        // 50 for each hero.
        goldPrice = 300 * BSM.HeroesInBattle.Count;
        expPrice = 50;
        aliasGold = goldPrice;
        aliasExp = expPrice;
        GameObject.Find("GameResultPanel").transform.Find("result").GetComponent<Text>().text = "<color=aqua>YOU WIN THE BATTLE</color>";
        StartCoroutine(win());
    }

    public void LoseGame()
    {
        // The displayed remainders take the previous prices before both are set to zero. lose()
        // never sets a claiming flag, so no gold or XP is saved.
        aliasGold = goldPrice;
        aliasExp = expPrice;
        goldPrice = 0;
        expPrice = 0;
        GameObject.Find("GameResultPanel").transform.Find("result").GetComponent<Text>().text = "<color=lime>YOU LOSE THE BATTLE</color>";
        StartCoroutine(lose());
    }
    IEnumerator win()	//Demostrate the winning stats in GameResultPanel And calculate stats in GameManager Script
    {
        // The first wait delays the result screen. The second gives the panel's show animation
        // time to play before counting starts.
        yield return new WaitForSeconds(2);
        SM.PlayWin();
        GameObject.Find("GameResultPanel").GetComponent<Animator>().SetBool("IsShowing", true);
        yield return new WaitForSeconds(3);
        isClaimingGold = true;
        // The unlock flag is written when counting begins, not when it finishes.
        PlayerPrefs.SetInt(DataHelper.currentUser + "UnlockLevel" + levelToUnlock, 1); //Unlock the new level after winning
        // Rebuilding the panels reloads level and XP from PlayerPrefs, so the bars start from the
        // values saved before this reward.
        UpdateHeroStat();
    }

    private void UpdateHeroStat()
    {
        foreach (GameObject x in HeroStats)
        {
            // Destroy takes effect at the end of the frame. Clearing the list right away stops
            // Update from reaching the old panels.
            Destroy(x);
        }
        HeroStats.Clear();
        CreateHeroStat();
    }

    private void UpdateGold()
    {
        MyGoldText.text = PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold").ToString();
    }
    IEnumerator lose()	//Demonstrate you has lose to Enemy
    {
        yield return new WaitForSeconds(2);
        SM.PlayLose();
        GameObject.Find("GameResultPanel").GetComponent<Animator>().SetBool("IsShowing", true);
        yield return new WaitForSeconds(3);
        // LoseGame has already set both prices to zero, so both claimed counters become zero.
        claimedGold = goldPrice;
        claimedExp = expPrice;
    }

    public void CreateHeroStat()
    {
        foreach (GameObject x in Heroes)
        {
            GameObject HS = Instantiate(heroStat);
            Text TXT_LVL = HS.transform.Find("Level").gameObject.GetComponent<Text>();
            Image IMG_ICON = HS.transform.Find("Icon").gameObject.GetComponent<Image>();
            // The icon sprite is loaded from Avatars by hero name, so each hero needs a sprite
            // with the same name there.
            IMG_ICON.sprite = Resources.Load<Sprite>("Avatars/" + x.GetComponent<HeroStateMachine>().hero.theName);
            TXT_LVL.text = "Lvl " + PlayerPrefs.GetInt(
                    DataHelper.currentUser +
                    (x.GetComponent<HeroStateMachine>().hero.theName) +
                    "CurLvl"
                );
            Text TXT_XP = HS.transform.Find("XP").transform.Find("XPtxt").gameObject.GetComponent<Text>();
            Image IMG_XP = HS.transform.Find("XP").transform.Find("XPStatus").gameObject.GetComponent<Image>();
            // The fill is CurXP divided by BaseXP. For example, 30 and 100 give 0.3 and the label
            // "30/100".
            IMG_XP.fillAmount = PlayerPrefs.GetFloat(
                    DataHelper.currentUser +
                    (x.GetComponent<HeroStateMachine>().hero.theName) +
                    "CurXP"
                ) / PlayerPrefs.GetFloat(
                    DataHelper.currentUser +
                    (x.GetComponent<HeroStateMachine>().hero.theName) +
                    "BaseXP"
                );
            TXT_XP.text = PlayerPrefs.GetFloat(
                    DataHelper.currentUser +
                    (x.GetComponent<HeroStateMachine>().hero.theName) +
                    "CurXP"
                ).ToString("#") + "/" + PlayerPrefs.GetFloat(
                    DataHelper.currentUser +
                    (x.GetComponent<HeroStateMachine>().hero.theName) +
                    "BaseXP"
                ).ToString("#");
            // Passing false keeps the panel's local layout values instead of preserving its world
            // position when it is placed under Spacer.
            HS.transform.SetParent(Spacer, false);
            HS.GetComponent<HeroStat>().Hero = x;
            HeroStats.Add(HS);
        }
    }
}
