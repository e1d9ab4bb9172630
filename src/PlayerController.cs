using UnityEngine;

/// <summary>
/// The local player of the lobby: brings the chosen hero into the lobby's battle.
/// </summary>
public class PlayerController : MonoBehaviour
{
    // Berseker, Hunter, Knight, Spearman, Wizard: the order of MultiplayerHeroSelection's indexes.
    public GameObject[] Heroes;
    public GameObject Battle;
    public Transform HeroSpawner;
    public bool isReady;

    public void SetHero(int index)
    {
        Battle.SetActive(true);
        GameObject hero = Instantiate(Heroes[index], HeroSpawner.position, HeroSpawner.rotation);
        PlayerPrefs.SetString(DataHelper.currentUser + "MultiplayerHero", hero.GetComponent<MultiplayerHeroStateMachine>().theName);
        isReady = true;
    }
}
