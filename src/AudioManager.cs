using UnityEngine;

/// <summary>
/// Holds the game's clips and master volumes. Its own AudioSource plays the music; a child source
/// plays the electricity hum.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager SP;

    // Kept in PlayerPrefs as "MusicVolume" and "SoundVolume" by the options sliders and buttons.
    public float masterMusicVolume = 1f;
    public float masterSoundVolume = 1f;

    // Music
    public AudioClip titleTheme;
    public AudioClip tensionTheme;
    public AudioClip puzzleTheme;
    public AudioClip endTheme;
    public AudioClip winMusic;

    // Sounds
    public AudioClip buttonclick;
    public AudioClip zapSwitch;
    public AudioClip teleporter;
    public AudioClip scrollsound;
    public AudioClip rocksmash1;
    public AudioClip extraPoints;
    public AudioClip cheeringA;
    public AudioClip zap;
    public AudioClip lose;
    public AudioClip blackholeToggle;
    public AudioClip blockSmash;
    public AudioClip denied;
    public AudioClip gravityTrap;
    public AudioClip setUnlock;
    public AudioClip BlockInvincibleHit;
    public AudioClip asteroidTreasure;
    public AudioClip explosion;
    public AudioClip electricity;

    // The hum is quieter than other sounds.
    public float electricityVolume = 0.5f;

    private AudioSource electricitySource;
    private bool muted;

    void Awake()
    {
        SP = this;
        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            masterMusicVolume = PlayerPrefs.GetFloat("MusicVolume");
        }
        if (PlayerPrefs.HasKey("SoundVolume"))
        {
            masterSoundVolume = PlayerPrefs.GetFloat("SoundVolume");
        }
        if (GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }
        // A child of its own, so audio above always means the music source.
        GameObject hum = new GameObject("Electricity");
        hum.transform.parent = transform;
        electricitySource = hum.AddComponent<AudioSource>();
        electricitySource.loop = true;
    }

    /// <summary>
    /// Sets the music clip, loop and volume, and plays it. With restart false a clip already
    /// playing carries on from where it is.
    /// </summary>
    void PlayMusic(AudioClip clip, bool loop, bool restart)
    {
        audio.loop = loop;
        audio.pitch = 1f;
        // A theme starts at the music volume, even if a pause menu left without resuming had muted it.
        muted = false;
        audio.volume = masterMusicVolume;
        if (!restart && audio.clip == clip && audio.isPlaying)
        {
            return;
        }
        audio.clip = clip;
        audio.Play();
    }

    public void PlayTitleTheme()
    {
        PlayMusic(titleTheme, true, true);
    }

    // Going on from the title menu to set select keeps the title theme running.
    public void PlayTitleThemeLooped()
    {
        PlayMusic(titleTheme, true, false);
    }

    // The intro's music, played once.
    public void PlayTensionTheme()
    {
        PlayMusic(tensionTheme, false, true);
    }

    // A restart or the next level keeps the puzzle theme running.
    public void PlayPuzzleTheme()
    {
        PlayMusic(puzzleTheme, true, false);
    }

    public void PlayEndTheme()
    {
        PlayMusic(endTheme, true, true);
    }

    /// <summary>
    /// The pause menu silences the music and the hum while it is open.
    /// </summary>
    public void temporaryMute()
    {
        muted = true;
        audio.volume = 0f;
        electricitySource.volume = 0f;
    }

    public void temporaryUnmute()
    {
        muted = false;
        audio.volume = masterMusicVolume;
        electricitySource.volume = electricityVolume * masterSoundVolume;
    }

    /// <summary>
    /// A looping hum while live electricity is on; a second start leaves it running.
    /// </summary>
    public void StartElectricity()
    {
        if (electricity == null)
        {
            return;
        }
        electricitySource.volume = muted ? 0f : electricityVolume * masterSoundVolume;
        if (!electricitySource.isPlaying)
        {
            electricitySource.clip = electricity;
            electricitySource.loop = true;
            electricitySource.Play();
        }
    }

    public void StopElectricity()
    {
        if (electricitySource.isPlaying)
        {
            electricitySource.Stop();
        }
    }
}
