/*
 * Registers a builder for each named scene and supplies the helpers every builder uses. Obj makes
 * an object under an optional parent, Add and Txt put a component on a new object, and Btn makes a
 * labelled button and records it. Each build starts by clearing that record, so the Sounds call at
 * the end of a builder adds the click to exactly that scene's buttons. Panel parks a panel far
 * below the screen, and Settings and Tutorial build menus shared between scenes. The remaining
 * methods lay out the loading, main menu, credits and how-to-play scenes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds in code each scene that the scripts load by name, wiring the fields and buttons as the
/// scenes would. Art is left blank.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Holds the buttons made since the current scene build began; only Sounds reads it.
    /// </summary>
    static readonly List<Button> buttons = new List<Button>();

    public static void Register()
    {
        // Prefabs come first, since the builders read the prefab fields when they run.
        Prefabs.Build();
        Add("Loading", Loading);
        Add("MainMenu", MainMenu);
        Add("Credits", Credits);
        Add("HowToPlay", HowToPlay);
        Add("World", World);
        Add("BattleGrounds", BattleGrounds);
        Add("MultiplayerLobby", MultiplayerLobby);
    }

    static void Add(string name, Action build)
    {
        SceneManager.AddScene(name, () =>
        {
            // Clearing here keeps buttons from a previous scene, or from Prefabs.Build, out of
            // this scene's click wiring.
            buttons.Clear();
            build();
        });
    }

    internal static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the new object's local position, so children sit where the
            // builder places them relative to the parent.
            g.transform.SetParent(parent, false);
        }
        // An inactive object hides its children too, so the settings panel and player menu start
        // hidden along with all their controls.
        g.SetActive(active);
        return g;
    }

    internal static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Obj(name, parent).AddComponent<T>();
    }

    internal static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    internal static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        Button b = Add<Button>(name, parent);
        // The label child is named Text and repeats the button's own name.
        Txt("Text", b.transform, name);
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        // Recorded even when onClick is null, so Sounds still gives the button a click.
        buttons.Add(b);
        return b;
    }

    // A panel that slides between the visible and notVisible markers.
    static GameObject Panel(string name, Transform parent)
    {
        // The panel is then moved to y = -2000, out of view; Host.Show reports such objects as
        // off-screen.
        GameObject g = Obj(name, parent);
        ((RectTransform)g.transform).anchoredPosition = new Vector2(0, -2000);
        return g;
    }

    // The music and click sounds of a scene; every button made so far plays the click.
    static soundsManager Sounds()
    {
        GameObject g = Obj("soundsManager");
        g.AddComponent<AudioSource>();
        soundsManager sm = g.AddComponent<soundsManager>();
        sm.sound = new AudioClip { name = "Click" };
        sm.sound2 = new AudioClip { name = "Click2" };
        sm.win = new AudioClip { name = "Win" };
        sm.lose = new AudioClip { name = "Lose" };
        // Only buttons made before this call are reached, which is why every builder calls Sounds
        // last.
        foreach (Button b in buttons)
        {
            b.onClick.AddListener(sm.PlaySound);
        }
        return sm;
    }

    static void Loading()
    {
        Transform canvas = Obj("Canvas").transform;
        loadScreenManager lsm = Add<loadScreenManager>("loadScreenManager");
        lsm.progressBar = Add<Image>("ProgressBar", canvas);
        // The bar starts at zero fill, next to an empty progress text.
        lsm.progressBar.fillAmount = 0;
        lsm.progressTxt = Txt("ProgressText", canvas);
    }

    static void MainMenu()
    {
        Transform canvas = Obj("Canvas").transform;
        MainMenuUi ui = Add<MainMenuUi>("MainMenuUi");
        mainMenuUiManager mm = Add<mainMenuUiManager>("mainMenuUiManager");
        CreateAccountUiManager create = Add<CreateAccountUiManager>("CreateAccountUiManager");
        playerMenuUiManager player = Add<playerMenuUiManager>("playerMenuUiManager");

        Transform main = (mm.mainMenu = Obj("MainMenu", canvas)).transform;
        mm.loginBtn = Btn("Login", main, mm.showLoginPanel);
        mm.registerBtn = Btn("Register", main, mm.showRegisterPanel);
        Btn("Options", main, ui.Options);
        Btn("Credits", main, ui.Credits);

        // The login panel is held by both MainMenuUi and mainMenuUiManager. It sits inside the
        // main menu object, so it is hidden whenever the main menu is.
        Transform login = (ui.LoginPanel = mm.loginPanel = Obj("LoginPanel", main)).transform;
        ui.userInput = new[] { Add<InputField>("Username", login), Add<InputField>("Password", login) };
        ui.loginBtn = Btn("Login", login, ui.Login);
        Btn("Close", login, mm.closeLoginPanel);

        Transform register = (mm.registerPanel = Obj("RegisterPanel", main)).transform;
        create.userInput = new[] { Add<InputField>("Username", register), Add<InputField>("Password", register), Add<InputField>("Retype", register) };
        Btn("Submit", register, create.Submit);
        Btn("Close", register, mm.closeRegisterPanel);

        // Settings and the player menu are created inactive.
        ui.settings = Obj("Settings", canvas, false);
        // The returned toggle is the one the tutorial below checks.
        Toggle instructions = Settings(ui.settings, ui.closeSettings);

        Transform menu = (mm.playerMenu = Obj("PlayerMenu", canvas, false)).transform;
        player.usernameTxt = Txt("Welcome", menu);
        Btn("NewGame", menu, player.NewGame);
        Btn("Continue", menu, player.ContinueGame);
        Btn("Multiplayer", menu, player.MultiPlayer);
        Btn("HowToPlay", menu, player.HowToPlay);
        Btn("ResetData", menu, player.ResetData);
        Btn("Logout", menu, player.logout);
        // The bubbles go under the player menu, so they can only show while that menu is active.
        Tutorial(instructions, menu, "Start a new game to enter the hero city.", "Open How To Play to learn the battle.");
        Sounds();
    }

    // The settings controls inside panel; returns the instructions toggle.
    static Toggle Settings(GameObject panel, UnityAction close)
    {
        // The settings manager sits on the panel itself rather than on an object of its own.
        settingsManager sm = panel.AddComponent<settingsManager>();
        sm.bgmSlider = Add<Slider>("Music", panel.transform);
        sm.bgm = Txt("MusicText", panel.transform);
        sm.sfxSlider = Add<Slider>("Effects", panel.transform);
        sm.sfx = Txt("EffectsText", panel.transform);
        sm.instructions = Add<Toggle>("Instructions", panel.transform);
        Btn("Close", panel.transform, close);
        return sm.instructions;
    }

    // A chain of tutorial bubbles under parent, each opening the next, and the Tutorial that
    // shows the first while instructions are on.
    static void Tutorial(Toggle instructions, Transform parent, params string[] texts)
    {
        Tutorial tutorial = Add<Tutorial>("Tutorial");
        tutorial.instructions = instructions;
        // texts must hold at least one entry, because bubbles[0] is read after the loops.
        bubbleManager[] bubbles = new bubbleManager[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            bubbles[i] = Add<bubbleManager>("Bubble" + (i + 1), parent);
            Txt("Text", bubbles[i].transform, texts[i]);
            Btn("Next", bubbles[i].transform, bubbles[i].OpenNextBubble);
            Btn("Skip", bubbles[i].transform, bubbles[i].Skip);
            // All bubbles start hidden; only Tutorial shows the first.
            bubbles[i].gameObject.SetActive(false);
        }
        for (int i = 1; i < texts.Length; i++)
        {
            // Each bubble's nextBubble is the one after it; the last bubble's is left unset.
            bubbles[i - 1].nextBubble = bubbles[i].gameObject;
        }
        tutorial.firstBubble = bubbles[0].gameObject;
    }

    static void Credits()
    {
        Transform canvas = Obj("Canvas").transform;
        Text roll = Txt("Credits", canvas, "A turn-based hero RPG\nMade with Unity\nThank you for playing!");
        // Both components sit on the text object holding the credits; CreditsScroll moves that
        // object.
        roll.gameObject.AddComponent<CreditsPlayer>();
        roll.gameObject.AddComponent<CreditsScroll>();
    }

    static void HowToPlay()
    {
        Transform canvas = Obj("Canvas").transform;
        HowToPlay h = Add<HowToPlay>("HowToPlay");
        // Pairs of title then text: 16 pages in 32 strings, read two at a time below, so the list
        // must keep an even length.
        string[] pages =
        {
            "Welcome", "Lead a team of up to three heroes through fifteen stages.",
            "Turns", "A hero's bar fills over time; a full bar means the hero is ready.",
            "Commands", "A ready hero shows the command panel.",
            "Attack", "Tap Attack to strike one enemy.",
            "Target", "Then tap the enemy to hit.",
            "Damage", "Damage is the hero's ATK plus the attack's power.",
            "Skills", "Skills hit harder but cost MP.",
            "Skill", "Tap Skill to see the hero's three skills.",
            "Area skill", "The third skill hits every enemy at once.",
            "Mana", "Watch the MP bar: skills use it up.",
            "Defence", "A defending hero dodges the next hit.",
            "Defend", "Tap Defend to guard until the next attack.",
            "Potions", "Buy potions in the hero city's item shop.",
            "Stock", "You can carry up to five of each potion.",
            "Potion", "Tap Potion to see the potions you carry.",
            "Use a potion", "Tap a potion to give it to the hero whose turn it is.",
        };
        for (int i = 0; i < pages.Length; i += 2)
        {
            h.instructions.Add(new Instructions { title = pages[i], instruction = pages[i + 1] });
        }
        h.introductionText = Txt("Introduction", canvas, "Learn how to lead your heroes in battle.");
        h.continueBtn = Btn("Continue", canvas, h.Continue);
        h.dialogue = Obj("Dialogue", canvas);
        h.dialogue.AddComponent<Animator>();
        h.titleText = Txt("Title", h.dialogue.transform);
        h.instructionText = Txt("Instruction", h.dialogue.transform);
        h.phone = Obj("Phone", canvas);
        h.phone.AddComponent<Animator>();
        h.previewImg = Add<Image>("Preview", h.phone.transform);
        h.pointer = Obj("Pointer", canvas);
        h.pointer.AddComponent<Animator>();
        h.nextBtn = Btn("Next", canvas, h.Next);
        h.prevBtn = Btn("Previous", canvas, h.Previous);
        h.endBtn = Btn("End", canvas, h.EndTutorial);
        // Only Continue shows at first; Next, Previous and End start hidden.
        h.nextBtn.gameObject.SetActive(false);
        h.prevBtn.gameObject.SetActive(false);
        h.endBtn.gameObject.SetActive(false);
    }

}

/// <summary>
/// Plays the credits scene's animation: the roll moves up.
/// </summary>
public class CreditsScroll : MonoBehaviour
{
    /// <summary>
    /// Moves the roll up 100 units a second; with a 0.02 s frame that is 2 units per frame.
    /// </summary>
    void Update()
    {
        ((RectTransform)transform).anchoredPosition.y += 100 * Time.deltaTime;
    }
}
