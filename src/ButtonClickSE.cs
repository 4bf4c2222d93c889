/*
 * Plays a select or back sound effect as a one-shot through the AudioSource on the same
 * GameObject.
 */
using UnityEngine;

public class ButtonClickSE : MonoBehaviour {
    private AudioSource audioSource;
    public AudioClip selectAudioClip;
    public AudioClip backAudioClip;

    void Start()
    {
        // Until Start runs, audioSource is null, so neither click method can play anything before
        // then.
        audioSource = GetComponent<AudioSource>();
    }

    public void SelectButtonClick()
    {
        // PlayOneShot lets repeated clicks overlap instead of cutting off a sound still playing.
        audioSource.PlayOneShot(selectAudioClip);
    }

    public void BackButtonClick()
    {
        audioSource.PlayOneShot(backAudioClip);
    }
}
