/*
 * The character stat tables, read from Resources/Stats: one row a table, character and level,
 * e.g. "Attack Coins 0 10".
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each Rows call reloads and splits the whole Stats asset, so each of the seven init methods
/// parses it again and keeps only its own table's lines.
/// </summary>
static class StatTable
{
    /// <summary>The table's rows keyed "Character,level", with the value in x.</summary>
    internal static Dictionary<string, Vector3> Rows(string table)
    {
        Dictionary<string, Vector3> rows = new Dictionary<string, Vector3>();
        foreach (string line in Resources.Load<TextAsset>("Stats").text.Split('\n'))
        {
            // Splitting on runs of spaces, tabs and carriage returns accepts any whitespace
            // between columns and Windows line ends. A line without exactly four fields, such as a
            // blank one, is skipped.
            string[] f = line.Split(new[] { ' ', '\t', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (f.Length == 4 && f[0] == table)
            {
                // For "Attack Coins 0 10" the key is "Coins,0" and the vector (10, 0, 0).
                // Invariant parsing keeps "1.5" the same under any locale, and a repeated
                // character and level keeps its last row.
                rows[f[1] + "," + f[2]] = new Vector3(float.Parse(f[3], System.Globalization.CultureInfo.InvariantCulture), 0, 0);
            }
        }
        return rows;
    }
}

public static class AttackValues
{
    public static bool isinit;
    static Dictionary<string, Vector3> rows;
    public static void init() { rows = StatTable.Rows("Attack"); isinit = true; }
    /// <summary>
    /// init must run first, or rows is null. getData(Chacter.Coins, 0) reads "Coins,0", and an
    /// absent row throws KeyNotFoundException.
    /// </summary>
    public static Vector3 getData(Chacter chacter, int level) { return rows[chacter + "," + level]; }
}

public static class DefenseValues { static Dictionary<string, Vector3> rows; public static void init() { rows = StatTable.Rows("Defense"); } }
public static class HPValues { static Dictionary<string, Vector3> rows; public static void init() { rows = StatTable.Rows("HP"); } }
public static class SpeedValues { static Dictionary<string, Vector3> rows; public static void init() { rows = StatTable.Rows("Speed"); } }
public static class CRIValues { static Dictionary<string, Vector3> rows; public static void init() { rows = StatTable.Rows("CRI"); } }
public static class gailvValues { static Dictionary<string, Vector3> rows; public static void init() { rows = StatTable.Rows("gailv"); } }
public static class ItemsValues { static Dictionary<string, Vector3> rows; public static void init() { rows = StatTable.Rows("Items"); } }
