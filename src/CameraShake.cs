/*
 * Shakes the camera for half a second by jittering its local position inside a 0.05 radius at z -5
 * and vibrating the device. The Animator is disabled during the shake so it cannot drive the
 * position; once the timer runs out, Update restores the rest position and re-enables the
 * Animator.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    Camera cam;
    protected float shake = 0f;
    Animator anim;
    bool flag;
    public void Shake()
    {
        shake = 0.5f;
        Handheld.Vibrate();
        flag = true;
        anim.enabled = false;
    }
    void Start()
    {
        shake = 0;
        cam = GetComponent<Camera>();
        anim = GetComponent<Animator>();
    }
    void Update()
    {
        if (shake > 0)
        {
            Vector2 r = Random.insideUnitCircle * 0.05f;
            cam.transform.localPosition = new Vector3(r.x, r.y, -5f);
            shake -= Time.deltaTime;
        }
        else if (flag)
        {
            cam.transform.localPosition = new Vector3(0, 0, -5f);
            flag = false;
            shake = 0;
            anim.enabled = true;
        }
    }
}
