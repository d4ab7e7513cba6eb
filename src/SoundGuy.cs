/*
 * Plays one-shot clips through the required AudioSource, which is fetched on first use. The pitch
 * is set after the clip starts, and the one-argument form sets it back to 1.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class SoundGuy : Singleton<SoundGuy>
{
    AudioSource audioS;

    public static void Init() { }

    void Start()
    {
       
    }

    public void Play(AudioClip clip)
    {
        if (audioS == null)
            audioS = GetComponent<AudioSource>();

        audioS.PlayOneShot(clip);
        audioS.pitch = 1;
    }

    public void Play(AudioClip clip, float pitch)
    {
        if (audioS == null)
            audioS = GetComponent<AudioSource>();

        audioS.PlayOneShot(clip);
        audioS.pitch = pitch;
    }
}
