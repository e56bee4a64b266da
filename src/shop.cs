/*
 * The shop dialog. IndexGreatUUID fills the price tables, keyed by the shopItems name; shopType
 * selects the page the dialog opens on (0 for coins).
 */
using UnityEngine;
using System.Collections.Generic;

public class shop : MonoBehaviour
{
    public static Dictionary<string, string> shopItemPrice = new Dictionary<string, string>();
    public static Dictionary<string, string> shopItemPriceLong = new Dictionary<string, string>();
    public int shopType;
}
