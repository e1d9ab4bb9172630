/*
 * Plays click, win and lose clips through the AudioSource on the same object, with loudness taken
 * from the current user's saved music and effect settings. Update sets the source volume every
 * frame: 0.5 with no user, 0 when music is muted, and otherwise the music volume.
 */
using UnityEngine;
using UnityEngine.UI;


public class soundsManager : MonoBehaviour {

    public AudioClip sound;
    public AudioClip sound2;
    public AudioClip win;
    public AudioClip lose;
    

    /// <summary>
    /// Looked up again on each access; nothing is cached.
    /// </summary>
    private Button button {
        get { return GetComponent<Button>(); }

    }
    AudioSource source {
        get { return GetComponent<AudioSource>(); }

    }

    // Use this for initialization
    void Start () {
		
	}
    
    // Update is called once per frame
    void Update () {

        if (DataHelper.currentUser == null)
        {
            source.volume = 0.5f;
        }else
        {
            if (PlayerPrefs.GetInt(DataHelper.currentUser + "BGMUSIC_IsMuted") == 1)
            {
                source.volume = 0;
            }
            else if (PlayerPrefs.GetInt(DataHelper.currentUser + "BGMUSIC_IsMuted") == 0)
            {
                source.volume = PlayerPrefs.GetFloat(DataHelper.currentUser + "BGMUSIC_VOLUME");
            }

        }
		
	}

    /// <summary>
    /// PlayOneShot's scale multiplies the source volume, so with music at 0.8 and effects at 0.5 a
    /// click plays at 0.4, and muted music silences clicks too.
    /// </summary>
    public void PlaySound()
    {
        if (DataHelper.currentUser == null)
        {
            source.volume = 0.5f;
            source.PlayOneShot(sound);
        }
        else
        {
            // Click sounds are scaled by the effect volume stored for this user.
            source.PlayOneShot(sound, PlayerPrefs.GetFloat(DataHelper.currentUser + "SOUNDFX_VOLUME"));
        }
        
    }

    public void PlaySound2()
    {
        if (DataHelper.currentUser == null)
        {
            source.volume = 0.5f;
            source.PlayOneShot(sound2);
        }
        else
        {
            source.PlayOneShot(sound2, PlayerPrefs.GetFloat(DataHelper.currentUser + "SOUNDFX_VOLUME"));
        }

    }

    public void PlayWin()
    {
        // Stop also cuts off any one-shots still playing on this source before the result clip
        // starts.
        source.Stop();
        source.PlayOneShot(win, PlayerPrefs.GetFloat(DataHelper.currentUser + "BGMUSIC_VOLUME"));
    }

    public void PlayLose()
    {
        source.Stop();
        source.PlayOneShot(lose, PlayerPrefs.GetFloat(DataHelper.currentUser + "BGMUSIC_VOLUME"));
    }
}
