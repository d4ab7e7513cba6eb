// A small working replacement for LeanTween, the tweening library, which no registry here serves: only the
// members the game calls. Tweens advance in the engine stand-in's frame loop, on game time, after Update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeInCubic, easeOutCubic, easeOutCirc }

public class LTBezierPath
{
    readonly Vector3[] points;

    /// <summary>One cubic segment, in LeanTween's order: start, the end's control, the start's control, end.</summary>
    public LTBezierPath(Vector3[] points) { this.points = points; }

    public Vector3 point(float t)
    {
        float u = 1 - t;
        // Only the first four points are read; unlike LeanTween, which chains one cubic segment
        // per further three points, any later points are ignored.
        return points[0] * (u * u * u) + points[2] * (3 * u * u * t) + points[1] * (3 * u * t * t) + points[3] * (t * t * t);
    }
}

public class LTDescr
{
    public int id;
    internal GameObject target;
    internal float time, delay, passed;
    internal LeanTweenType ease;
    internal Action begin, onComplete;
    internal Action<float> apply;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setEaseOutCirc() { return setEase(LeanTweenType.easeOutCirc); }
    /// <summary>
    /// The flag is ignored and nothing is rotated; LeanTween turns the object to face along the
    /// path when it is true.
    /// </summary>
    public LTDescr setOrientToPath(bool doesOrient) { return this; }

    internal float Eased(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
            case LeanTweenType.easeOutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
            default: return t;
        }
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;

    static LTDescr Add(GameObject target, float time, Action begin, Action<float> apply)
    {
        var d = new LTDescr { id = ++lastId, target = target, time = time, begin = begin, apply = apply };
        tweens.Add(d);
        return d;
    }

    /// <summary>Calls the action each frame with the eased value; the last call gets exactly `to`.</summary>
    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, null, t => callOnUpdate(t >= 1 ? to : from + (to - from) * t));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var from = Vector3.zero;
        return Add(gameObject, time, () => from = gameObject.transform.position, t => gameObject.transform.position = Vector3.LerpUnclamped(from, to, t));
    }

    public static LTDescr move(GameObject gameObject, LTBezierPath path, float time)
    {
        return Add(gameObject, time, null, t => gameObject.transform.position = path.point(t));
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        float from = 0;
        return Add(gameObject, time, () => from = gameObject.transform.position.x, t =>
        {
            var p = gameObject.transform.position;
            p.x = from + (to - from) * t;
            gameObject.transform.position = p;
        });
    }

    public static bool isTweening(int id) { return tweens.Any(d => d.id == id); }
    public static void cancel(int id) { tweens.RemoveAll(d => d.id == id); }
    public static void cancel(GameObject gameObject) { tweens.RemoveAll(d => d.target == gameObject); }

    internal static void Clear() { tweens.Clear(); }

    internal static void Update(float deltaTime)
    {
        foreach (var d in tweens.ToList())
        {
            if (!tweens.Contains(d))
                continue;
            if (d.target == null)
            {
                tweens.Remove(d);
                continue;
            }
            if (d.delay > 0)
            {
                d.delay -= deltaTime;
                continue;
            }
            if (d.begin != null)
            {
                d.begin();
                d.begin = null;
            }
            d.passed += deltaTime;
            float ratio = d.time <= 0 ? 1 : Math.Min(1, d.passed / d.time);
            Host.Guard(() => d.apply(d.Eased(ratio)));
            if (ratio >= 1 && tweens.Remove(d) && d.onComplete != null)
                Host.Guard(d.onComplete);
        }
    }
}
