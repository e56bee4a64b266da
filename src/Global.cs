/*
 * The game's shared state. Item counts are kept disguised: ItemsC[item] holds N × (factor +
 * count), with N in ItemsC[item + "N"], and ItemsT[item] signs both through Items_getMd5.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public static class Global
{
    public static bool Cansuggestion;
    public static int LevelNow, LevelUnlock;
    public static List<string> ChoosenArmy = new List<string>();
    public static Dictionary<string, string> CharactersSlot = new Dictionary<string, string>();
    public static Dictionary<string, string> stars = new Dictionary<string, string>();
    public static Dictionary<string, string> ItemsC = new Dictionary<string, string>();
    public static Dictionary<string, string> ItemsT = new Dictionary<string, string>();
    /// <summary>Keyed by stage prefab name, filled by IndexGreatUUID.checkUUID.</summary>
    public static Dictionary<string, float> canfill = new Dictionary<string, float>();
    public static Dictionary<string, int> maxChacter = new Dictionary<string, int>();
    public static int Coinsper;
    public static Camera PazzleCam;
    public static bool MusicEff, SoundEff;
    public static AudioClip ADO_Click;
    public static bool jailbreak, isLowDevice, isShowOffer;
    public static string UUID;
    public static System.DateTime installDate;
    public static ES2Settings JiaMisettings;
    public static bool isShowBan, isReg;
    public static string lastUid;
    public static bool isRec;
    public static int[] itemCount = new int[99];
    public static Vector3 panPos;
    public static bool teach10;
    public static int fallTimes;
    public static bool isFREE = false;
    public static bool isfirst;
    /// <summary>The English build, whose prices say "Kreds".</summary>
    public static bool isEN = true;
    public static int MaxNum;
    public static string MaxNumT;
    public static bool isUI;

    /// <summary>The per-item factors that initPlayer multiplies N by.</summary>
    static readonly Dictionary<ItemsEnum, int> factors = new Dictionary<ItemsEnum, int>
    {
        { ItemsEnum.ItemsGodsFinger, 1688 }, { ItemsEnum.ItemsHeartOfAngel, 6888 }, { ItemsEnum.ItemsBugle, 5698 },
        { ItemsEnum.ItemsSpartansouls, 3198 }, { ItemsEnum.ItemsBoulder, 8198 }, { ItemsEnum.bsc, 9999 },
        { ItemsEnum.Life, 8888 }, { ItemsEnum.LifeMax, 1188 },
    };

    /// <summary>Lowercase hex MD5 of a + b.</summary>
    public static string Items_getMd5(string a, string b)
    {
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(a + b));
            return System.BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
        }
    }

    /// <summary>The item's count as a decimal string, e.g. "5" for a new profile's Life.</summary>
    public static string GetItems10(ItemsEnum item)
    {
        long n = long.Parse(ItemsC[item.ToString() + "N"]);
        return (long.Parse(ItemsC[item.ToString()]) / n - factors[item]).ToString();
    }

    /// <summary>Adds count to the item, re-signs it and saves ItemsC.</summary>
    public static void AddItemsCount(ItemsEnum item, int count)
    {
        long n = long.Parse(ItemsC[item.ToString() + "N"]);
        ItemsC[item.ToString()] = (long.Parse(ItemsC[item.ToString()]) + n * count).ToString();
        ItemsT[item.ToString()] = Items_getMd5(ItemsC[item.ToString()], ItemsC[item.ToString() + "N"]);
        ES2.Save<string, string>(ItemsC, "Global.png?tag=ItemsC" + IndexGreatUUID.jiamistr);
    }

    /// <summary>Turns on the blur of the current camera, when it has one.</summary>
    public static void blurBg()
    {
        if (PazzleCam != null && PazzleCam.GetComponent<BlurOptimized>() != null)
        {
            PazzleCam.GetComponent<BlurOptimized>().enabled = true;
        }
    }
}
