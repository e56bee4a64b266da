/*
 * The game's clip library.
 */
using UnityEngine;

public class AudioLib : MonoBehaviour
{
    public AudioClip bgm, waveWinSd, waveLoseSd;
    public AudioClip[] ENKInOutSd, levelsAudio;
}
