/*
 * Carried by each stage prefab under Resources/Stages: the stage's fill rate and character cap.
 */
using UnityEngine;

public class stage1 : MonoBehaviour
{
    public float CanfillRate;
    public int MaxChacter;
}
