/*
 * Opens and closes the in-game menu panels by moving each one between the anchored positions of
 * the visible and notVisible markers, cached once in Start. Only the character panel is moved off
 * screen at start; the others keep their scene position until a close method runs. The tutorial
 * button leaves for the HowToPlay scene instead of moving turorialPanel on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class menuBarManager : MonoBehaviour {
    public GameObject visible, notVisible, characterPanel, inventoryPanel, weaponPanel, savePanel, settingsPanel, turorialPanel;

    /// <summary>
    /// These stay at zero until Start runs, so an open or close call before then moves a panel to
    /// the origin.
    /// </summary>
    private Vector2 visiblePos;
    private Vector2 notVisiblePos;

    // Use this for initialization
    void Start () {
        visiblePos = visible.GetComponent<RectTransform>().anchoredPosition;
        notVisiblePos = notVisible.GetComponent<RectTransform>().anchoredPosition;

        closeCharacterSelection();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void openCharacterSelection()
    {
        characterPanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
    }

    public void openInventory()
    {
        inventoryPanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
    }

    public void openWeapons()
    {
        weaponPanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
    }

    public void openSave()
    {
        savePanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
    }

    public void openSettings()
    {
        settingsPanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
    }

    public void openTutorial()
    {
        // Stores World under the user's SceneToLoad key before switching scenes;
        // playerMenuUiManager.HowToPlay writes MainMenu to the same key.
        PlayerPrefs.SetString(DataHelper.currentUser + "SceneToLoad", "World");
        SceneManager.LoadScene("HowToPlay");
    }


    public void closeCharacterSelection()
    {
        characterPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }

    public void closeInventory()
    {
        inventoryPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }

    public void closeWeapons()
    {
        weaponPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }

    public void closeSave()
    {
        savePanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }

    public void closeSettings()
    {
        settingsPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }

    public void closeTutorial()
    {
        // turorialPanel is moved only here.
        turorialPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }
}
