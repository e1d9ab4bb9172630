/*
 * Sends the assigned potion to the battle manager's Input7 when the button calls UsePotion.
 */
using UnityEngine;

public class Potion_Button : MonoBehaviour {
    
    public BasePotion potionToUse;
    
    public void UsePotion()
    {
        GameObject.Find("BattleManager").GetComponent<BattleStateMachine>().Input7(potionToUse);
    }
}
