/*
 * Keeps the list of potions the current user can use in battle. Start adds a potion for each of
 * the four saved quantities above zero, taking the _Potions entries in a fixed order: health,
 * mana, X health, X mana. Update checks those quantities every frame and removes any potion whose
 * count has dropped to zero or below. Update never adds a potion back.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class PotionManager : MonoBehaviour {
    /// <summary>
    /// Needs at least four objects, each with a Potion component, in the same order as the quantity
    /// keys.
    /// </summary>
    public GameObject[] _Potions;
    
    public List<BasePotion> Potions = new List<BasePotion>();

    private void Start()
    {

        if (PlayerPrefs.GetInt(DataHelper.currentUser + "HealthPotionQTY") > 0)
        {
            Potions.Add(_Potions[0].GetComponent<Potion>().potion);
        }
        if (PlayerPrefs.GetInt(DataHelper.currentUser + "ManaPotionQTY") > 0)
        {
            Potions.Add(_Potions[1].GetComponent<Potion>().potion);
        }
        if (PlayerPrefs.GetInt(DataHelper.currentUser + "XHealthPotionQTY") > 0)
        {
            Potions.Add(_Potions[2].GetComponent<Potion>().potion);
        }
        if (PlayerPrefs.GetInt(DataHelper.currentUser + "XManaPotionQTY") > 0)
        {
            Potions.Add(_Potions[3].GetComponent<Potion>().potion);
        }
        
    }
    
    private void Update()
    {
        if(PlayerPrefs.GetInt(DataHelper.currentUser + "HealthPotionQTY") <= 0)
        {
            // Removing a potion that is no longer in the list has no effect, so this repeats every
            // frame without changing anything.
            Potions.Remove(_Potions[0].GetComponent<Potion>().potion);
        }
        if(PlayerPrefs.GetInt(DataHelper.currentUser + "ManaPotionQTY") <= 0)
        {
            Potions.Remove(_Potions[1].GetComponent<Potion>().potion);
        }
        if(PlayerPrefs.GetInt(DataHelper.currentUser + "XHealthPotionQTY") <= 0)
        {
            Potions.Remove(_Potions[2].GetComponent<Potion>().potion);
        }
        if(PlayerPrefs.GetInt(DataHelper.currentUser + "XManaPotionQTY") <= 0)
        {
            Potions.Remove(_Potions[3].GetComponent<Potion>().potion);
        }
    }
}
