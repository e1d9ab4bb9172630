/*
 * Covers the screens before the world map. These are the timed loading bar, the main menu's panels
 * and credits, the player menu's scene buttons, logout and data reset, and the settings panel with
 * its volume, mute and instruction settings. The How to Play dialogue is paged through last.
 * Timing is checked with wait commands, and sounds are checked by reading back the clips recorded
 * on the soundsManager audio source.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void LoadingFillsOverTenSecondsThenOpensTheMainMenu()
    {
        Open("Loading");
        Do("wait 5");
        // Halfway through a ten-second load the bar must be near half full, between 0.45 and 0.55.
        Assert.InRange(Get<Image>("Canvas/ProgressBar").fillAmount, 0.45f, 0.55f);
        Assert.EndsWith("%", Get<Text>("Canvas/ProgressText").text);
        Do("wait 5.1");
        // After 10.1 seconds in all, the scene command's whole output must be just the main menu;
        // carriage returns are removed so the check also passes with Windows line endings.
        Assert.Equal("MainMenu\n", Do("scene").Replace("\r", ""));
    }

    [Fact]
    public void MainMenuPanelsOpenAndCloseAndCreditsReturn()
    {
        Open("MainMenu");
        Do("click Canvas/MainMenu/Login");
        Assert.True(Find("Canvas/MainMenu/LoginPanel").activeSelf);
        // Opening the login panel must play exactly one sound, at volume 0.5.
        Assert.Equal(0.5f, Assert.Single(Get<AudioSource>("soundsManager").played).volume);
        Do("click Canvas/MainMenu/LoginPanel/Close", "click Canvas/MainMenu/Register");
        Assert.False(Find("Canvas/MainMenu/LoginPanel").activeSelf);
        Assert.True(Find("Canvas/MainMenu/RegisterPanel").activeSelf);
        Do("click Canvas/MainMenu/RegisterPanel/Close", "click Canvas/MainMenu/Options");
        Assert.True(Find("Canvas/Settings").activeSelf);
        Do("click Canvas/Settings/Close");
        Assert.False(Find("Canvas/Settings").activeSelf);
        Do("click Canvas/MainMenu/Credits");
        Assert.Contains("Credits", Do("scene"));
        // Credits last ten seconds: still shown after 9, back at the main menu after 10.
        Do("wait 9");
        Assert.Contains("Credits", Do("scene"));
        Do("wait 1");
        Assert.Contains("MainMenu", Do("scene"));
    }

    [Fact]
    public void PlayerMenuOpensEachSceneAndLogsOut()
    {
        Login("cat");
        Do("click Canvas/PlayerMenu/NewGame");
        Assert.Contains("World", Do("scene"));
        // The main menu is reopened before each button, since every button here leaves the menu
        // for another scene.
        Open("MainMenu");
        Do("click Canvas/PlayerMenu/Multiplayer");
        Assert.Contains("MultiplayerLobby", Do("scene"));
        Open("MainMenu");
        Do("click Canvas/PlayerMenu/Continue");
        Assert.Contains("World", Do("scene"));
        Open("MainMenu");
        Do("click Canvas/PlayerMenu/Logout");
        Assert.Contains("MainMenu", Do("scene"));
        Assert.True(Find("Canvas/MainMenu").activeSelf);
        Assert.False(Find("Canvas/PlayerMenu").activeSelf);
        Do("click Canvas/MainMenu/Login", "type Canvas/MainMenu/LoginPanel/Username cat", "type Canvas/MainMenu/LoginPanel/Password pw",
           "click Canvas/MainMenu/LoginPanel/Login", "click Canvas/PlayerMenu/ResetData");
        // Reset Data removes the key named after the user.
        Assert.False(PlayerPrefs.HasKey("cat"));
    }

    [Fact]
    public void SettingsSaveVolumesMuteFlagsAndInstructions()
    {
        Login("dan");
        Do("click Canvas/PlayerMenu/Logout", "wait 0.1", "click Canvas/MainMenu/Options");
        Assert.True(Get<Toggle>("Canvas/Settings/Instructions").isOn);
        Assert.Equal(0, PlayerPrefs.GetInt("danBGMUSIC_IsMuted"));
        // Sliders are set through the set command; the music value feeds the label, the saved
        // volume and the soundsManager's volume.
        Do("set Canvas/Settings/Music 0.25", "set Canvas/Settings/Effects 0.8");
        Assert.Equal("25%", Get<Text>("Canvas/Settings/MusicText").text);
        Assert.Equal("80%", Get<Text>("Canvas/Settings/EffectsText").text);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("danBGMUSIC_VOLUME"));
        Assert.Equal(0, PlayerPrefs.GetInt("danBGMUSIC_IsMuted"));
        Assert.Equal(0.25f, Get<AudioSource>("soundsManager").volume);
        Do("click Canvas/Settings/Close");
        // The closing click plays at the music source's 0.25 times the effects scale 0.8, which is
        // 0.2, since the audio source multiplies its volume by the scale.
        Assert.Equal(0.25f * 0.8f, System.Linq.Enumerable.Last(Get<AudioSource>("soundsManager").played).volume);
        Do("click Canvas/MainMenu/Options", "set Canvas/Settings/Effects 0");
        // An effects value of 0 saves the effects as muted.
        Assert.Equal(1, PlayerPrefs.GetInt("danSOUNDFX_IsMuted"));

        // The mute flag is set directly in PlayerPrefs; within 0.1 seconds the music volume must
        // drop to 0, so the flag is read back while the scene runs.
        PlayerPrefs.SetInt("danBGMUSIC_IsMuted", 1);
        Do("wait 0.1");
        Assert.Equal(0, Get<AudioSource>("soundsManager").volume);

        Do("click Canvas/MainMenu/Options", "set Canvas/Settings/Instructions off");
        // Turning instructions off saves 0 and hides the first tutorial bubble, and turning them
        // on shows it again.
        Assert.Equal(0, PlayerPrefs.GetInt("danInstructionEnabled"));
        Assert.False(Find("Canvas/PlayerMenu/Bubble1").activeSelf);
        Do("set Canvas/Settings/Instructions on");
        Assert.True(Find("Canvas/PlayerMenu/Bubble1").activeSelf);
    }

    [Fact]
    public void HowToPlayTurnsPagesPointsAndReturns()
    {
        Login("eve");
        Do("click Canvas/PlayerMenu/HowToPlay", "click Canvas/Continue");
        Assert.True(Get<Animator>("Canvas/Dialogue").GetBool("isShowing"));
        Assert.Equal("Welcome", Get<Text>("Canvas/Dialogue/Title").text);
        Assert.False(Find("Canvas/Previous").activeSelf);
        // Three Next clicks lead from the first page to the Attack page, which raises the
        // pointer's Attack flag; Previous clears that flag again.
        Do("click Canvas/Next", "click Canvas/Next", "click Canvas/Next");
        Assert.Equal("Attack", Get<Text>("Canvas/Dialogue/Title").text);
        Assert.True(Get<Animator>("Canvas/Pointer").GetBool("Attack"));
        Do("click Canvas/Previous");
        Assert.False(Get<Animator>("Canvas/Pointer").GetBool("Attack"));
        // Fifteen more clicks reach the last page, whose pointer flag is Potion1 and which hides
        // Next.
        for (int i = 0; i < 15; i++)
        {
            Do("click Canvas/Next");
        }
        Assert.True(Get<Animator>("Canvas/Pointer").GetBool("Potion1"));
        Assert.False(Find("Canvas/Next").activeSelf);
        Do("click Canvas/End");
        Assert.Contains("MainMenu", Do("scene"));
    }
}
