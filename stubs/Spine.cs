/*
 * Stand-in for Spine's SkeletonAnimation, the animation component behind CharacterBase.anima.
 */
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour { public float timeScale = 1; }
