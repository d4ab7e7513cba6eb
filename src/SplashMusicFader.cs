/*
 * After delay seconds, fades this object's AudioSource volume from 1 to 0 over fadetime with a
 * cubic ease-in, then destroys the object. The static Instance points to this object from Awake
 * until it is destroyed.
 */
using UnityEngine;

public class SplashMusicFader : MonoBehaviour
{
    public static SplashMusicFader Instance;

    public float delay;
    public float fadetime;

    private AudioSource AS;

    void Awake()
    {
        Instance = this;
    }

    void Start() {
        AS = GetComponent<AudioSource>();
        Invoke("FadeAway", delay);
    }

    void FadeAway()
    {
        Invoke("up", 1f);
        LeanTween.value(gameObject, v => AS.volume = v, 1, 0, fadetime)
            .setOnComplete(() => {
                Destroy(gameObject);
            })
            .setEase(LeanTweenType.easeInCubic);
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}
