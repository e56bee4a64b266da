/*
 * A result star; Do_show makes its sprite visible.
 */
using UnityEngine;

public class StarShow : MonoBehaviour
{
    public void Do_show()
    {
        GetComponent<UISprite>().alpha = 1;
    }
}
