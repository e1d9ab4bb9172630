/*
 * Registers a new local account from three input fields. Update copies the field texts into the
 * public strings every frame, and Submit, called from the UI, validates them and writes the
 * account through DataHelper and PlayerPrefs. Submit runs DataHelper.CreateAccount and LoadAccount
 * first so that DataHelper.currentUser holds the new name before the per-user gold, town hall and
 * unlock keys are written.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class CreateAccountUiManager : MonoBehaviour
{
    /// <summary>
    /// Needs at least three fields in the order username, password, retyped password, because
    /// Update and Submit index 0 to 2 directly.
    /// </summary>
    public InputField[] userInput;

    public string username, password, retypepassword;
    
    // Start is called before the first frame update
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        username = string.Empty;
        password = string.Empty;

    }

    // Update is called once per frame
    void Update()
    {
        // Copied every frame, so Submit compares the text as it stood at the last Update.
        username = userInput[0].text;
        password = userInput[1].text;
        retypepassword = userInput[2].text;
    }

    public void Submit()
    {
        if(username == string.Empty || password == string.Empty || retypepassword == string.Empty)
        {
            Debug.Log("You must fill in all the fields");
            userInput[0].text = string.Empty;
            userInput[1].text = string.Empty;
            userInput[2].text = string.Empty;
        }
        else if(PlayerPrefs.HasKey(username))
        {
            // A name counts as taken when a PlayerPrefs key equal to it exists, because
            // CreateAccount stores each username under a key of the same name.
            Debug.Log(username + " is already taken");
        }
        else
        {
            Debug.Log("Username accepted");
            if(password == retypepassword)
            {
                DataHelper.CreateAccount(username, password);
                DataHelper.LoadAccount(username);

                GameObject.Find("mainMenuUiManager").GetComponent<mainMenuUiManager>().register();

                PlayerPrefs.SetInt(DataHelper.currentUser + "MyGold", 1000);
                PlayerPrefs.SetInt(DataHelper.currentUser + "TownHallLevel", 1);

                // Writes 16 keys, UnlockLevel0 through UnlockLevel15, each set to 0.
                for(int x = 0; x <= 15; x++)
                {
                    PlayerPrefs.SetInt(DataHelper.currentUser + "UnlockLevel" + x, 0);
                }

                Reset();
                
            }
            else
            {
                Debug.Log("Password do not match");
                userInput[1].text = string.Empty;
                userInput[2].text = string.Empty;
            }
            
        }
    }

    public void Reset()
    {
        foreach(InputField field in userInput)
        {
            field.text = string.Empty;
        }
    }

    public void DeleteData()
    {
        // Removes every PlayerPrefs key, which wipes all accounts and their progress, not only the
        // current user's.
        PlayerPrefs.DeleteAll();
        Debug.Log("All data has been deleted.");
    }

}
