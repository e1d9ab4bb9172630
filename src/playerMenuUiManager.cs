/*
 * Player menu shown after login: it greets the current user by name and sends the player to other
 * scenes. logout sets MenuNo to 0 before reloading MainMenu, so mainMenuUiManager shows the main
 * menu there.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;


public class playerMenuUiManager : MonoBehaviour {

    public Text usernameTxt;
    // Use this for initialization
    void Start () {
        GUIStyle style = new GUIStyle();
        style.richText = true;
    }
	
    void Update()
    {
        // The color tag makes the name render in lime when rich text is enabled on the Text
        // component.
        usernameTxt.text = "Welcome, <color=lime>" + DataHelper.currentUser + "</color>";
    }
	

	public void logout()
    {

        PlayerPrefs.SetInt(DataHelper.currentUser + "MenuNo", 0);

        SceneManager.LoadScene("MainMenu");
    }

    public void NewGame()
    {
        SceneManager.LoadScene("World");

    }

    public void ContinueGame()
    {
        SceneManager.LoadScene("World");
    }

    public void MultiPlayer()
    {
        SceneManager.LoadScene("MultiplayerLobby");
    }

    public void ResetData()
    {
        // Deletes every PlayerPrefs key, for all users rather than only the current one.
        PlayerPrefs.DeleteAll();
    }

    public void HowToPlay()
    {
        PlayerPrefs.SetString(DataHelper.currentUser + "SceneToLoad", "MainMenu");
        SceneManager.LoadScene("HowToPlay");

    }

   

}
