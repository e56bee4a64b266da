/*
 * The level's goals: the moves label and the MaxNum needed for one, two and three stars.
 */
using UnityEngine;

public class WinningConditions : MonoBehaviour
{
    public UILabel movesText;
    public int score1star, score2star, score3star;

    void Awake()
    {
        JMFUtils.wc = this;
    }
}
