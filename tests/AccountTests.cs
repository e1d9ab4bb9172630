/*
 * Checks registration and login through the main menu's panels. Each step types into fields and
 * clicks buttons with Do, then checks either the text Do returns or the PlayerPrefs keys written
 * under the user's name. A third test makes two accounts in one run to check that the second one
 * logs in and that a refused registration leaves an existing account's data as it was.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests : Play
{
    const string Reg = "Canvas/MainMenu/RegisterPanel/";
    const string Log = "Canvas/MainMenu/LoginPanel/";

    /// <summary>
    /// Fills the three register fields and clicks Submit, returning the text those commands
    /// produce; the caller must first open the register panel with the Register button.
    /// </summary>
    string Register(string user, string pw, string retype)
    {
        return Do("type " + Reg + "Username " + user, "type " + Reg + "Password " + pw, "type " + Reg + "Retype " + retype, "click " + Reg + "Submit");
    }

    [Fact]
    public void RegisterChecksFieldsNameAndPasswords()
    {
        Open("MainMenu");
        Do("click Canvas/MainMenu/Register");
        // An empty retype field gives the fields message before the passwords are compared, and
        // the mismatch case follows.
        Assert.Contains("You must fill in all the fields", Register("ann", "pw", ""));
        Assert.Contains("Password do not match", Register("ann", "pw", "px"));
        // Neither refused attempt may leave a key named after the user.
        Assert.False(PlayerPrefs.HasKey("ann"));

        Assert.Contains("Registration Complete", Register("ann", "pw", "pw"));
        // A successful registration closes the panel.
        Assert.False(Find("Canvas/MainMenu/RegisterPanel").activeSelf);
        // A new account starts with 1000 gold, the Knight unlocked and placed at hero slot 0, and
        // Knight base stats of 200 HP and 15 ATK.
        Assert.Equal(1000, PlayerPrefs.GetInt("annMyGold"));
        Assert.Equal(1, PlayerPrefs.GetInt("annKnightUnlocked"));
        Assert.Equal("Knight", PlayerPrefs.GetString("annHeroToSelect0"));
        Assert.Equal(200, PlayerPrefs.GetFloat("annKnightBaseHP"));
        Assert.Equal(15, PlayerPrefs.GetFloat("annKnightBaseATK"));

        // The panel closed after success, so it is opened again before the duplicate name is
        // tried.
        Do("click Canvas/MainMenu/Register");
        Assert.Contains("ann is already taken", Register("ann", "pw", "pw"));
    }

    [Fact]
    public void LoginNeedsBothFieldsAKnownUserAndItsPassword()
    {
        Login("bob");
        Do("click Canvas/PlayerMenu/Logout", "wait 0.1", "click Canvas/MainMenu/Login");
        // With only a username typed, the Login click is answered with "not interactable".
        Assert.Contains("not interactable", Do("type " + Log + "Username bob", "click " + Log + "Login"));

        Assert.Contains("Invalid user!", Do("type " + Log + "Username eve", "type " + Log + "Password pw", "click " + Log + "Login"));
        Assert.Contains("Password incorrect!", Do("type " + Log + "Username bob", "type " + Log + "Password no", "click " + Log + "Login"));
        // A failed login clears the username field and leaves the player menu hidden.
        Assert.Equal("", Get<InputField>(Log + "Username").text);
        Assert.False(Find("Canvas/PlayerMenu").activeSelf);

        Assert.Contains("Login Successful", Do("type " + Log + "Username bob", "type " + Log + "Password pw", "click " + Log + "Login"));
        Assert.Equal(1, PlayerPrefs.GetInt("bobMenuNo"));
        Assert.True(Find("Canvas/PlayerMenu").activeSelf);
        Assert.Equal("Welcome, <color=lime>bob</color>", Get<Text>("Canvas/PlayerMenu/Welcome").text);
    }

    [Fact]
    public void ASecondAccountMadeInOneRunLogsIn()
    {
        Login("amy");
        Do("click Canvas/PlayerMenu/Logout", "wait 0.1");
        Login("ben", "secret");
        Assert.Equal("ben", DataHelper.currentUser);
        Assert.True(Find("Canvas/PlayerMenu").activeSelf);

        // A marker value of 5 gold shows that the refused registration below did not rewrite the
        // existing account's starting data.
        PlayerPrefs.SetInt("benMyGold", 5);
        Do("click Canvas/PlayerMenu/Logout", "wait 0.1", "click Canvas/MainMenu/Register");
        Assert.Contains("ben is already taken", Register("ben", "pw", "pw"));
        Assert.Equal(5, PlayerPrefs.GetInt("benMyGold"));
    }
}
