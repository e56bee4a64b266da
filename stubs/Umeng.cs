/*
 * Stand-in for the Umeng analytics SDK. Calls print one line each. In place of Umeng's server,
 * UpdateOnlineConfig reads the online parameters from the key=value file that UMENG_ONLINE_CONFIG
 * names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Umeng
{
    public static class Analytics
    {
        static Dictionary<string, string> config;

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Console.WriteLine("Umeng: start app " + appKey + " channel " + channelId);
        }
        public static void SetLogEnabled(bool value) { }
        public static void UpdateOnlineConfig()
        {
            string file = Environment.GetEnvironmentVariable("UMENG_ONLINE_CONFIG");
            config = file != null && File.Exists(file)
                ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim())
                : new Dictionary<string, string>();
            Console.WriteLine("Umeng: online config, " + config.Count + " params");
        }
        /// <summary>The online parameter, or null before UpdateOnlineConfig or without it.</summary>
        public static string GetConfigParamForKey(string key)
        {
            return config != null && config.TryGetValue(key, out string value) ? value : null;
        }
    }

    public static class GA
    {
        public enum BonusSource { 玩家赠送 = 1, Source2 = 2 }
        public static void StartLevel(string level) { Console.WriteLine("Umeng: StartLevel " + level); }
        public static void FinishLevel(string level) { Console.WriteLine("Umeng: FinishLevel " + level); }
        public static void FailLevel(string level) { Console.WriteLine("Umeng: FailLevel " + level); }
        public static void Bonus(double coin, BonusSource source) { Console.WriteLine("Umeng: Bonus " + coin + " from " + source); }
    }
}
