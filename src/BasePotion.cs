/// <summary>
/// A potion kind. The user's stock of it is saved under its name + "QTY"; the regen values are
/// fractions of the hero's base HP and MP.
/// </summary>
[System.Serializable]
public class BasePotion
{
    public string potionName;
    public float hpRegen;
    public float mpRegen;
}
