/*
 * Stand-in for the LeanTween tweening library: each tween moves its value every frame over game
 * time (frozen while Time.timeScale is 0), eased, and calls its onComplete when it ends. It stops
 * when its object is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

public enum LeanTweenType { easeInBack, easeOutBack }

public class LTDescr
{
    const float Back = 1.70158f;
    Func<float, float> ease = t => t;
    Action onComplete;

    public LTDescr setEase(LeanTweenType type)
    {
        if (type == LeanTweenType.easeInBack) ease = t => (Back + 1) * t * t * t - Back * t * t;
        if (type == LeanTweenType.easeOutBack) ease = t => 1 + (Back + 1) * (t - 1) * (t - 1) * (t - 1) + Back * (t - 1) * (t - 1);
        return this;
    }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }

    /// <summary>Starts a tween on go that hands apply the eased progress from 0 to 1.</summary>
    internal static LTDescr Start(GameObject go, float time, Action<float> apply)
    {
        LTDescr d = new LTDescr();
        Engine.StartCoroutine(go, d.Run(time, apply));
        return d;
    }
    IEnumerator Run(float time, Action<float> apply)
    {
        float start = Time.time, progress = 0;
        while (progress < 1)
        {
            yield return null;
            progress = time > 0 ? Math.Min(1, (Time.time - start) / time) : 1;
            apply(ease(progress));
        }
        onComplete?.Invoke();
    }
}

public static class LeanTween
{
    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        float from = t.localPosition.x;
        return LTDescr.Start(go, time, p => t.localPosition = new Vector3(from + (to - from) * p, t.localPosition.y, t.localPosition.z));
    }
    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        float from = t.localPosition.y;
        return LTDescr.Start(go, time, p => t.localPosition = new Vector3(t.localPosition.x, from + (to - from) * p, t.localPosition.z));
    }
    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Vector3 from = go.transform.localScale;
        return LTDescr.Start(go, time, p => go.transform.localScale = Vector3.Lerp(from, to, p));
    }
    public static LTDescr rotateZ(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        float from = t.localEulerAngles.z;
        return LTDescr.Start(go, time, p => t.localEulerAngles = new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, from + (to - from) * p));
    }
}
