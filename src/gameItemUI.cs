/*
 * The item bar of a level, instantiated from Resources/UI/gameItemUI; it holds the moves label.
 */
using UnityEngine;

public class gameItemUI : MonoBehaviour
{
    public UILabel movesTxtObject;
}
