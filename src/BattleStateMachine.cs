/*
 * Runs a turn-based battle from Update with two state machines that advance on the same frame.
 * battleStates takes the front HandleTurn of PerformList and hands it to its performer's
 * EnemyStateMachine or HeroStateMachine. HeroInput walks the heroes in HeroesToManage through the
 * command panels. The panel buttons call Input1 to Input7, which either fill HeroChoice and reach
 * DONE, where the choice is queued, or act at once for defend and potions. This class only appends
 * to PerformList and never enters CHECKALIVE, so battleStates is public and has to be moved on
 * from outside after PERFORMACTION.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the battle: takes the actions queued in PerformList one at a time, hands each to its
/// performer, checks who is still alive, and asks the heroes waiting in HeroesToManage for their
/// commands through the battle panels.
/// </summary>
public class BattleStateMachine : MonoBehaviour
{
    public enum PerformAction
    {
        WAIT,
        TAKEACTION,
        PERFORMACTION,
        CHECKALIVE,
        WIN,
        LOSE
    }
    public PerformAction battleStates;

    public enum HeroGUI
    {
        ACTIVATE,
        WAITING,
        DONE
    }
    /// <summary>
    /// ACTIVATE asks the front hero of HeroesToManage for a command, WAITING keeps the panels open
    /// until a button is clicked, and DONE queues HeroChoice on the next Update.
    /// </summary>
    public HeroGUI HeroInput;

    /// <summary>
    /// Only index 0 is ever dispatched, and this class never removes it; it has to leave the list
    /// before battleStates returns to TAKEACTION, or the same action runs again.
    /// </summary>
    public List<HandleTurn> PerformList = new List<HandleTurn>();
    public List<GameObject> HeroesInBattle = new List<GameObject>();
    public List<GameObject> EnemiesInBattle = new List<GameObject>();
    /// <summary>
    /// Heroes waiting for a command, with the one being asked at the front; HeroTurnDone removes
    /// it, and the Input handlers assume the list is not empty.
    /// </summary>
    public List<GameObject> HeroesToManage = new List<GameObject>();

    public GameObject AttackPanel, EnemySelectPanel, SkillPanel, PotionPanel;
    public Transform EnemySpacer, PotionSpacer;
    public GameObject enemyButton, potionButton;
    public Text BattleLog;
    public Transform Terrains;

    /// <summary>
    /// Built anew for each hero in ACTIVATE; Input1, Input2 and Input4 fill it, while Defend and
    /// potions leave it unqueued.
    /// </summary>
    private HandleTurn HeroChoice;
    private bool begun, ended;
    /// <summary>
    /// Button instances made by EnemyButtons and Input6, kept so that a rebuild can destroy the old
    /// ones.
    /// </summary>
    private List<GameObject> enemyBtns = new List<GameObject>();
    private List<GameObject> potionBtns = new List<GameObject>();
    /// <summary>
    /// The newest log lines, at most six (see AddMessage).
    /// </summary>
    private List<string> messages = new List<string>();

    void Start()
    {
        battleStates = PerformAction.WAIT;
        HeroInput = HeroGUI.ACTIVATE;
        ClosePanels();
    }

    void Update()
    {
        if (!begun)
        {
            // Runs on the first Update rather than in Start, and again each frame until it returns
            // true; nothing else happens on those frames, so both state machines start one frame
            // later.
            begun = BeginBattle();
            return;
        }
        // Once won or lost, the late moves of the units change nothing.
        if (ended)
        {
            return;
        }
        switch (battleStates)
        {
            case (PerformAction.WAIT):
                if (PerformList.Count > 0)
                {
                    battleStates = PerformAction.TAKEACTION;
                }
                break;

            case (PerformAction.TAKEACTION):
                // Preconditions: PerformList is not empty, which WAIT checks, and the entry's
                // AttackersGameObject carries the matching state machine component.
                HandleTurn turn = PerformList[0];
                if (turn.Type == "Enemy")
                {
                    // A target that died since the action was queued is replaced by a living hero.
                    if (!HeroesInBattle.Contains(turn.AttackersTarget))
                    {
                        // Random.Range with ints excludes its upper bound, so with 3 heroes the
                        // index is 0, 1 or 2.
                        turn.AttackersTarget = HeroesInBattle[Random.Range(0, HeroesInBattle.Count)];
                    }
                    EnemyStateMachine ESM = turn.AttackersGameObject.GetComponent<EnemyStateMachine>();
                    ESM.HeroToAttack = turn.AttackersTarget;
                    // Setting ACTION hands control to the enemy; from here this class only waits
                    // in PERFORMACTION.
                    ESM.currentState = EnemyStateMachine.TurnState.ACTION;
                }
                else
                {
                    // An AOE action skips the check: its target is null when chosen through
                    // ChooseAttack, and the hero gets every enemy in EnemiesToAttack instead.
                    if (!turn.choosenAttack.isAOE && !EnemiesInBattle.Contains(turn.AttackersTarget))
                    {
                        turn.AttackersTarget = EnemiesInBattle[Random.Range(0, EnemiesInBattle.Count)];
                    }
                    HeroStateMachine HSM = turn.AttackersGameObject.GetComponent<HeroStateMachine>();
                    // The chosen BaseAttack is looked up in the hero's own attacks list, so
                    // attackID is 0 for the basic attack and 1 to 3 for skills; List.IndexOf gives
                    // -1 if the attack is missing and the first index if it appears twice.
                    HSM.attackID = HSM.hero.attacks.IndexOf(turn.choosenAttack);
                    HSM.isAOE = turn.choosenAttack.isAOE;
                    HSM.EnemyToAttack = turn.AttackersTarget;
                    // A copy taken at dispatch time, so enemies removed from EnemiesInBattle later
                    // do not change the list the hero works through.
                    HSM.EnemiesToAttack = new List<GameObject>(EnemiesInBattle);
                    HSM.currentState = HeroStateMachine.TurnState.ACTION;
                }
                battleStates = PerformAction.PERFORMACTION;
                break;

            case (PerformAction.PERFORMACTION):
                // The performer sets WAIT when its action is over.
                break;

            case (PerformAction.CHECKALIVE):
                // Heroes are checked first, so when both sides are empty the battle counts as
                // lost.
                if (HeroesInBattle.Count < 1)
                {
                    battleStates = PerformAction.LOSE;
                }
                else if (EnemiesInBattle.Count < 1)
                {
                    battleStates = PerformAction.WIN;
                }
                else
                {
                    battleStates = PerformAction.WAIT;
                }
                break;

            case (PerformAction.WIN):
            case (PerformAction.LOSE):
                // Makes the ending run once; after it, the early return on ended keeps Update from
                // reaching this point.
                if (!ended)
                {
                    ended = true;
                    foreach (GameObject hero in HeroesInBattle)
                    {
                        // Every surviving hero is parked in WAITING and the command queue is
                        // emptied, so no hero asks for a command after the end.
                        hero.GetComponent<HeroStateMachine>().currentState = HeroStateMachine.TurnState.WAITING;
                    }
                    HeroesToManage.Clear();
                    ClosePanels();
                    EndBattle(battleStates == PerformAction.WIN);
                }
                return;
        }

        // Command input runs on the same frame as the battle step, even while an action is being
        // performed, so heroes can queue commands while others act; it is skipped only before the
        // start, after the end and on the WIN or LOSE frame.
        switch (HeroInput)
        {
            case (HeroGUI.ACTIVATE):
                if (HeroesToManage.Count > 0)
                {
                    // HeroChoice is replaced here, so an unfinished choice belonging to a hero
                    // that left HeroesToManage is dropped.
                    ClosePanels();
                    HeroChoice = new HandleTurn();
                    HeroChoice.AttackersGameObject = HeroesToManage[0];
                    HeroChoice.Attacker = HeroesToManage[0].GetComponent<HeroStateMachine>().hero.theName;
                    HeroChoice.Type = "Hero";
                    HeroesToManage[0].GetComponent<HeroStateMachine>().Selector.SetActive(true);
                    AttackPanel.SetActive(true);
                    HeroInput = HeroGUI.WAITING;
                }
                break;

            case (HeroGUI.WAITING):
                // The hero whose command was asked for died: ask the next one.
                if (!HeroesToManage.Contains(HeroChoice.AttackersGameObject))
                {
                    HeroInput = HeroGUI.ACTIVATE;
                }
                break;

            case (HeroGUI.DONE):
                // Queued one Update after the click that set DONE; HeroTurnDone then moves on to
                // the next hero.
                CollectActions(HeroChoice);
                HeroTurnDone();
                break;
        }
    }

    // Spawns the saved team and the stage's enemies, and shows the stage's terrain.
    protected virtual bool BeginBattle()
    {
        // Runs before TakeUnits, which gathers by tag whatever units are in the scene at that
        // point.
        GameObject.Find("GameManager").GetComponent<GameManager>().BeginBattle();
        string terrain = PlayerPrefs.GetString(DataHelper.currentUser + "BattleTerrain");
        foreach (Transform t in Terrains)
        {
            // Only the terrain children whose name equals the saved value stay active.
            t.gameObject.SetActive(t.name == terrain);
        }
        return TakeUnits();
    }

    protected bool TakeUnits()
    {
        // AddRange appends, so a second call would list each unit twice; FindGameObjectsWithTag
        // returns only active objects.
        HeroesInBattle.AddRange(GameObject.FindGameObjectsWithTag("Hero"));
        EnemiesInBattle.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
        EnemyButtons();
        return true;
    }

    protected virtual void EndBattle(bool won)
    {
        GameManager GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        if (won)
        {
            GM.WinGame();
        }
        else
        {
            GM.LoseGame();
        }
    }

    public void CollectActions(HandleTurn input)
    {
        // Appended at the back, so actions run in the order they were queued, whoever queued them.
        PerformList.Add(input);
    }

    public void AddMessage(string message)
    {
        messages.Add(message);
        // Example: the seventh message pushes out the first, so the log shows messages 2 to 7.
        if (messages.Count > 6)
        {
            messages.RemoveAt(0);
        }
        BattleLog.text = string.Join("\n", messages);
    }

    // One target button for each enemy still in battle.
    public void EnemyButtons()
    {
        foreach (GameObject btn in enemyBtns)
        {
            // Destroy takes effect at the end of the frame, but the list is cleared now so that it
            // holds only the new buttons.
            Destroy(btn);
        }
        enemyBtns.Clear();
        foreach (GameObject enemy in EnemiesInBattle)
        {
            GameObject newButton = Instantiate(enemyButton);
            newButton.GetComponentInChildren<Text>().text = enemy.GetComponent<EnemyStateMachine>().enemy.theName;
            // foreach gives each iteration its own enemy variable, so every button targets its own
            // enemy.
            newButton.GetComponent<Button>().onClick.AddListener(() => Input2(enemy));
            // With false, the button keeps its local position, rotation and scale under
            // EnemySpacer.
            newButton.transform.SetParent(EnemySpacer, false);
            enemyBtns.Add(newButton);
        }
    }

    // Attack: its target is chosen next.
    public void Input1()
    {
        // Index 0 of the hero's attacks is the basic attack.
        ChooseAttack(0);
    }

    // The target of the chosen attack or skill.
    public void Input2(GameObject choosenEnemy)
    {
        HeroChoice.AttackersTarget = choosenEnemy;
        // Only the state changes here; the choice is queued on the next Update, under DONE.
        HeroInput = HeroGUI.DONE;
    }

    // Skill: lists the hero's three skills.
    public void Input3()
    {
        AttackPanel.SetActive(false);
        SkillPanel.SetActive(true);
    }

    // Skill 1 to 3: a skill that hits all enemies needs no target.
    public void Input4(int skill)
    {
        // skill is used directly as the index into attacks, so the skill buttons pass 1 to 3,
        // index 0 being the basic attack.
        ChooseAttack(skill);
    }

    public void Input5()
    {
        // Defend acts at once instead of being queued, and HeroChoice is dropped; the turn passes
        // to the next hero.
        HeroesToManage[0].GetComponent<HeroStateMachine>().Defend();
        HeroTurnDone();
    }

    // Potion: one button for each potion in stock.
    public void Input6()
    {
        foreach (GameObject btn in potionBtns)
        {
            Destroy(btn);
        }
        potionBtns.Clear();
        // FindObjectOfType returns the first active PotionManager; each label reads its count from
        // PlayerPrefs when the panel opens, and GetInt gives 0 for a missing key.
        foreach (BasePotion potion in FindObjectOfType<PotionManager>().Potions)
        {
            GameObject newButton = Instantiate(potionButton);
            newButton.GetComponentInChildren<Text>().text = potion.potionName + " x" + PlayerPrefs.GetInt(DataHelper.currentUser + potion.potionName + "QTY");
            Potion_Button PB = newButton.GetComponent<Potion_Button>();
            PB.potionToUse = potion;
            // PB is declared inside the loop, so each listener calls its own button's
            // Potion_Button.
            newButton.GetComponent<Button>().onClick.AddListener(() => PB.UsePotion());
            newButton.transform.SetParent(PotionSpacer, false);
            potionBtns.Add(newButton);
        }
        AttackPanel.SetActive(false);
        PotionPanel.SetActive(true);
    }

    public void Input7(BasePotion potion)
    {
        // The potion works at once, without being queued, and its stored count drops by one, so 3
        // becomes 2.
        HeroesToManage[0].GetComponent<HeroStateMachine>().UsePotion(potion.hpRegen, potion.mpRegen);
        PlayerPrefs.SetInt(DataHelper.currentUser + potion.potionName + "QTY", PlayerPrefs.GetInt(DataHelper.currentUser + potion.potionName + "QTY") - 1);
        HeroTurnDone();
    }

    void ChooseAttack(int attackID)
    {
        // Requires a front hero in HeroesToManage and an attackID inside its attacks list;
        // otherwise the indexing throws.
        HeroChoice.choosenAttack = HeroesToManage[0].GetComponent<HeroStateMachine>().hero.attacks[attackID];
        if (HeroChoice.choosenAttack.isAOE)
        {
            // An AOE attack leaves AttackersTarget null and goes straight to DONE.
            HeroInput = HeroGUI.DONE;
        }
        else
        {
            AttackPanel.SetActive(false);
            SkillPanel.SetActive(false);
            EnemySelectPanel.SetActive(true);
        }
    }

    void HeroTurnDone()
    {
        // The selector is turned off before RemoveAt, while index 0 is still this hero.
        HeroesToManage[0].GetComponent<HeroStateMachine>().Selector.SetActive(false);
        HeroesToManage.RemoveAt(0);
        ClosePanels();
        HeroInput = HeroGUI.ACTIVATE;
    }

    void ClosePanels()
    {
        AttackPanel.SetActive(false);
        EnemySelectPanel.SetActive(false);
        SkillPanel.SetActive(false);
        PotionPanel.SetActive(false);
    }
}
