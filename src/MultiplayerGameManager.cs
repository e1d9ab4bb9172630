/*
 * Runs the end-of-battle flow for a multiplayer match. BeginBattle gathers tagged heroes and
 * enemies. WinGame or LoseGame sets the reward amounts, writes the result banner and starts a
 * coroutine that shows the result panel and rebuilds one stat card per hero in battle. After a
 * win, Update counts the gold reward up one unit per frame and saves it, then counts experience
 * into every card's XP bar. It saves experience and any level-up to PlayerPrefs under keys built
 * from the current user and the hero's name, which it reads through each card's link to its hero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class MultiplayerGameManager : MonoBehaviour
{
    /// <summary>
    /// HeroStats holds the cards built by CreateHeroStat, and Update walks it every frame while
    /// experience is being claimed.
    /// </summary>
    public List<GameObject> Heroes, Enemies, HeroStats;
    public GameObject heroStat;
    public int levelToUnlock;

    public Text MyGoldText;

    public Transform Spacer;

    /// <summary>
    /// Experience reward: expPrice is the total to grant, claimedExp counts up toward it by one per
    /// frame, and aliasExp counts down as the remaining figure shown on the panel.
    /// </summary>
    public float expPrice;
    public float claimedExp;
    public float aliasExp;

    /// <summary>
    /// Gold reward, counted the same way as experience: goldPrice is the total, claimedGold rises
    /// toward it and aliasGold falls for display.
    /// </summary>
    public int goldPrice;
    public int claimedGold;
    public int aliasGold;

    /// <summary>
    /// The flags run in sequence: finishing the gold count switches on the experience count, which
    /// switches itself off once its total is reached.
    /// </summary>
    public bool isClaimingGold;
    public bool isClaimingExp;

    private MultiplayerBattleStateMachine BSM;
    public soundsManager SM;

    public MultiplayerGameManager()
    {
        Heroes = new List<GameObject>();
        Enemies = new List<GameObject>();
        HeroStats = new List<GameObject>();
    }

    /// <summary>
    /// AddRange appends, so calling this twice lists each tagged object twice.
    /// </summary>
    public void BeginBattle()
    {
        LoadYourHeroes();
        LoadYourEnemies();
    }

    void LoadYourHeroes()
    {
        Heroes.AddRange(GameObject.FindGameObjectsWithTag("Hero"));
    }
    void LoadYourEnemies()
    {
        Enemies.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
    }

    public void returnToWorld()
    {
        SceneManager.LoadScene("World");

    }

    // Start is called before the first frame update
    void Start()
    {
        levelToUnlock = PlayerPrefs.GetInt(DataHelper.currentUser + "LevelToUnlock");
        SM = GameObject.Find("soundsManager").GetComponent<soundsManager>();
        // BSM supplies HeroesInBattle for the win reward; both lookups throw if the named objects
        // are not in the scene.
        BSM = GameObject.Find("BattleManager").GetComponent<MultiplayerBattleStateMachine>();

        isClaimingGold = false;
        isClaimingExp = false;
        UpdateGold();

    }

    // Update is called once per frame
    void Update()
    {
        // Advances the gold reward by one per frame; with three heroes goldPrice is 300, so the
        // count takes 300 frames while the label shows saved gold plus the amount claimed so far.
        if (isClaimingGold == true)
        {
            aliasGold = aliasGold - 1;
            claimedGold = claimedGold + 1;

            MyGoldText.text = (PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") + claimedGold).ToString();

            if (claimedGold >= goldPrice)
            {
                // Clamping before the save makes exactly goldPrice the amount added to stored
                // gold.
                claimedGold = goldPrice;

                PlayerPrefs.SetInt(DataHelper.currentUser + "MyGold", PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") + claimedGold);

                isClaimingGold = false;
                // Hands over to the experience count, so the two rewards never count at the same
                // time.
                isClaimingExp = true;
                aliasGold = 0;
            }
        }

        if (isClaimingExp == true)
        {
            aliasExp = aliasExp - 1;
            claimedExp = claimedExp + 1;

            foreach (GameObject heroStat in HeroStats)
            {
                // Moves the bar by one XP unit as a fraction of BaseXP each frame; with BaseXP 100
                // the fill rises 0.01 per frame, 0.25 over the 25-frame win reward. BaseXP must be
                // nonzero.
                heroStat.transform.Find("XP").transform.Find("XPStatus").gameObject.GetComponent<Image>().fillAmount += 1.0f / PlayerPrefs.GetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseXP");

                // The number is derived back from the fill, so the text always matches the bar.
                heroStat.transform.Find("XP").transform.Find("XPtxt").gameObject.GetComponent<Text>().text = (heroStat.transform.Find("XP").transform.Find("XPStatus").gameObject.GetComponent<Image>().fillAmount * PlayerPrefs.GetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseXP")).ToString("#") + "/" + (PlayerPrefs.GetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseXP")).ToString("#");

                // The check does not depend on the card, so once the total is reached every card
                // saves its hero's experience in the same frame.
                if (claimedExp >= expPrice)
                {
                    claimedExp = expPrice;

                    PlayerPrefs.SetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "CurXP", PlayerPrefs.GetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "CurXP") + claimedExp);
                    // A level-up raises level by one, the XP threshold by 100, attack by 2, HP by
                    // 50 and MP by 25; CurXP is kept as saved.
                    if (PlayerPrefs.GetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "CurXP") >= PlayerPrefs.GetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseXP"))
                    {
                        PlayerPrefs.SetInt(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "CurLvl", PlayerPrefs.GetInt(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "CurLvl") + 1);
                        PlayerPrefs.SetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseXP", PlayerPrefs.GetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseXP") + 100);
                        PlayerPrefs.SetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseATK", PlayerPrefs.GetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseATK") + 2);
                        PlayerPrefs.SetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseHP", PlayerPrefs.GetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseHP") + 50);
                        PlayerPrefs.SetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseMP", PlayerPrefs.GetFloat(DataHelper.currentUser + heroStat.GetComponent<HeroStat>().Hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseMP") + 25);
                    }

                    // Clearing the flag does not stop the foreach, so the remaining cards are
                    // still saved this frame; from the next frame the block is skipped.
                    isClaimingExp = false;
                }
            }
            
        }

        // Runs every frame whatever the state, so GameResultPanel must be active for
        // GameObject.Find to return it, or these lines throw.
        GameObject.Find("GameResultPanel").transform.Find("goldreward").GetComponent<Text>().text = aliasGold.ToString("#");
        GameObject.Find("GameResultPanel").transform.Find("expreward").GetComponent<Text>().text = aliasExp.ToString("#");
    }

    public void WinGame()
    {
        // Gold scales with the party at 100 per hero in HeroesInBattle, so 4 heroes give 400;
        // experience is a flat 25.
        goldPrice = 100 * BSM.HeroesInBattle.Count;
        expPrice = 25f;

        aliasGold = goldPrice;
        aliasExp = expPrice;

        GameObject.Find("GameResultPanel").transform.Find("result").GetComponent<Text>().text = "<color=aqua>YOU WIN THE BATTLE</color>";
        
        StartCoroutine(win());
    }

    public void LoseGame()
    {
        // The aliases take the prices as they stand before zeroing, so the panel shows whatever
        // values were set earlier, while the rewards themselves become zero.
        aliasGold = goldPrice;
        aliasExp = expPrice;
        goldPrice = 0;
        expPrice = 0;
        GameObject.Find("GameResultPanel").transform.Find("result").GetComponent<Text>().text = "<color=lime>YOU LOSE THE BATTLE</color>";
        
        StartCoroutine(lose());
    }

    IEnumerator win()
    {
        
        // The first delay lets the result banner show before the panel animates in; the second
        // lets the panel finish before the count starts.
        yield return new WaitForSeconds(2f);
        SM.PlayWin();
        GameObject.Find("GameResultPanel").GetComponent<Animator>().SetBool("IsShowing", true);
        yield return new WaitForSeconds(3f);
        // Cards are rebuilt from saved values, and Update moves their bars from the next frame on.
        isClaimingGold = true;
        UpdateHeroStat();
    }

    void UpdateHeroStat()
    {
        // Destroying the old cards first keeps repeat calls from stacking duplicate cards under
        // Spacer.
        foreach (GameObject hero in HeroStats)
        {
            Destroy(hero);
        }
        HeroStats.Clear();

        CreateHeroStat();
    }

    void UpdateGold()
    {
        MyGoldText.text = PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold").ToString();
    }

    IEnumerator lose()
    {
        
        yield return new WaitForSeconds(2f);
        SM.PlayLose();
        GameObject.Find("GameResultPanel").GetComponent<Animator>().SetBool("IsShowing", true);
        yield return new WaitForSeconds(3f);
        // No claiming flag is set on a loss, so nothing is counted or saved; setting the claimed
        // values to the zeroed prices only lines the counters up.
        claimedGold = goldPrice;
        claimedExp = expPrice;
        UpdateHeroStat();
    }

    public void CreateHeroStat()
    {
        // Reads HeroesInBattle from whichever MultiplayerBattleStateMachine Unity finds, not from
        // the cached BSM field.
        foreach (GameObject hero in FindObjectOfType<MultiplayerBattleStateMachine>().HeroesInBattle)
        {
            GameObject stat = Instantiate(heroStat);
            Text level = stat.transform.Find("Level").gameObject.GetComponent<Text>();
            Image icon = stat.transform.Find("Icon").gameObject.GetComponent<Image>();
            
            icon.sprite = Resources.Load<Sprite>("Avatars/" + hero.GetComponent<MultiplayerHeroStateMachine>().theName);

            level.text = "Lvl " + PlayerPrefs.GetInt(DataHelper.currentUser + hero.GetComponent<MultiplayerHeroStateMachine>().theName + "CurLvl");

            Text XPtxt = stat.transform.Find("XP").transform.Find("XPtxt").gameObject.GetComponent<Text>();
            Image XP = stat.transform.Find("XP").transform.Find("XPStatus").gameObject.GetComponent<Image>();

            // The bar starts at the saved fraction CurXP/BaseXP, so 30 of 100 gives 0.3, and
            // Update adds to that.
            XP.fillAmount = PlayerPrefs.GetFloat(DataHelper.currentUser + hero.GetComponent<MultiplayerHeroStateMachine>().theName + "CurXP") / PlayerPrefs.GetFloat(DataHelper.currentUser + hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseXP");
            XPtxt.text = PlayerPrefs.GetFloat(DataHelper.currentUser + hero.GetComponent<MultiplayerHeroStateMachine>().theName + "CurXP").ToString("#") + "/" + PlayerPrefs.GetFloat(DataHelper.currentUser + hero.GetComponent<MultiplayerHeroStateMachine>().theName + "BaseXP").ToString("#");

            // Passing false keeps the prefab's local layout under Spacer instead of its world
            // position.
            stat.transform.SetParent(Spacer, false);
            // Update relies on this link to build each hero's PlayerPrefs keys.
            stat.GetComponent<HeroStat>().Hero = hero;

            HeroStats.Add(stat);
        
        }
    }

    public void ReturnToLobby()
    {
        SceneManager.LoadScene("MultiplayerLobby");
    }
}
