/*
 * Stand-in for the Kongregate portal's stat call: prints the stat it would submit.
 */
using System;

public static class Kongregate
{
    public static void SubmitStat(string statName, int value) { Console.WriteLine("Kongregate: stat " + statName + " = " + value); }
}
