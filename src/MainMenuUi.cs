/*
 * Runs the title-screen login. Each frame it copies the two input fields into username and
 * password and enables the login button only when both are non-empty. Login checks that a
 * PlayerPrefs key named after the username exists, loads that account through DataHelper and
 * compares the stored password. On success it sets the user's MenuNo to 1, which mainMenuUiManager
 * reads each frame to switch to the player menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class MainMenuUi : MonoBehaviour {
    public GameObject LoginPanel, settings;

    /// <summary>
    /// Index 0 is the username field and index 1 the password field.
    /// </summary>
    public InputField[] userInput;
    public Button loginBtn;
    public string username, password;

    TouchScreenKeyboard keyboard;
    // Use this for initialization
    void Start () {

        // Keeps the device screen from dimming while this scene runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
	
	// Update is called once per frame
	void Update () {
        username = userInput[0].text;
        password = userInput[1].text;

        if (username == string.Empty || password == string.Empty) {
            loginBtn.interactable = false;

        }
        else {
            loginBtn.interactable = true;
        }


    }

    ////////////////////////////////Login Page//////////////////////////////

    public void OpenLogin()
    {
        LoginPanel.gameObject.SetActive(true);
    }

    public void CloseLogin()
    {
        LoginPanel.gameObject.SetActive(false);
        
    }

    //////////////////////////////Main Menu/////////////////////////////////

    public void Options()
    {
        settings.gameObject.SetActive(true);
    }

    public void Credits()
    {
        // The name is read before LoadScene, while the menu is still the active scene.
        PlayerPrefs.SetString("PreviousScene", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("Credits");
    }


    ////////////////////////////////////////////////////////////////////////
    public void CreateAccountNow()
    {
        Debug.Log("Create an account");
    }

    public void Login()
    {

        // The bare username itself is the key that marks an account as existing.
        if (!PlayerPrefs.HasKey(username)) {
            Debug.Log("Invalid user!");
            username = string.Empty;
            password = string.Empty;
        }else{
            DataHelper.LoadAccount(username);
            if (PlayerPrefs.GetString(DataHelper.currentUser + "PassWord") == password){
                Debug.Log("Login Successful");
                Debug.Log("Welcome " + PlayerPrefs.GetString("CurrentUser") + "!");
                PlayerPrefs.SetInt(DataHelper.currentUser + "MenuNo", 1);

            }else{
                Debug.Log("Password incorrect!");
                password = string.Empty;
            }
        }
        // Runs on every outcome and clears both fields; Update then copies the empty text back,
        // which disables the login button.
        Reset();



    }


    public void closeSettings()
    {
        settings.gameObject.SetActive(false);
    }


    public void Reset() {

        foreach (InputField i in userInput) {
            i.text = string.Empty;
        }
        
    }
}
