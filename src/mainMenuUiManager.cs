/*
 * Chooses between the main menu and the player menu each frame from the current user's MenuNo
 * pref: 0 shows the main menu and 1 the player menu. login() here and MainMenuUi.Login set it to
 * 1, and playerMenuUiManager.logout sets it to 0, so the switch shows on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;


public partial class mainMenuUiManager : MonoBehaviour {
    public GameObject loginPanel, registerPanel, mainMenu, playerMenu;

    public Button loginBtn, registerBtn;

    /// <summary>
    /// Static copy of the last value read; a missing key reads as 0.
    /// </summary>
    public static int menuNo;

    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        loginPanel.gameObject.SetActive(false);
        registerPanel.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
        menuNo = PlayerPrefs.GetInt(DataHelper.currentUser + "MenuNo");

        // Any other value leaves both menus as they are.
        if (menuNo == 0) {
            mainMenu.gameObject.SetActive(true);
            playerMenu.gameObject.SetActive(false);
        } else if (menuNo == 1) {
            mainMenu.gameObject.SetActive(false);
            playerMenu.gameObject.SetActive(true);
        }

	}

    public void login()
    {
        loginPanel.gameObject.SetActive(false);
        PlayerPrefs.SetInt(DataHelper.currentUser + "MenuNo", 1);
    }

    public void register()
    {
        registerPanel.gameObject.SetActive(false);
    }

    public void showLoginPanel()
    {
        loginPanel.gameObject.SetActive(true);
    }

    public void showRegisterPanel()
    {
        registerPanel.gameObject.SetActive(true);
    }

    public void closeLoginPanel()
    {
        loginPanel.gameObject.SetActive(false);
    }

    public void closeRegisterPanel()
    {
        registerPanel.gameObject.SetActive(false);
    }

    public void gotoFacebook()
    {

    }

    public void goToTwitter()
    {

    }


}
