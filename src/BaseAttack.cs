/// <summary>
/// An attack or skill: damage added to the attacker's ATK, and the MP it costs. An AOE attack hits
/// every enemy.
/// </summary>
[System.Serializable]
public class BaseAttack
{
    public string attackName;
    public float attackDamage;
    public float attackCost;
    public bool isAOE;
}
