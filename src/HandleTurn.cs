using UnityEngine;

/// <summary>
/// One action waiting in BattleStateMachine.PerformList: who acts, on whom, with which attack.
/// </summary>
[System.Serializable]
public class HandleTurn
{
    public string Attacker;
    public string Type;
    public GameObject AttackersGameObject;
    public GameObject AttackersTarget;
    public BaseAttack choosenAttack;
}
