// Stand-in for Steamworks.NET's SteamUserStats: achievements kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly SortedDictionary<string, bool> achievements = new SortedDictionary<string, bool>();

        public static bool GetAchievement(string name, out bool achieved)
        {
            achievements.TryGetValue(name, out achieved);
            // This is true even for an unknown name, while Steam returns false for an achievement
            // that is not defined.
            return SteamAPI.initialized;
        }

        public static bool SetAchievement(string name)
        {
            return Put(name, true);
        }

        public static bool ClearAchievement(string name)
        {
            return Put(name, false);
        }

        public static bool StoreStats()
        {
            return SteamAPI.initialized;
        }

        public static uint GetNumAchievements()
        {
            return (uint)achievements.Count;
        }

        public static string GetAchievementName(uint index)
        {
            foreach (var name in achievements.Keys)
            {
                if (index-- == 0)
                {
                    return name;
                }
            }
            return "";
        }

        static bool Put(string name, bool achieved)
        {
            if (SteamAPI.initialized)
            {
                achievements[name] = achieved;
            }
            return SteamAPI.initialized;
        }
    }
}
