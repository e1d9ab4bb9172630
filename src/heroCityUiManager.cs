/*
 * Switches between the hero city screen and its town hall, character shop, item shop and weapon
 * shop panels by moving them, not by activating or deactivating them. Start reads the anchored
 * positions of the visible and notVisible marker objects and parks every panel at the hidden one.
 * Each show method then puts exactly one panel at the visible position and the rest at the hidden
 * one. Opening the hero city disables the objects in ObjToDisable and closing it enables them
 * again, while switching between sub-panels leaves them as they are.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;


public partial class heroCityUiManager : MonoBehaviour
{
    public GameObject visible, notVisible, heroCityPanel, townHallPanel, characterShopPanel, itemShopPanel, weaponShopPanel;
    public GameObject[] ObjToDisable;

    /// <summary>
    /// Both positions are captured in Start, overwriting any Inspector values, so the show methods
    /// depend on Start having run first.
    /// </summary>
    public Vector2 visiblePos, notVisiblePos;
    // Start is called before the first frame update
    void Start()
    {
        visiblePos = visible.GetComponent<RectTransform>().anchoredPosition;
        notVisiblePos = notVisible.GetComponent<RectTransform>().anchoredPosition;
        // Hidden panels stay active, so scripts on them keep running while they are off screen.
        heroCityPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        townHallPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        characterShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        itemShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        weaponShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }

    /// <summary>
    /// The show methods differ only in which panel receives visiblePos, so a new panel needs its
    /// own line in every one of them and in closeHeroCityPanel.
    /// </summary>
    public void showTownHallPanel()
    {
        heroCityPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        townHallPanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        characterShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        itemShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        weaponShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }

    public void showCharacterShopPanel()
    {
        heroCityPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        townHallPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        characterShopPanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        itemShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        weaponShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }

    public void showItemShopPanel()
    {
        heroCityPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        townHallPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        characterShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        itemShopPanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        weaponShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }

    public void showWeaponShopPanel()
    {
        heroCityPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        townHallPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        characterShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        itemShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        weaponShopPanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
    }

    public void showHeroCityPanel()
    {
        heroCityPanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        townHallPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        characterShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        itemShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        weaponShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;

        // Only closeHeroCityPanel enables these objects again; the sub-panel methods never touch
        // them.
        for(int x = 0; x < ObjToDisable.Length; x++)
        {
            ObjToDisable[x].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Hides all five panels, including any sub-panel still open, so the city closes correctly from
    /// whichever screen is showing.
    /// </summary>
    public void closeHeroCityPanel()
    {
        heroCityPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        townHallPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        characterShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        itemShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        weaponShopPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;

        for(int x = 0; x < ObjToDisable.Length; x++)
        {
            ObjToDisable[x].gameObject.SetActive(true);
        }
    }
}
