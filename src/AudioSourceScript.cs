/*
 * On the "AudioSource" object beside its AudioSource: the map music and the clip library, which
 * Awake also publishes as the static Audiolib.
 */
using UnityEngine;

public class AudioSourceScript : MonoBehaviour
{
    public AudioClip map_music;
    public AudioSource player;
    public AudioLib audioLib;
    public static AudioLib Audiolib;

    void Awake()
    {
        Audiolib = audioLib;
    }
}
