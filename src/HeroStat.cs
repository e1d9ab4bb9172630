using UnityEngine;

/// <summary>
/// The hero that a result panel's stat row belongs to.
/// </summary>
public class HeroStat : MonoBehaviour
{
    public GameObject Hero;
}
