/*
 * The puzzle board's state. Awake registers it in JMFUtils and signs the starting score with the
 * level and "sc", as waveDonetit checks it.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public bool isGameOver, canMove;
    public AudioSourceScript audioScript;
    public int score;
    public string scoreSig;
    public bool isGameUIZhanting;

    void Awake()
    {
        JMFUtils.gm = this;
        scoreSig = Global.Items_getMd5(score.ToString(), Global.LevelNow.ToString() + "sc");
    }
}
