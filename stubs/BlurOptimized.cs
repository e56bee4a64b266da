/*
 * Stand-in for Standard Assets' BlurOptimized image effect: a camera component that is on or off.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour { public float blurSize = 3; }
}
