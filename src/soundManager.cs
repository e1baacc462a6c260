/*
 * Singleton that holds the game's sound clips and the effects AudioSource. Awake makes the newest
 * instance the Instance, destroying the previous one's GameObject, then applies the saved
 * settings: "mainSFx" at 0 (also the default) mutes effects, otherwise "setsound" set to "off"
 * toggles mute. playFXSound and playDirectFXSound play clips at 0.7 volume only when "mainSFx" is
 * 1.
 */
using UnityEngine;


public class soundManager : MonoBehaviour {

	public string SoundMuteState, MainSFxMuteState;

	[System.Serializable]
	public class Sound{
		public AudioClip clip;
	}
	[Header("Liste des sons")]
	public Sound expfire, exphit, expongrass;
	public Sound usingcard;
	public Sound youWin, youLost;
	public Sound rewarded, rewardedmp;
	public Sound unlock, tick, knob, coins;
	public Sound planes;
	public Sound bombWistle, dronehum, missilehum;
	public Sound dome, jamm;
	public Sound rankUpgrade, rankDowngrade;

	public static soundManager Instance {get; private set;}
	public AudioSource SFxAudioSource;

	/// <summary>
	/// Fetches the AudioSource lazily when the field is still null, so playback works even before
	/// Awake has assigned it.
	/// </summary>
	public AudioSource AudioSource {
		get {
			if (SFxAudioSource == null) {
				SFxAudioSource = GetComponent<AudioSource> ();
			}
			return SFxAudioSource;
		}
	}

	void Awake () {
		if (Instance == null) {
			Instance = this;
		} else {
			DestroyImmediate (Instance.gameObject);
			Instance = this;
		}

		SoundMuteState = PlayerPrefs.GetString ("setsound", "on");
		SFxAudioSource = GetComponent<AudioSource> ();

		if (PlayerPrefs.GetInt ("mainSFx", 0) == 0) {
			MainMuteSFx ();
		} else if (SoundMuteState == "off") {
			// This flips the current mute state rather than setting it, so the result depends on
			// how the source starts.
			SFxAudioSource.mute = !SFxAudioSource.mute;
		}
	}

	void Start(){
		// Start runs after every Awake, so the saved "setsound" value has already been read before
		// it is copied here.
		PersistentManagerScript.Instance.muteState = SoundMuteState;
	}

	public void MainMuteSFx () {
		SFxAudioSource.mute = true;
	}

	public void MainPlaySFx () {
		SFxAudioSource.mute = false;
	}

	public void MuteSFx () {
		SFxAudioSource.mute = !SFxAudioSource.mute;
	}

	public void playFXSound (Sound sound) {
		if (PlayerPrefs.GetInt ("mainSFx", 0) == 1) {
			AudioSource.PlayOneShot (sound.clip, 0.7F);
		}
	}

	public void playDirectFXSound (AudioClip clip) {
		if (PlayerPrefs.GetInt ("mainSFx", 0) == 1) {
			AudioSource.PlayOneShot (clip, 0.7F);
		}
	}

}
