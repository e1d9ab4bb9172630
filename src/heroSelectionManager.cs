/*
 * Builds a team-selection screen from the current user's saved PlayerPrefs keys. Saved team names
 * and unselected pool names are loaded as prefabs from Resources "Heroes/", and each hero gets a
 * button cloned from heroButton under one of two spacers. Clicking a pool button moves the hero
 * into the team, up to three heroes. Clicking a team button moves it back. Each move destroys the
 * clicked button and builds a new one carrying the opposite listener. SelectedHeroes stays paired
 * with SelectedHeroButtons and HeroesToSelect with AvailableHeroButtons. SaveTeam writes both hero
 * lists back under indexed keys with their counts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class heroSelectionManager : MonoBehaviour
{
   public List<GameObject> HeroesToSelect, SelectedHeroes, AvailableHeroButtons, SelectedHeroButtons;
   public GameObject heroButton;
   public int numofheroes;
   public Transform heroSpacer;
   public Transform yourTeamSpacer;

   /// <summary>
   /// Creates the four lists empty so they exist before UpdateHeroesToSelect clears and fills them.
   /// </summary>
   public heroSelectionManager()
   {
      HeroesToSelect = new List<GameObject>();
      SelectedHeroes = new List<GameObject>();
      AvailableHeroButtons = new List<GameObject>();
      SelectedHeroButtons = new List<GameObject>();
   }

   void Start()
   {

      UpdateHeroesToSelect();
   }

   void Update()
   {
      // Mirrors the saved team count, not SelectedHeroes.Count, so it changes only after SaveTeam
      // or ResetTeam writes the key.
      numofheroes = PlayerPrefs.GetInt(DataHelper.currentUser + "NumberOfSelected");
   }
   /// <summary>
   /// Rebuilds both panels from saved data. Old buttons are destroyed and all four lists cleared
   /// first, so calling it again never duplicates buttons.
   /// </summary>
   public void UpdateHeroesToSelect()
   {
      foreach (GameObject HeroButton in AvailableHeroButtons)
      {
         Destroy(HeroButton);
      }
      foreach (GameObject HeroButton in SelectedHeroButtons)
      {
         Destroy(HeroButton);
      }
      AvailableHeroButtons.Clear();
      SelectedHeroButtons.Clear();
      HeroesToSelect.Clear();
      SelectedHeroes.Clear();


      // Reads the saved count N, then keys SelectedHero0 to SelectedHero(N-1). For example, a
      // count of 2 reads SelectedHero0 and SelectedHero1.
      int SelectedHeroesNum = PlayerPrefs.GetInt(DataHelper.currentUser + "NumberOfSelected");
      for (int i = 0; i < SelectedHeroesNum; i++)
      {
         GameObject hero = Resources.Load<GameObject>("Heroes/" + PlayerPrefs.GetString(DataHelper.currentUser + "SelectedHero" + i));
         SelectedHeroes.Add(hero);
      }

      int HeroesNum = PlayerPrefs.GetInt(DataHelper.currentUser + "NumberOfUnselected");
      for (int i = 0; i < HeroesNum; i++)
      {
         GameObject hero = Resources.Load<GameObject>("Heroes/" + PlayerPrefs.GetString(DataHelper.currentUser + "HeroToSelect" + i));
         // A pool hero that also loaded for the team is skipped, so one prefab never appears in
         // both panels.
         if (!SelectedHeroes.Contains(hero))
         {
            HeroesToSelect.Add(hero);
         }
      }
      LoadSelectedHeroes();
      LoadHeroSelection();

   }

   /// <summary>
   /// Each team hero gets a button under yourTeamSpacer. Its HeroButton.SelectedHero is set because
   /// RemoveFromTeam reads the icon name from it.
   /// </summary>
   void LoadSelectedHeroes()
   {
      foreach (GameObject selectedHero in SelectedHeroes)
      {
         GameObject HeroButton = Instantiate(heroButton);

         Text HeroLabel = HeroButton.transform.Find("Label").gameObject.GetComponent<Text>();
         Image HeroIcon = HeroButton.transform.Find("Icon").gameObject.GetComponent<Image>();

         HeroIcon.sprite = Resources.Load<Sprite>("Avatars/" + selectedHero.GetComponent<HeroStateMachine>().hero.theName);
         HeroLabel.text = selectedHero.GetComponent<HeroStateMachine>().hero.theName;

         // The lambda captures this iteration's button and hero, so each button removes its own
         // hero.
         HeroButton.GetComponent<Button>().onClick.AddListener(() => RemoveFromTeam(HeroButton, selectedHero));

         HeroButton.GetComponent<HeroButton>().SelectedHero = selectedHero;

         HeroButton.transform.SetParent(yourTeamSpacer, false);

         SelectedHeroButtons.Add(HeroButton);
      }
   }
   void LoadHeroSelection()
   {
      foreach (GameObject heroToSelect in HeroesToSelect)
      {
         // A null entry, meaning a name that loaded no prefab, ends the loop, and any later pool
         // heroes get no button.
         if (heroToSelect == null)
         {
            return;
         }
         GameObject HeroButton = Instantiate(heroButton);

         Text HeroLabel = HeroButton.transform.Find("Label").gameObject.GetComponent<Text>();
         Image HeroIcon = HeroButton.transform.Find("Icon").gameObject.GetComponent<Image>();

         HeroIcon.sprite = Resources.Load<Sprite>("Avatars/" + heroToSelect.GetComponent<HeroStateMachine>().hero.theName);
         HeroLabel.text = heroToSelect.GetComponent<HeroStateMachine>().hero.theName;

         HeroButton.GetComponent<Button>().onClick.AddListener(() => AddToTeam(HeroButton, heroToSelect));

         HeroButton.transform.SetParent(heroSpacer, false);

         AvailableHeroButtons.Add(HeroButton);
      }
   }
   void AddToTeam(GameObject heroBtn, GameObject hero)
   {

      // The team is capped at three. A fourth click only logs "Full Slot" and leaves both panels
      // and lists unchanged.
      if (SelectedHeroes.Count != 3)
      {
         GameObject SelectedHeroButton = Instantiate(heroButton);

         Text HeroLabel = SelectedHeroButton.transform.Find("Label").gameObject.GetComponent<Text>();
         Image HeroIcon = SelectedHeroButton.transform.Find("Icon").gameObject.GetComponent<Image>();

         HeroIcon.sprite = Resources.Load<Sprite>("Avatars/" + hero.GetComponent<HeroStateMachine>().hero.theName);
         HeroLabel.text = hero.GetComponent<HeroStateMachine>().hero.theName;

         SelectedHeroButton.GetComponent<Button>().onClick.AddListener(() => RemoveFromTeam(SelectedHeroButton, hero));
         // Stored so a later RemoveFromTeam on this button can find the hero's name for the icon.
         SelectedHeroButton.GetComponent<HeroButton>().SelectedHero = hero;

         SelectedHeroButton.transform.SetParent(yourTeamSpacer, false);

         SelectedHeroButtons.Add(SelectedHeroButton);

         // The clicked pool button leaves its list before being destroyed, so AvailableHeroButtons
         // never holds a destroyed object.
         AvailableHeroButtons.Remove(heroBtn);
         Destroy(heroBtn);

         SelectedHeroes.Add(hero);
         HeroesToSelect.Remove(hero);
      }
      else
      {
         Debug.Log("Full Slot");
      }
   }

   /// <summary>
   /// Mirror of AddToTeam with no size check. The icon name comes from heroBtn's stored
   /// SelectedHero and the label from hero. The hero is appended to the end of the pool, so pool
   /// order can change.
   /// </summary>
   void RemoveFromTeam(GameObject heroBtn, GameObject hero)
   {
      GameObject RemovedHeroButton = Instantiate(heroButton);

      Text HeroLabel = RemovedHeroButton.transform.Find("Label").gameObject.GetComponent<Text>();
      Image HeroIcon = RemovedHeroButton.transform.Find("Icon").gameObject.GetComponent<Image>();

      HeroIcon.sprite = Resources.Load<Sprite>("Avatars/" + heroBtn.GetComponent<HeroButton>().SelectedHero.GetComponent<HeroStateMachine>().hero.theName);
      HeroLabel.text = hero.GetComponent<HeroStateMachine>().hero.theName;

      RemovedHeroButton.GetComponent<Button>().onClick.AddListener(() => AddToTeam(RemovedHeroButton, hero));

      RemovedHeroButton.transform.SetParent(heroSpacer, false);

      AvailableHeroButtons.Add(RemovedHeroButton);

      SelectedHeroButtons.Remove(heroBtn);
      Destroy(heroBtn);

      SelectedHeroes.Remove(hero);
      HeroesToSelect.Add(hero);
   }
   /// <summary>
   /// Writes team names as SelectedHero0 onward, then both counts, then pool names as HeroToSelect0
   /// onward. Loaders read only up to each count, so keys left at higher indexes from earlier saves
   /// are ignored.
   /// </summary>
   public void SaveTeam()
   {
      for (int i = 0; i < SelectedHeroes.Count; i++)
      {
         PlayerPrefs.SetString(DataHelper.currentUser + "SelectedHero" + i, SelectedHeroes[i].GetComponent<HeroStateMachine>().hero.theName);
      }
      PlayerPrefs.SetInt(DataHelper.currentUser + "NumberOfSelected", SelectedHeroes.Count);
      PlayerPrefs.SetInt(DataHelper.currentUser + "NumberOfUnselected", HeroesToSelect.Count);
      Debug.Log("Team Saved");
      for (int i = 0; i < HeroesToSelect.Count; i++)
      {
         // Both counts are already written, so stopping at a null leaves the later HeroToSelect
         // keys with their previous values.
         if (HeroesToSelect[i] == null)
         {
            return;
         }
         PlayerPrefs.SetString(DataHelper.currentUser + "HeroToSelect" + i, HeroesToSelect[i].GetComponent<HeroStateMachine>().hero.theName);
      }



   }
   /// <summary>
   /// Deletes the saved team names, moves every team hero back to the available panel and sets the
   /// saved team size to zero, then saves the emptied team and the unselected pool.
   /// </summary>
   public void ResetTeam()
   {
      // Deletes keys for indexes 0 to Count - 1 of the in-memory team.
      for (int i = 0; i < SelectedHeroes.Count; i++)
      {
         PlayerPrefs.DeleteKey(DataHelper.currentUser + "SelectedHero" + i);
      }
      // Each team hero gets a fresh pool button with an AddToTeam listener and is appended to
      // HeroesToSelect.
      foreach (GameObject selectedHero in SelectedHeroes)
      {
         GameObject HeroButton = Instantiate(heroButton);

         Text HeroLabel = HeroButton.transform.Find("Label").gameObject.GetComponent<Text>();
         Image HeroIcon = HeroButton.transform.Find("Icon").gameObject.GetComponent<Image>();

         HeroIcon.sprite = Resources.Load<Sprite>("Avatars/" + selectedHero.GetComponent<HeroStateMachine>().hero.theName);
         HeroLabel.text = selectedHero.GetComponent<HeroStateMachine>().hero.theName;

         HeroButton.GetComponent<Button>().onClick.AddListener(() => AddToTeam(HeroButton, selectedHero));

         HeroButton.transform.SetParent(heroSpacer, false);

         AvailableHeroButtons.Add(HeroButton);

         HeroesToSelect.Add(selectedHero);
      }
      Debug.Log("Team Reset");
      PlayerPrefs.SetInt(DataHelper.currentUser + "NumberOfSelected", 0);
      // Team buttons are destroyed and both team lists cleared before SaveTeam, so it writes an
      // empty team and the enlarged pool.
      for (int i = 0; i < SelectedHeroButtons.Count; i++)
      {
         Destroy(SelectedHeroButtons[i]);
      }
      SelectedHeroes.Clear();
      SelectedHeroButtons.Clear();
      SaveTeam();
   }
}
