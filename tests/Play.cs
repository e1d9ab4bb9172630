/*
 * Base class for every test. The constructor sends Host output into a per-test writer, boots the
 * Host only for the first test built in the process, and clears saved data and the current user.
 * It also seeds UnityEngine.Random with 7, so each test starts from the same state. Open loads a
 * scene, Do runs example commands and returns what they printed, and Find and Get look objects up
 * by path. Parallel runs are turned off because the Host, PlayerPrefs and the current user are
 * static and shared.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with no saved data, in the scene it names, and plays it through the
/// example's commands.
/// </summary>
public abstract class Play
{
    /// <summary>
    /// Static, so Host.Boot runs once however many test classes are built.
    /// </summary>
    static bool booted;
    protected StringWriter output = new StringWriter();

    protected Play()
    {
        Host.Out = output;
        if (!booted)
        {
            booted = true;
            Host.Boot(null);
        }
        PlayerPrefs.DeleteAll();
        DataHelper.currentUser = null;
        Random.InitState(7);
    }

    protected void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        SceneManager.Apply();
        Engine.Frame();
    }

    protected string Do(params string[] commands)
    {
        // Clearing first means both the exception check and the returned text cover only these
        // commands.
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Host.Run(command);
        }
        // Any printed text containing "Exception" fails the test, with the whole output as the
        // message.
        Assert.False(output.ToString().Contains("Exception"), output.ToString());
        return output.ToString();
    }

    protected static GameObject Find(string path)
    {
        return Host.Find(path);
    }

    protected static T Get<T>(string path)
    {
        return Host.Find(path).GetComponent<T>();
    }

    // Registers user with password pw and logs in, from the main menu.
    protected void Login(string user, string pw = "pw")
    {
        Open("MainMenu");
        // The register fields are typed before the Register button is clicked, then Submit; the
        // login panel is filled and submitted the same way with the same password.
        Do("type Canvas/MainMenu/RegisterPanel/Username " + user, "type Canvas/MainMenu/RegisterPanel/Password " + pw,
           "type Canvas/MainMenu/RegisterPanel/Retype " + pw, "click Canvas/MainMenu/Register", "click Canvas/MainMenu/RegisterPanel/Submit",
           "click Canvas/MainMenu/Login", "type Canvas/MainMenu/LoginPanel/Username " + user,
           "type Canvas/MainMenu/LoginPanel/Password " + pw, "click Canvas/MainMenu/LoginPanel/Login");
    }
}
