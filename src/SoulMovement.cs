/*
 * Flies a game object with LeanTween along a four-point Bezier path from its current position to a
 * destination, then hides it and invokes the callback given to Init. Init must run first: it
 * activates the object, picks a duration between 0.5 and 1 second, builds the path and starts the
 * tween.
 */
using System;
using UnityEngine;

public class SoulMovement : MonoBehaviour
{
    private LTBezierPath bezierPath;
    private Vector3 destination;
    private float duration;
    private Action OnPathComplete;
    private Vector3 prevPos;
    private bool started;

    public void Init(Vector3 destination, Action onPathComplete)
    {
        gameObject.SetActive(true);
        this.destination = destination;
        OnPathComplete = onPathComplete;
        duration = UnityEngine.Random.Range(0.5f, 1);
        CalculateBezierCurve();
        Move();
    }

    private void CalculateBezierCurve()
    {
        // The two middle control points pull the curve toward the world's left bound before it
        // turns to the destination.
        var vector3s = new[]
        {
            transform.position,
            new Vector3(GameManager.Instance.WorldLeftBound, 0.5f),
            new Vector3(transform.position.x + GameManager.Instance.WorldLeftBound / 2, transform.position.y + 0.8f),
            destination,
        };
        bezierPath = new LTBezierPath(vector3s);
    }

    private void Move(bool bugged = false)
    {
        // A soul flies on one tween at a time, so its path completes once.
        LeanTween.cancel(gameObject);
        if (bugged)
            LeanTween.move(gameObject, destination, 0.6f).setOnComplete(OnCompletePath).setEaseOutCirc();
        else
            LeanTween.move(gameObject, bezierPath, duration).setOrientToPath(false).setOnComplete(OnCompletePath);
        started = true;
        prevPos = transform.position;
    }

    private void OnCompletePath()
    {
        started = false;
        gameObject.SetActive(false);
        OnPathComplete();
    }

    private void Update()
    {
        if (!started) return;

        var currPos = transform.position;
        // If the position is exactly unchanged while started, as with a stalled tween, the soul
        // switches to a straight 0.6 second move that still ends in OnCompletePath.
        if ((prevPos - currPos).magnitude == 0) Move(true);
        prevPos = currPos;
    }
}
