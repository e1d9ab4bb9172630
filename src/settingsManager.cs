/*
 * Binds the music and effects sliders and the instructions toggle to per-user PlayerPrefs. Each
 * slider change saves the volume and sets the matching mute flag. Every frame, the sliders and
 * percentage labels are reloaded from the saved values, so a value changed elsewhere also shows
 * here.
 */
using UnityEngine;
using UnityEngine.UI;

public class settingsManager : MonoBehaviour {

    public Toggle instructions;
    public Text bgm, sfx;
    public Slider bgmSlider, sfxSlider;

    /// <summary>
    /// Copies of the saved mute flags, refreshed each frame.
    /// </summary>
    public int bgmIsMuted, sfxIsMuted;

    // Use this for initialization
    void Start () {

        // The sliders take the saved volumes before the listeners are added, so that showing the
        // saved values does not count as a change.
        bgmSlider.value = PlayerPrefs.GetFloat(DataHelper.currentUser + "BGMUSIC_VOLUME");
        sfxSlider.value = PlayerPrefs.GetFloat(DataHelper.currentUser + "SOUNDFX_VOLUME");

        // Listeners run in the order they are added, so each change saves the volume first and
        // then the mute flag.
        bgmSlider.onValueChanged.AddListener(delegate { UpdateBGMVolume(); });
        sfxSlider.onValueChanged.AddListener(delegate { UpdateSFXVolume(); });

        bgmSlider.onValueChanged.AddListener(delegate { UpdateBGMStatus(); });
        sfxSlider.onValueChanged.AddListener(delegate { UpdateSFXStatus(); });

        // Looks up a Tutorial in the scene on every toggle change.
        instructions.onValueChanged.AddListener(delegate { GameObject.FindObjectOfType<Tutorial>().UpdateInstruction(); });

        // Runs after the listener is added, so if the saved flag flips the toggle, the Tutorial
        // update runs too.
        RefreshToggle();
    }
	
	// Update is called once per frame
	void Update () {

        bgmIsMuted = PlayerPrefs.GetInt(DataHelper.currentUser + "BGMUSIC_IsMuted");
        sfxIsMuted = PlayerPrefs.GetInt(DataHelper.currentUser + "SOUNDFX_IsMuted");

        // Assigning an unchanged value does not fire onValueChanged, so this has no effect unless
        // the pref changed.
        bgmSlider.value = PlayerPrefs.GetFloat(DataHelper.currentUser + "BGMUSIC_VOLUME");
        sfxSlider.value = PlayerPrefs.GetFloat(DataHelper.currentUser + "SOUNDFX_VOLUME");

        // A value of 0.35 shows as "35%", while 0 gives an empty string from "#", so the label
        // reads just "%".
        bgm.text = (bgmSlider.value * 100).ToString("#") + "%";
        sfx.text = (sfxSlider.value * 100).ToString("#") + "%";

    }

    void UpdateBGMVolume()
    {
        PlayerPrefs.SetFloat(DataHelper.currentUser + "BGMUSIC_VOLUME", bgmSlider.value);
    }

    void UpdateSFXVolume()
    {
        PlayerPrefs.SetFloat(DataHelper.currentUser + "SOUNDFX_VOLUME", sfxSlider.value);
    }

    void UpdateBGMStatus()
    {
        // A volume of zero mutes; any other volume unmutes.
        if (bgmSlider.value > 0)
        {
            PlayerPrefs.SetInt(DataHelper.currentUser + "BGMUSIC_IsMuted", 0);
        }
        else
        {
            PlayerPrefs.SetInt(DataHelper.currentUser + "BGMUSIC_IsMuted", 1);
        }
    }

    void UpdateSFXStatus()
    {
        // Same rule as for music: 0 sets the flag to 1, and anything above 0 sets it to 0.
        if (sfxSlider.value > 0)
        {
            PlayerPrefs.SetInt(DataHelper.currentUser + "SOUNDFX_IsMuted", 0);
        }
        else
        {
            PlayerPrefs.SetInt(DataHelper.currentUser + "SOUNDFX_IsMuted", 1);
        }
    }

    public void RefreshToggle()
    {
        // A missing key reads as 0, so instructions start off; any other value leaves the toggle
        // unchanged.
        if (PlayerPrefs.GetInt(DataHelper.currentUser + "InstructionEnabled") == 1)
        {
            instructions.isOn = true;
        }else if (PlayerPrefs.GetInt(DataHelper.currentUser + "InstructionEnabled") == 0)
        {
            instructions.isOn = false;
        }
    }

}
