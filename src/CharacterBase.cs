/*
 * A unit on the battle field. mylayer is Chacter.Camp for the player's side and Chacter.Enemy for
 * the other; beAttack lowers its HP and kills it at 0.
 */
using UnityEngine;

public class CharacterBase : MonoBehaviour
{
    public int mylayer;
    public Chacter thisCharacater;
    public bool bianfuable;
    public float HPValueBase;
    public float HPValue;
    public CStates _CharecterStates;
    public SkeletonAnimation anima;

    void Awake()
    {
        HPValue = HPValueBase;
    }

    public void beAttack(float damage, int type, Chacter attacker)
    {
        HPValue -= damage;
        if (HPValue <= 0)
        {
            HPValue = 0;
            _CharecterStates = CStates.Die;
        }
    }
}
