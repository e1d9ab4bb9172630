/*
 * Runs one hero through a timed battle turn. Each frame a cooldown fills the hero panel's progress
 * bar. When it is full, the hero adds itself once to BSM.HeroesToManage and then waits until its
 * state is set to ACTION or until Defend or UsePotion runs. ACTION starts a coroutine that walks
 * the hero to the target, deals damage using the first entry of BSM.PerformList, walks back,
 * removes that entry and restarts the cooldown. Start reads the hero's stats from PlayerPrefs and
 * builds the HUD panel that UpdateHeroPanel refreshes after hits, potions and mana use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HeroStateMachine : MonoBehaviour {
    public GameObject Selector;
    /// <summary>
    /// Single-target victim used when isAOE is false. It is never assigned in this class, while
    /// EnemiesToAttack is what DoDamageAOE walks through.
    /// </summary>
    public GameObject EnemyToAttack;
    public List<GameObject> EnemiesToAttack = new List<GameObject>();
    /// <summary>
    /// Holds the panel prefab until CreateHeroPanel replaces it with the instantiated copy.
    /// </summary>
    public GameObject HeroPanel;

    private BattleStateMachine BSM;
	public BaseHero hero;
    public string originalName;

	/// <summary>
	/// PROCESSING fills the cooldown; ADDTOLIST lasts a single frame; WAITING idles; ACTION runs
	/// TimeForAction; DEAD does one-time cleanup. SELECT is never set in this class.
	/// </summary>
	public enum TurnState
    {
        PROCESSING,
        ADDTOLIST,
        WAITING,
        SELECT,
        ACTION,
        DEAD
    }
	public TurnState currentState;

	//for the progress bar
	private float cur_cooldown = 5;
	/// <summary>
	/// Fill ratio is cur_cooldown / max_cooldown, so a cooldown of 2.5 shows a half-full bar. The
	/// starting value of 5 above is overwritten in Start.
	/// </summary>
	private float max_cooldown = 5;




	// TIMER
	public Image ProgressBar;

	// TIMER
	private bool actionStarted = false;

    //for animation
    private Vector3 startPosition;
    /// <summary>
    /// Speed in world units per second; it is multiplied by Time.deltaTime, so each frame's step
    /// stays the same size in time regardless of frame rate.
    /// </summary>
    private float animSpeed = 2f;
    /// <summary>
    /// Makes the DEAD cleanup run only once. After it is cleared, Update returns early while the
    /// state stays DEAD.
    /// </summary>
    private bool alive = true;

    //our stats
    private HeroPanelStats stats;

    // this gameObject Hero Spacing
    public Transform HeroPanelSpacer;

    public Animator _Anim; // animator
    /// <summary>
    /// DoDamage and DoDamageAOE play an animation only for values 0 to 3. Any other value still
    /// deals damage and spends mana, but without an animation.
    /// </summary>
    public int attackID; // check the attack has been choosen to play right animation
    public bool isAOE; // is AOE attack
    /// <summary>
    /// Consumed by the next TakeDamage, which absorbs that one hit and clears the flag.
    /// </summary>
    public bool isDefending; // for defending bool animation

    public SpriteRenderer _spriteRenderer; // aniamtion for hurt
    public SoungFX SFX;


    

	// Use this for initialization
	void Start ()
    {
        // Every key is the current user, then the hero name, then a stat suffix.
        // PlayerPrefs.GetFloat returns 0 for a key that has never been saved.
        hero.baseHP = PlayerPrefs.GetFloat(DataHelper.currentUser + hero.theName + "BaseHP");
        // HP, MP and ATK start each battle at their base values, while XP and DEF read their
        // current values from separate saved keys.
        hero.curHP  = hero.baseHP;

        hero.baseMP = PlayerPrefs.GetFloat(DataHelper.currentUser + hero.theName + "BaseMP");
        hero.curMP  = hero.baseMP;

        hero.baseXP = PlayerPrefs.GetFloat(DataHelper.currentUser + hero.theName + "BaseXP");
        hero.curXP  = PlayerPrefs.GetFloat(DataHelper.currentUser + hero.theName + "CurXP");

        hero.baseATK = PlayerPrefs.GetFloat(DataHelper.currentUser + hero.theName + "BaseATK");
        hero.curATK  = hero.baseATK;

        hero.baseDEF = PlayerPrefs.GetFloat(DataHelper.currentUser + hero.theName + "BaseDEF");
        hero.curDEF  = PlayerPrefs.GetFloat(DataHelper.currentUser + hero.theName + "CurDEF");

        hero.curLvl  = PlayerPrefs.GetInt(DataHelper.currentUser + hero.theName + "CurLvl");

        isAOE       = false;
        isDefending = false;

        _Anim       = GetComponent<Animator>();

        _spriteRenderer = GetComponent<SpriteRenderer>();




		// Must resolve before CreateHeroPanel, which parents the new panel under this transform.
		HeroPanelSpacer = GameObject.Find("BattleCanvas/HeroPanel/HeroPanelSpacer").transform;
        CreateHeroPanel();
        startPosition = transform.position;
        // Starting the cooldown between 2.5 and 5 against a max of 5 makes the first turn arrive
        // after 0 to 2.5 seconds, which staggers the heroes.
        cur_cooldown = Random.Range(2.5f, 5);
		Selector.SetActive(false);
		BSM = GameObject.Find ("BattleManager").GetComponent<BattleStateMachine>();
		currentState = TurnState.PROCESSING;

        SFX = GetComponent<SoungFX>();
    }
	
	// Update is called once per frame
	void Update () {
        if (hero.curXP >= hero.baseXP)
        {
        }
		// The object name is reset every frame, so renaming the GameObject elsewhere does not
		// last.
		gameObject.name = hero.theName;
		switch (currentState)
        {
            case (TurnState.PROCESSING):
                UpgradeProgressBar();
                break;
            
            case (TurnState.ADDTOLIST):
                // Moving to WAITING in the same frame makes sure the hero is queued only once per
                // turn.
                BSM.HeroesToManage.Add(this.gameObject);
                currentState = TurnState.WAITING;
                break;

            case (TurnState.WAITING):
                // idle
                break;

            case (TurnState.ACTION):
                // This runs every frame while the state is ACTION. The actionStarted guard makes
                // every start after the first exit at once, so only one coroutine does the work.
                StartCoroutine(TimeForAction());
                break;

            case (TurnState.DEAD):

                if (!alive) {
                    return;
                } else
                {
                    // Cleanup order: show the dead stamp, retag, remove from both BSM lists, hide
                    // the selector and panels, then purge or retarget queued actions.
                    stats.DeadStamp.gameObject.SetActive(true);
                    //change tag from Hero to it's an DeadHero
                    this.gameObject.tag = "DeadHero";
                    // not attackable by the enemy
                    BSM.HeroesInBattle.Remove(this.gameObject);

                    // past turn remove
                    BSM.HeroesToManage.Remove(this.gameObject);

                    //remove selector
                    Selector.SetActive(false);

                    // dont perform in attack panelist and enemyselectlist
                    BSM.AttackPanel.SetActive(false);
                    BSM.EnemySelectPanel.SetActive(false);

                    //remove all input from the hero's turn
                    if (BSM.HeroesInBattle.Count > 0)
                    {
                        // Index 0 is skipped because that action is already running. After a
                        // removal, i-- keeps the index on the element that moved into place.
                        // Example: with [X, thisHero's action, action targeting thisHero], the
                        // second entry is removed and the third, now at index 1, is still checked
                        // and retargeted.
                        for (int i = 0; i < BSM.PerformList.Count; i++)
                        {
                            //don't want to remove the 1st entry, because this action has already started
                            if (i != 0)
                            {
                                if (BSM.PerformList[i].AttackersGameObject == this.gameObject)
                                {
                                    BSM.PerformList.Remove(BSM.PerformList[i]);
                                    i--;
                                    continue;
                                }
                                if (BSM.PerformList[i].AttackersTarget == this.gameObject)
                                {
                                    // This hero was already removed from HeroesInBattle above, so
                                    // it cannot be picked as the new target.
                                    BSM.PerformList[i].AttackersTarget = BSM.HeroesInBattle[Random.Range(0, BSM.HeroesInBattle.Count)];
                                }
                            }
                        }
                    }
                    SFX.PlayDead();
                    //dead animation
                    _Anim.SetBool("IsDead", true);
                    //check alive
                    BSM.battleStates = BattleStateMachine.PerformAction.CHECKALIVE;
                    // Cleared last, so a later frame in DEAD skips all of the above.
                    alive = false;
                    break;
                }

        }
	}

	void UpgradeProgressBar()
	{
		cur_cooldown += Time.deltaTime;
		float calc_cooldown = cur_cooldown / max_cooldown;
		// Assumes ProgressBar was set by CreateHeroPanel in Start.
		ProgressBar.fillAmount = calc_cooldown;
		if (cur_cooldown >= max_cooldown)
		{
			// cur_cooldown is not reset here. It goes back to 0 only after TimeForAction, Defend
			// or UsePotion ends the turn.
			currentState = TurnState.ADDTOLIST;
            BSM.AddMessage("<color=aqua>" + hero.theName + "</color> is ready;");
		}
	}

	IEnumerator TimeForAction()
	{
		if (actionStarted)
		{
			yield break;
		}

		actionStarted = true;

        // Only the defend animation is cleared here; isDefending itself stays set until the next
        // TakeDamage.
        _Anim.SetBool("IsDefending", false);

        if (!isAOE)
        {
            //animate the hero near the target to attack
            Vector3 heroPosition = new Vector3(EnemyToAttack.transform.position.x + 2f, EnemyToAttack.transform.position.y, EnemyToAttack.transform.position.z);

            //1st animation
            while (MoveTowardsEnemy(heroPosition)) {
                _Anim.SetBool("IsMoving", true);
                yield return null;
                _Anim.SetBool("IsMoving", false);
            }

            yield return new WaitForSeconds(1f);
            // do damage
            DoDamage(attackID);
            //wait a bit
            yield return new WaitForSeconds(1.5f);
        } else
        {
            // AOE Attack Animation
            if (isAOE)
            {
                // AOE attacks are performed from a fixed world point rather than next to any one
                // enemy.
                Vector3 centerPosition = new Vector3(3.5f, 0.5f, 0f);

                //1st animation
                while (MoveTowardsEnemy(centerPosition))
                {
                    _Anim.SetBool("IsMoving", true);
                    yield return null;
                    _Anim.SetBool("IsMoving", false);
                }

                yield return new WaitForSeconds(1f);
                // do damage
                DoDamageAOE(attackID);
            }
            //wait a bit
            yield return new WaitForSeconds(1.5f);
        }


        //animate back to start position

        //second animation
        while (MoveTowardsStart(startPosition))
        {
            _spriteRenderer.flipX = true;
            _Anim.SetBool("IsMoving", true);
            yield return null;
            _spriteRenderer.flipX = false;
            _Anim.SetBool("IsMoving", false);
        }

        //remove this performer from list
        if (BSM.PerformList.Count > 0)
        {
            // Removes the front entry, which both DoDamage paths read as the current action.
            BSM.PerformList.RemoveAt(0);
        }



        // If the battle ended during this action, the hero stays in WAITING instead of starting
        // another cooldown.
        if(BSM.battleStates != BattleStateMachine.PerformAction.WIN && BSM.battleStates != BattleStateMachine.PerformAction.LOSE)
        {
            BSM.battleStates = BattleStateMachine.PerformAction.WAIT;
            //reset state
            cur_cooldown = 0f;
            currentState = TurnState.PROCESSING;
            BSM.AddMessage("<color=aqua>" + hero.theName + "</color> is cooling down;");
        } else
        {
            currentState = TurnState.WAITING;
        }

        // Reset last, so a new ACTION can start the coroutine again.
        actionStarted = false;
    }

    /// <summary>
    /// Returns true until the hero reaches the target; MoveTowards lands exactly on it once it is
    /// within one step.
    /// </summary>
    private bool MoveTowardsEnemy(Vector3 target)
    {
        // The result is true until the hero reaches the target; MoveTowards lands exactly on it
        // once it is within one step.
        Vector3 afterPosition = Vector3.MoveTowards(transform.position, target, animSpeed * Time.deltaTime);
        transform.position = afterPosition;

        //return a bool so we know when to stop animating
        return target != afterPosition;
    }

    private bool MoveTowardsStart(Vector3 target)
    {
        Vector3 afterPosition = Vector3.MoveTowards(transform.position, target, animSpeed * Time.deltaTime);
        transform.position = afterPosition;

        //return a bool so we know when to stop animating
        return target != afterPosition;
    }

    /// <summary>
    /// Steps toward the target in the same way as MoveTowardsEnemy.
    /// </summary>
    private bool MoveTowardsCenter(Vector3 target)
    {
        Vector3 afterPosition = Vector3.MoveTowards(transform.position, target, animSpeed * Time.deltaTime);
        transform.position = afterPosition;

        //return a bool so we know when to stop animating
        return target != afterPosition;
    }

    public void TakeDamage(float getDamageAmount)
    {
        // While defending, the whole hit is ignored and only the dodge sound and message play.
        if (!isDefending)
        {
            hero.curHP -= getDamageAmount;

            SFX.PlayHurt();
            StartCoroutine(AnimateHurt());

            if (hero.curHP <= 0)
            {
                hero.curHP = 0;
                currentState = TurnState.DEAD;
            }
        } else
        {
            SFX.PlayDodge();
            _Anim.SetBool("IsDefending", false);
            isDefending = false;
            // The attacker's name comes from PerformList[0], the action currently being carried
            // out.
            BSM.AddMessage("<color=aqua>" + hero.theName + "</color> dodged " + BSM.PerformList[0].Attacker + "'s attack;");
        }

        // Runs in both branches, so the panel always shows the current HP.
        UpdateHeroPanel();
    }

    private void DoDamage(int attackID)
    {
        switch (attackID)
        {
            case 0:
                StartCoroutine(AnimateAttack());
                break;
            case 1:
                StartCoroutine(AnimateSkill1());
                break;
            case 2:
                StartCoroutine(AnimateSkill2());
                break;
            case 3:
                StartCoroutine(AnimateSkill3());
                break;
        }


        // calculate bonus ~> critical part represent the attack bonus of certain hero
        float calc_damage  = hero.curATK + BSM.PerformList[0].choosenAttack.attackDamage;
        // Damage is ATK plus the chosen attack's damage: ATK 10 with attackDamage 15 hits for 25.
        // The cost is read from the same entry.
        float calc_manacost = BSM.PerformList[0].choosenAttack.attackCost;

        //use mana cost
        UseMana(calc_manacost);

        // Enemy TakeDamage sets DEAD right away when HP reaches 0, so the check below already sees
        // it.
        EnemyToAttack.GetComponent<EnemyStateMachine>().TakeDamage(calc_damage);

        if (EnemyToAttack.GetComponent<EnemyStateMachine>().currentState == EnemyStateMachine.TurnState.DEAD)
        {
            BSM.AddMessage("<color=lime>" + EnemyToAttack.GetComponent<EnemyStateMachine>().enemy.theName + "</color>" +
                "<color=red> had been killed by </color>" +
                "<color=aqua>" + hero.theName + "</color>;");
        }
    }

    private void DoDamageAOE(int attackID)
    {
        switch (attackID)
        {
            case 0:
                StartCoroutine(AnimateAttack());
                break;
            case 1:
                StartCoroutine(AnimateSkill1());
                break;
            case 2:
                StartCoroutine(AnimateSkill2());
                break;
            case 3:
                StartCoroutine(AnimateSkill3());
                break;
        }

        // calculate bonus ~> critical part represent the attack bonus of certain hero
        float calc_damage = hero.curATK + BSM.PerformList[0].choosenAttack.attackDamage;
        float calc_manacost = BSM.PerformList[0].choosenAttack.attackCost;

        //use mana cost
        UseMana(calc_manacost);

        // Every enemy in the list takes the same damage, while mana is paid once for the whole
        // volley above.
        foreach (GameObject Enemy in EnemiesToAttack)
        {
            Enemy.GetComponent<EnemyStateMachine>().TakeDamage(calc_damage);

            if (Enemy.GetComponent<EnemyStateMachine>().currentState == EnemyStateMachine.TurnState.DEAD)
            {
                BSM.AddMessage("<color=lime>" + Enemy.GetComponent<EnemyStateMachine>().enemy.theName + "</color>" +
                    "<color=red> had been killed by </color>" +
                    "<color=aqua>" + hero.theName + "</color>;");
            }
        }
        
    }

    public IEnumerator AnimateAttack()
    {
        SFX.PlayAttack();
        _Anim.SetBool("IsAttacking", true);
        yield return new WaitForSeconds(0.5f);
        _Anim.SetBool("IsAttacking", false);
    }

    public IEnumerator AnimateSkill1()
    {
        SFX.PlaySkill1();
        _Anim.SetBool("IsUsingSkill1", true);
        yield return new WaitForSeconds(0.5f);
        _Anim.SetBool("IsUsingSkill1", false);
    }

    public IEnumerator AnimateSkill2()
    {
        SFX.PlaySkill2();
        _Anim.SetBool("IsUsingSkill2", true);
        yield return new WaitForSeconds(0.5f);
        _Anim.SetBool("IsUsingSkill2", false);
    }

    public IEnumerator AnimateSkill3()
    {
        SFX.PlaySkill3();
        _Anim.SetBool("IsUsingSkill3", true);
        yield return new WaitForSeconds(0.5f);
        _Anim.SetBool("IsUsingSkill3", false);
    }

    public IEnumerator AnimateHurt()
    {
        _Anim.SetBool("IsHurted", true);
        yield return new WaitForSeconds(0.5f);
        _Anim.SetBool("IsHurted", false);

        // Five passes of three 0.01 s waits each flicker the sprite between clear and white for
        // roughly 0.15 s, and it always ends white.
        for (var i = 0; i < 5; i++)
        {
            _spriteRenderer.color = Color.clear;
            yield return new WaitForSeconds(0.01f);
            _spriteRenderer.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
            yield return new WaitForSeconds(0.01f);
            _spriteRenderer.color = Color.clear;
            yield return new WaitForSeconds(0.01f);
            _spriteRenderer.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
        }
    }

    public IEnumerator AnimatePotion()
    {
        for (var i = 0; i < 5; i++)
        {
            // Same flicker as AnimateHurt, but in blue and without the animator flag.
            _spriteRenderer.color = new Color32(0x00, 0x00, 0xFF, 0xFF);
            yield return new WaitForSeconds(0.01f);
            _spriteRenderer.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
            yield return new WaitForSeconds(0.01f);
            _spriteRenderer.color = new Color32(0x00, 0x00, 0xFF, 0xFF);
            yield return new WaitForSeconds(0.01f);
            _spriteRenderer.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
        }
    }

    /// <summary>
    /// Ends the hero's turn without touching PerformList. The stance lasts until the next
    /// TakeDamage.
    /// </summary>
    public void Defend()
    {
        _Anim.SetBool("IsDefending", true);
        isDefending = true;
        BSM.AddMessage("<color=aqua>" + hero.theName + "</color> is defending himself;");

        if (BSM.battleStates == BattleStateMachine.PerformAction.WIN || BSM.battleStates == BattleStateMachine.PerformAction.LOSE)
        {
            currentState = TurnState.WAITING;
        }
        else
        {
            BSM.battleStates = BattleStateMachine.PerformAction.WAIT;
            cur_cooldown = 0f;
            currentState = TurnState.PROCESSING;  
        }
    }

    public void UsePotion(float hpRegen, float mpRegen)
    {
        if (hpRegen != 0)
        {
            // hpRegen is a fraction of base HP: 0.5 with baseHP 200 adds 100, then HP is capped at
            // 200. The message reports the uncapped gain.
            var hpGain = (hpRegen * hero.baseHP);
            hero.curHP += hpGain;
            if (hero.curHP > hero.baseHP)
            {
                hero.curHP = hero.baseHP;
            }
            BSM.AddMessage("<color=aqua>" + hero.theName + "</color> gained <color=red>" + hpGain + "HP</color>;");
        }
        if (mpRegen != 0)
        {
            var mpGain = (mpRegen * hero.baseMP);
            hero.curMP += mpGain;
            if (hero.curMP > hero.baseMP)
            {
                hero.curMP = hero.baseMP;
            }
            BSM.AddMessage("<color=aqua>" + hero.theName + "</color> gained <color=lightblue>" + mpGain + "MP</color>;");
        }

        StartCoroutine(AnimatePotion());
        UpdateHeroPanel();

        // Ends the turn in the same way as Defend.
        if (BSM.battleStates == BattleStateMachine.PerformAction.WIN || BSM.battleStates == BattleStateMachine.PerformAction.LOSE)
        {
            currentState = TurnState.WAITING;
        }
        else
        {
            BSM.battleStates = BattleStateMachine.PerformAction.WAIT;
            cur_cooldown = 0f;
            currentState = TurnState.PROCESSING;
        }
    }

    void CreateHeroPanel()
    {
        // From here on, HeroPanel refers to the instance, not the prefab.
        HeroPanel = Instantiate(HeroPanel);
        HeroPanel.transform.SetParent(HeroPanelSpacer, false);
        stats = HeroPanel.GetComponent<HeroPanelStats>();

        stats.HeroName.text = hero.theName;
        stats.HeroLVL.text  = "Lvl " + hero.curLvl.ToString();

        stats.HeroHP.text    = hero.curHP.ToString("#") + "/" + hero.baseHP.ToString("#");
        // Fill is the ratio of current to base: 50 / 200 gives 0.25.
        stats.HealthBar.fillAmount = hero.curHP / hero.baseHP;

        stats.HeroMP.text    = hero.curMP.ToString("#") + "/" + hero.baseMP.ToString("#");
        stats.ManaBar.fillAmount = hero.curMP / hero.baseMP;

        // Loads Resources/Avatars/<hero name>.
        stats.Avatar.sprite = Resources.Load<Sprite>("Avatars/" + hero.theName);

        // UpgradeProgressBar fills this image.
        ProgressBar = stats.ProgressBar;

    }

    void UpdateHeroPanel()
    {
        // The "0" format shows zero HP as 0, while the "#" format used elsewhere prints nothing
        // for a zero value.
        stats.HeroHP.text = hero.curHP.ToString("0") + "/" + hero.baseHP.ToString("#");
        stats.HealthBar.fillAmount = hero.curHP / hero.baseHP;

        stats.HeroMP.text = hero.curMP.ToString("#") + "/" + hero.baseMP.ToString("#");
        stats.ManaBar.fillAmount = hero.curMP / hero.baseMP;
    }

    void UseMana(float manaCost)
    {
        // Mana is taken from the hero of the attacker object in PerformList[0], and then this
        // hero's panel is refreshed.
        BSM.PerformList[0].AttackersGameObject.GetComponent<HeroStateMachine>().hero.curMP -= manaCost;
        UpdateHeroPanel();
    }

    void LevelUp()
    {

    }

    public void UpdateXP(float bonusXP)
    {

    }
    
}
