using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class EnemyStateMachine : MonoBehaviour {
    public GameObject Selector;
    public GameObject HeroToAttack;

    private BattleStateMachine BSM;
    public BaseEnemy enemy;

    public enum TurnState
    {
        PROCESSING,
        CHOOSEACTION,
        WAITING,
        ACTION,
        DEAD
    }
    public TurnState currentState;

    //for the progress bar
    private float cur_cooldown = 0;
    /// <summary>
    /// Enemies start at 0 of 5, so their first turn comes 5 s into the battle.
    /// </summary>
    private float max_cooldown = 5;

    // TIMER
    private bool actionStarted = false;

    // Animation
    private Vector3 startPosition;
    private float animSpeed = 2f;
    /// <summary>
    /// Lets the DEAD branch run its cleanup once; every later frame returns at once.
    /// </summary>
    private bool alive = true;

    public Animator _Anim; // animator
    public SpriteRenderer _spriteRenderer; // aniamtion for hurt
    public SoungFX SFX;


    void Start()
    {
        _Anim = GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        currentState = TurnState.PROCESSING;
		Selector.SetActive (false);
        // Needs an active object named "BattleManager" with a BattleStateMachine when this enemy
        // starts.
        BSM = GameObject.Find("BattleManager").GetComponent<BattleStateMachine>();
        startPosition = transform.position;
        SFX = GetComponent<SoungFX>();
    }

    // Update is called once per frame
    void Update () {
		gameObject.name = enemy.theName;
        switch (currentState)
        {
            case (TurnState.PROCESSING):
                UpgradeProgressBar();
                break;

            case (TurnState.CHOOSEACTION):
                    // ChooseAction picks from HeroesInBattle by random index, which would throw on
                    // an empty list; both branches end in WAITING.
                    if (BSM.HeroesInBattle.Count > 0)
                {
                    ChooseAction();
                } else
                {
                    currentState = TurnState.WAITING;
                    break;
                }
                
                currentState = TurnState.WAITING;
                break;
            case (TurnState.WAITING):
                //idle
                break;

            case (TurnState.ACTION):
                // This runs every frame while in ACTION; actionStarted makes each extra coroutine
                // exit at once.
                StartCoroutine(TimeForAction());
                break;

            case (TurnState.DEAD):
                
                if (!alive)
                {
                    return;
                } else
                {
                    //change tag from Enemy to it's an DeadEnemy
                    this.gameObject.tag = "DeadEnemy";

                    //not attackable
                    BSM.EnemiesInBattle.Remove(this.gameObject);

                    //remove selector
                    Selector.SetActive(false);

                    //remove all input from the enemy's turn
                    if (BSM.EnemiesInBattle.Count > 0)
                    {
                        // Entry 0 is the action already playing out, so it is kept. After a
                        // removal, i-- revisits the entry that shifted into slot i. Entries aimed
                        // at this enemy get a random surviving enemy; the Count check above keeps
                        // that index valid.
                        for (int i = 0; i < BSM.PerformList.Count; i++)
                        {
                            //don't want to remove the 1st entry, because this action has already started, it's our enemy's turn...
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
                                    BSM.PerformList[i].AttackersTarget = BSM.EnemiesInBattle[Random.Range(0, BSM.EnemiesInBattle.Count)];
                                }
                            }
                        }
                    }

                    SFX.PlayDead();
                    //dead animation
                    _Anim.SetBool("IsDead", true);
                    alive = false;

                    //reset enemy buttons
                    BSM.EnemyButtons();
                    //check alive
                    BSM.battleStates = BattleStateMachine.PerformAction.CHECKALIVE;
                }
                break;
        }
	}

    void UpgradeProgressBar()
    {
        cur_cooldown = cur_cooldown + Time.deltaTime;
        // Fires once, because the state leaves PROCESSING until the cooldown is reset after the
        // action.
        if (cur_cooldown >= max_cooldown)
        {
            currentState = TurnState.CHOOSEACTION;
            BSM.AddMessage("<color=lime>" + enemy.theName + "</color> is ready;");
        }

    }

    // create an attact and create an input into BSM
    void ChooseAction ()
    {
        HandleTurn myAttack = new HandleTurn();
        myAttack.Attacker = enemy.theName;
        myAttack.Type = "Enemy";
        myAttack.AttackersGameObject = this.gameObject;
        // Integer Random.Range excludes the max, giving indices 0 to Count-1.
        myAttack.AttackersTarget = BSM.HeroesInBattle[Random.Range(0, BSM.HeroesInBattle.Count)]; //critical part ~> represent base hero target
        //attack 0: attack1, attack 1: attack2, etc

        int num = Random.Range(0, enemy.attacks.Count);
        // enemy.attacks must hold at least one attack.
        myAttack.choosenAttack = enemy.attacks[num];

        BSM.CollectActions(myAttack);
    }

    IEnumerator TimeForAction()
    {
        if (actionStarted)
        {
            yield break;
        }

        // Set before the first yield so the copies started by later frames bail out. The enemy
        // then walks to 2 units left of the hero (x - 2).
        actionStarted = true;

        //Animate the enemy near the Hero to attack
        Vector3 enemyPosition = new Vector3(HeroToAttack.transform.position.x - 2f, HeroToAttack.transform.position.y, HeroToAttack.transform.position.z);

        //1st animation
        while (MoveTowardsEnemy(enemyPosition))
        {
            // IsMoving is true while the frame renders and cleared after it, so it ends false once
            // the walk stops.
            _Anim.SetBool("IsMoving", true);
            yield return null;
            _Anim.SetBool("IsMoving", false);
        }

        yield return new WaitForSeconds(1f);

        //perform the action, no way to escape
        DoDamage();

        yield return new WaitForSeconds(1.5f);

        //animate back to START position

        //2nd animation
        while (MoveTowardsStart(startPosition))
        {
            // The sprite faces back only while walking home and ends unflipped at the start
            // position.
            _spriteRenderer.flipX = true;
            _Anim.SetBool("IsMoving", true);
            yield return null; //delay a frame, then run the function again
            _spriteRenderer.flipX = false;
            _Anim.SetBool("IsMoving", false);
        }

        //remove this entry from the perform list
        if (BSM.PerformList.Count > 0)
        {
            // The finished action must be at the head of PerformList; removing it before WAIT lets
            // BSM take the next entry.
            BSM.PerformList.RemoveAt(0);
        }

        //reset BSM (because the enemy has finished his action -> end his turn)
        BSM.battleStates = BattleStateMachine.PerformAction.WAIT;

        //reset this enemy state
        actionStarted = false;
        // Later turns wait only 0 to 3 s, as the bar restarts between 2 and 5 of max 5.
        cur_cooldown = Random.Range(2f, 5f);
        currentState = TurnState.PROCESSING;
        BSM.AddMessage("<color=lime>" + enemy.theName + "</color> is cooling down;");
    }


    // for first aniamtion
    private bool MoveTowardsEnemy (Vector3 target)
    {
        // The result is true until the enemy stands on the target. MoveTowards lands exactly on
        // it once it is within one step, so the loop ends; at 2 units/s and 60 fps a step is about
        // 0.033 units.
        Vector3 afterPosition = Vector3.MoveTowards(transform.position, target, animSpeed * Time.deltaTime);
        transform.position = afterPosition;

        //return a bool so know when to stop, when the animtion is finished
        return target != afterPosition;
    }

    // for the third aniamtion
    private bool MoveTowardsStart(Vector3 target)
    {
        Vector3 afterPosition = Vector3.MoveTowards(transform.position, target, animSpeed * Time.deltaTime);
        transform.position = afterPosition;

        //return a bool so know when to stop, when the animtion is finished
        return target != afterPosition;
    }

    /// <summary>
    /// Damage is curATK plus the attack at the head of PerformList, e.g. 8 + 12 = 20; that entry
    /// must be this enemy's action.
    /// </summary>
    void DoDamage()
    {
        StartCoroutine(AnimateAttack());
        // calculate bonus ~> critical part represent the attack bonus of certain hero
        float calc_damage = enemy.curATK + BSM.PerformList[0].choosenAttack.attackDamage;

        HeroToAttack.GetComponent<HeroStateMachine>().TakeDamage(calc_damage);

        // TakeDamage sets DEAD synchronously, so a killing blow is seen here in the same frame.
        if(HeroToAttack.GetComponent<HeroStateMachine>().currentState == HeroStateMachine.TurnState.DEAD)
        {
            BSM.AddMessage("<color=aqua>" + HeroToAttack.GetComponent<HeroStateMachine>().hero.theName + "</color>" +
                "<color=red> had been killed by </color>" + 
                "<color=lime>" + enemy.theName + "</color>;");
        }
    }

    public void TakeDamage(float getDamageAmount)
    {
        // HP is clamped at 0 on death; the DEAD cleanup runs in Update on the next frame.
        enemy.curHP -= getDamageAmount;

        SFX.PlayHurt();
        StartCoroutine(AnimateHurt());

        if (enemy.curHP <= 0)
        {
            enemy.curHP = 0;
            currentState = TurnState.DEAD;
        }
    }

    public IEnumerator AnimateAttack()
    {
        SFX.PlayAttack();
        _Anim.SetBool("IsAttacking", true);
        yield return new WaitForSeconds(0.5f);
        _Anim.SetBool("IsAttacking", false);
    }

    public IEnumerator AnimateHurt()
    {
        _Anim.SetBool("IsHurted", true);
        yield return new WaitForSeconds(0.5f);
        _Anim.SetBool("IsHurted", false);

        // Five flicker cycles of three short waits; each wait lasts at least one frame, so at 60
        // fps this takes about 15 frames. It ends fully opaque white.
        for (var i = 0 ; i < 5 ; i++)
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
}
