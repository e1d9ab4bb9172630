/*
 * Builds one button, labeled with the hero's name and avatar, for each hero in Heroes whose
 * Weapon1 flag for the current user is set in PlayerPrefs. UpdateHeroesToSelect rebuilds the whole
 * list each time it is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon panel's list of the user's heroes: each hero whose first weapon the user owns.
/// </summary>
public class weaponSelectionManager : MonoBehaviour
{
    public GameObject[] Heroes;
    public GameObject heroButton;
    public Transform heroSpacer;

    private List<GameObject> HeroButtons = new List<GameObject>();

    void Start()
    {
        UpdateHeroesToSelect();
    }

    public void UpdateHeroesToSelect()
    {
        foreach (GameObject HeroButton in HeroButtons)
        {
            Destroy(HeroButton);
        }
        HeroButtons.Clear();
        foreach (GameObject hero in Heroes)
        {
            string heroName = hero.GetComponent<HeroStateMachine>().hero.theName;
            // Only the stored value 1 counts; a missing key reads as 0, so that hero is left out.
            if (PlayerPrefs.GetInt(DataHelper.currentUser + heroName + "Weapon1") == 1)
            {
                GameObject HeroButton = Instantiate(heroButton);
                HeroButton.transform.Find("Label").gameObject.GetComponent<Text>().text = heroName;
                // Resources.Load returns null when no sprite exists under Avatars with the hero's
                // name, which leaves the icon empty.
                HeroButton.transform.Find("Icon").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatars/" + heroName);
                HeroButton.transform.SetParent(heroSpacer, false);
                HeroButtons.Add(HeroButton);
            }
        }
    }
}
