using UnityEngine;

/// <summary>
/// Persistent music player: the first instance survives scene loads and later copies destroy
/// themselves.
/// </summary>
public class musicManager : MonoBehaviour {

    public AudioSource musicAudioSource;
    public string SoundMuteState;

    public static musicManager Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // Defaults to "on" when nothing is stored.
        SoundMuteState = PlayerPrefs.GetString("setsound", "on");

        // on recupere le source
        musicAudioSource = GetComponent<AudioSource>();

        // on gere le mute de base
        if (PlayerPrefs.GetInt("mainMusic", 0) == 0)
        {
            MainMuteMusic();
        }
        else
        {
            if(SoundMuteState == "off")
            {
                musicAudioSource.mute = !musicAudioSource.mute;
            }
        }
    }
    void Start()
    {
       // Done in Start because PersistentManagerScript.Instance may not exist yet during Awake.
       PersistentManagerScript.Instance.muteState = SoundMuteState;
    }

    public void MainMuteMusic()
    {
        // on gere le source avec le mute initial
        musicAudioSource.Stop();
    }

    public void MainPlayMusic()
    {
        // on gere le source avec le mute initial
        musicAudioSource.Play();
    }

    public void MuteMusic()
    {
        string thisMuteState = "on";

        musicAudioSource.mute = !musicAudioSource.mute;

        // A muted source is stored as "off", an audible one as "on".
        thisMuteState = musicAudioSource.mute == true ? "off" : "on";

        PlayerPrefs.SetString("setsound", thisMuteState);
        PlayerPrefs.Save();

        // on memorise pour les autres scene
        PersistentManagerScript.Instance.muteState = thisMuteState;
    }

}
