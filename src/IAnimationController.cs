/*
 * Base component that gives animation controllers a shared Animator reference, anim, for their
 * subclasses to drive.
 */
using UnityEngine;

public abstract class IAnimationController : MonoBehaviour
{
    public Animator anim;
}
