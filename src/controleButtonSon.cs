/*
 * Keeps a sound button in step with the shared mute state. After a 0.25-second delay, it picks the
 * on or off sprite from PersistentManagerScript.muteState. Each click toggles the music and
 * effects sources, each only when its PlayerPrefs flag is 1, then flips the sprite and writes the
 * new state to PersistentManagerScript and PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class controleButtonSon : MonoBehaviour {

    public Sprite offSound;
    public Sprite onSound;
    public bool OnButtonState;
    private RectTransform rt;
    public AudioSource musicAudio;
    public AudioSource SfxAudio;

    // Use this for initialization
    void Start () {
        rt = GetComponent<RectTransform>();
        StartCoroutine(checkForSound());
    }

    IEnumerator checkForSound()
    {
        yield return new WaitForSeconds(.25f);
        // Any muteState other than "off" shows the on sprite.
        if (PersistentManagerScript.Instance.muteState == "off")
        {
            GetComponent<Image>().sprite = offSound;
            OnButtonState = false;
        }
        else
        {
            GetComponent<Image>().sprite = onSound;
            OnButtonState = true;
        }
    }
    public void OnClick()
    {
        rt.localScale = new Vector2(1.2f, 1.2f);
        MuteSound();
    }

    public void OnOver()
    {
        rt.localScale = new Vector2(1.2f, 1.2f);
    }

    public void OnExit()
    {
        rt.localScale = new Vector2(1f, 1f);
    }

    public void MuteSound()
    {
        if (PlayerPrefs.GetInt("mainMusic", 0) == 1)
        {
            musicAudio.mute = !musicAudio.mute;
        }

        if (PlayerPrefs.GetInt("mainSFx", 0) == 1)
        {
            SfxAudio.mute = !SfxAudio.mute;
        }

        // The sprite and stored state follow OnButtonState, not the audio sources' actual mute
        // flags.
        if (!OnButtonState)
        {
            GetComponent<Image>().sprite = onSound;
            PersistentManagerScript.Instance.muteState = "on";
            PlayerPrefs.SetString("setsound", "on");
            OnButtonState = true;
        }
        else
        {
            GetComponent<Image>().sprite = offSound;
            PersistentManagerScript.Instance.muteState = "off";
            PlayerPrefs.SetString("setsound", "off");
            OnButtonState = false;
        }
    }
}
