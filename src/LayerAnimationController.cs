/*
 * Drives an intro and outro on an Animator through the integer parameter "state". Start weights
 * the chosen layer, sets state 1 and raises OnFinishStartAnim once the idle state is reached.
 * Despawn sets state 2 and raises OnStartEnd at once, then raises OnEnd when the end state is
 * reached and destroys its GameObject. Both waits poll layer 0's current state every frame,
 * whatever layer was chosen.
 */
using UnityEngine;
using System.Collections;

public class LayerAnimationController : IAnimationController
{
    public ANIM_LAYER layer;
    public event AnimationDelegate OnFinishStartAnim;
    public event AnimationDelegate OnEnd;
    public event AnimationDelegate OnStartEnd;

    private const string STATE = "state";
    public static int END_HASH = Animator.StringToHash("end");
    public static int IDLE_HASH = Animator.StringToHash("idle");

    private IEnumerator WaitForEnd()
    {
        if (OnStartEnd != null)
        {
            OnStartEnd();
        }
        yield return new WaitUntil(() =>
        {
            return anim.GetCurrentAnimatorStateInfo(0).shortNameHash == END_HASH;
        });

        if (OnEnd != null)
        {
            OnEnd();
        }

        Destroy(gameObject);
    }

    public void Despawn()
    {
        anim.SetInteger(STATE, 2);
        StartCoroutine(WaitForEnd());
    }

    private IEnumerator Start()
    {
        anim.SetLayerWeight((int)layer, 1f);
        anim.SetInteger(STATE, 1);

        yield return new WaitUntil(() =>
        {
            return anim.GetCurrentAnimatorStateInfo(0).shortNameHash == IDLE_HASH;
        });

        if (OnFinishStartAnim != null)
        {
            OnFinishStartAnim();
        }
    }
}

/// <summary>
/// Parameterless callback type shared by these animation events and by MessageBox.
/// </summary>
public delegate void AnimationDelegate();

/// <summary>
/// An animator layer index.
/// </summary>
public enum ANIM_LAYER { INTRO, OUTRO }
