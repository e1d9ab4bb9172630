/*
 * Serializable enemy data: its name, current HP and attack, and its list of attacks.
 */
using System.Collections.Generic;

[System.Serializable]
public class BaseEnemy
{
    public string theName;
    public float curHP;
    public float curATK;
    public List<BaseAttack> attacks = new List<BaseAttack>();
}
