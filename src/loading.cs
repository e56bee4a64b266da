/*
 * The loading screen: when created it loads the scene named by nextSense.
 */
using UnityEngine;

public class loading : MonoBehaviour
{
    public static string nextSense;

    void Awake()
    {
        Application.LoadLevel(nextSense);
    }
}
