/*
 * Stand-in for the iTween tweening library: linear tweens over game time, run like LeanTween's.
 */
using UnityEngine;

public static class iTween
{
    /// <summary>Tweens the volume and pitch of go's AudioSource.</summary>
    public static void AudioTo(GameObject go, float volume, float pitch, float time)
    {
        AudioSource source = go.GetComponent<AudioSource>();
        float volume0 = source.volume, pitch0 = source.pitch;
        LTDescr.Start(go, time, p => { source.volume = volume0 + (volume - volume0) * p; source.pitch = pitch0 + (pitch - pitch0) * p; });
    }
    public static void ScaleTo(GameObject go, Vector3 scale, float time)
    {
        LeanTween.scale(go, scale, time);
    }
}
