/*
 * Stand-in for the NGUI user-interface kit: widgets hold their text and alpha, sounds and scene
 * changes print one line, and Localization reads key=value lines from Resources/Localization.
 */
using System;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour { public float alpha = 1; }
public class UILabel : UIWidget { public string text = string.Empty; }
public class UISprite : UIWidget { }
public class UICamera : MonoBehaviour { }

public class UIScrollView : MonoBehaviour
{
    Vector3 start;
    void Awake() { start = transform.localPosition; }
    public void ResetPosition() { transform.localPosition = start; }
}

public static class NGUITools
{
    public static void PlaySound(AudioClip clip)
    {
        if (clip != null) Console.WriteLine("Sound: " + clip.name);
    }
}

public class TweenAlpha
{
    /// <summary>Fades the widget on go to alpha over duration seconds of game time.</summary>
    public static void Begin(GameObject go, float duration, float alpha)
    {
        UIWidget widget = go.GetComponent<UIWidget>();
        float from = widget.alpha;
        LTDescr.Start(go, duration, p => widget.alpha = from + (alpha - from) * p);
    }
}

public static class Localization
{
    public static string Get(string key)
    {
        return Resources.Load<TextAsset>("Localization").text.Split('\n').Select(l => l.Trim().Split('=', 2))
            .Where(p => p[0] == key).Select(p => p[1]).DefaultIfEmpty(key).First();
    }
}
