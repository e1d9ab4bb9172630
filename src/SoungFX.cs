using UnityEngine;

/// <summary>
/// Plays combat sound effects at the user's saved effect volume.
/// </summary>
public class SoungFX : MonoBehaviour {

    public AudioClip attack, hurt, dodge, death, skill1, skill2, skill3;

    /// <summary>
    /// The AudioSource is fetched again on each access.
    /// </summary>
    AudioSource source
    {
        get { return GetComponent<AudioSource>(); }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // A mute flag of 1 silences the source and 0 restores the saved volume. Any other value
        // leaves the volume as it was.
        if(PlayerPrefs.GetInt(DataHelper.currentUser + "SOUNDFX_IsMuted") == 1)
        {
            source.volume = 0;
        }
        else if(PlayerPrefs.GetInt(DataHelper.currentUser + "SOUNDFX_IsMuted") == 0)
        {
            source.volume = PlayerPrefs.GetFloat(DataHelper.currentUser + "SOUNDFX_VOLUME");
        }
	}

    public void PlayAttack()
    {
        // PlayOneShot plays at the source volume, which Update keeps at the saved effect volume.
        source.PlayOneShot(attack);
    }

    public void PlayHurt()
    {
        source.PlayOneShot(hurt);
    }

    public void PlayDodge()
    {
        source.PlayOneShot(dodge);
    }

    public void PlaySkill1()
    {
        source.PlayOneShot(skill1);
    }

    public void PlaySkill2()
    {
        source.PlayOneShot(skill2);
    }

    public void PlaySkill3()
    {
        source.PlayOneShot(skill3);
    }

    public void PlayDead()
    {
        // Death uses a fixed 0.5 scale instead of the saved volume.
        source.PlayOneShot(death, 0.5f);
    }
}
