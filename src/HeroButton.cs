using UnityEngine;

/// <summary>
/// The hero prefab that a team button stands for.
/// </summary>
public class HeroButton : MonoBehaviour
{
    public GameObject SelectedHero;
}
