/*
 * Drives the background music AudioSource: VolumeUp starts playback with a half-second fade-in,
 * and SetSpeed changes the playback pitch.
 */
using UnityEngine;

public class BGMSpeeder : Singleton<BGMSpeeder>
{
    AudioSource AS;
    // Start is called before the first frame update
    void Start()
    {
        // Start must run before VolumeUp or SetSpeed, because both use AS.
        AS = GetComponent<AudioSource>();
    }
    
    public void VolumeUp()
    {
        AS.Play();
        LeanTween.value(this.gameObject, (v)=>{AS.volume = v;}, 0, 1, 0.5f).setEase(LeanTweenType.easeOutCubic);
    }

    public void SetSpeed(float speed)
    {
        LeanTween.value(this.gameObject, (v)=>{AS.pitch = v;}, AS.pitch, speed, 0.5f);
        AS.pitch = speed;
    }
}
