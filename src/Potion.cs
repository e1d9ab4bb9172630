/*
 * Component that attaches one BasePotion's data to a scene object.
 */
using UnityEngine;

public class Potion : MonoBehaviour
{
    public BasePotion potion;
}
