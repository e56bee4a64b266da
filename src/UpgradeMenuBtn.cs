/*
 * A tab button of the upgrade screen; the selected one shows at full alpha, the others dimmed.
 */
using UnityEngine;

public class UpgradeMenuBtn : MonoBehaviour
{
    public void setSelected(bool selected)
    {
        GetComponent<UISprite>().alpha = selected ? 1f : 0.5f;
    }
}
