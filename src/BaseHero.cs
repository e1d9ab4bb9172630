using System.Collections.Generic;

/// <summary>
/// A hero's stats, loaded from the user's saved keys, and its attacks: the attack first, then its
/// three skills.
/// </summary>
[System.Serializable]
public class BaseHero
{
    public string theName;
    public float baseHP, curHP;
    public float baseMP, curMP;
    public float baseXP, curXP;
    public float baseATK, curATK;
    public float baseDEF, curDEF;
    public int curLvl;
    public List<BaseAttack> attacks = new List<BaseAttack>();
}
