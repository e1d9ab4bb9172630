/*
 * Holds the signed-in account name in the static currentUser, which other scripts put in front of
 * every per-user PlayerPrefs key, and writes the starting data for a new account. The
 * MonoBehaviour callbacks are empty, and the static methods run without any instance in the scene.
 */
using UnityEngine;

public class DataHelper : MonoBehaviour
{
    public static string currentUser;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void Awake() {
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public static void CreateAccount(string username, string password)
    {
        // The bare username key is what CreateAccountUiManager tests with HasKey to reject a name
        // that already exists.
        PlayerPrefs.SetString(username, username);
        PlayerPrefs.SetString(username + "PassWord", password);
        // The key is built from currentUser as it was before this call, where null joins as an
        // empty string. currentUser is then read back from that key, so every key written after
        // this line starts with the new username.
        PlayerPrefs.SetString(currentUser + "CurrentUser", username);

        currentUser = PlayerPrefs.GetString(currentUser + "CurrentUser");

        Debug.Log("Registration Complete");
        Debug.Log("Username: " + PlayerPrefs.GetString(currentUser + "CurrentUser"));
        
        // Default Unlock
        PlayerPrefs.SetInt(currentUser + "KnightUnlocked", 1);
        // The Knight starts unlocked as entry 0 of the HeroToSelect list. NumberOfUnselected is 1,
        // so the first hero bought in the shop is stored at index 1.
        PlayerPrefs.SetInt(currentUser + "KnightWeapon1", 1);
        PlayerPrefs.SetString(currentUser + "HeroToSelect0", "Knight");
        PlayerPrefs.SetInt(currentUser + "NumberOfUnselected", 1);

        
        // BaseHP
        // BaseMp
        // BaseXP
        // CurXP
        // BaseATK
        // CurATK
        // BaseDEF
        // CurDEF
        // CurLvl
        PlayerPrefs.SetFloat(currentUser + "KnightBaseHP", 200);
        PlayerPrefs.SetFloat(currentUser + "KnightBaseMP", 150);
        PlayerPrefs.SetFloat(currentUser + "KnightBaseXP", 100);
        PlayerPrefs.SetFloat(currentUser + "KnightCurXP", 0);
        PlayerPrefs.SetFloat(currentUser + "KnightBaseATK", 15);
        PlayerPrefs.SetFloat(currentUser + "KnightCurATK", 15);
        PlayerPrefs.SetFloat(currentUser + "KnightBaseDEF", 3);
        PlayerPrefs.SetFloat(currentUser + "KnightCurDEF", 3);
        PlayerPrefs.SetInt(currentUser + "KnightCurLvl", 1);

        // BGMUSIC_VOLUME
        // SOUNDFX_VOLUME
        PlayerPrefs.SetFloat(currentUser + "BGMUSIC_VOLUME", .5f);
        PlayerPrefs.SetFloat(currentUser + "SOUNDFX_VOLUME", .5f);



        // InstructionEnabled - 1 means instructions is enabled, 0 means disabled
        PlayerPrefs.SetInt(currentUser + "InstructionEnabled", 1);

        // Sets the default hero for multiplayer
        PlayerPrefs.SetString(currentUser + "MultiplayerHero", "Knight");

    }

    public static void LoadAccount(string username)
    {
        // Uses the same pattern as CreateAccount: the key carries the old currentUser prefix, and
        // currentUser becomes username afterwards.
        PlayerPrefs.SetString(currentUser + "CurrentUser", username);
        currentUser = PlayerPrefs.GetString(currentUser + "CurrentUser");
    }


}
