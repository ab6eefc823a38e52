// Stand-in for Unity's UnityEngine.Application and RuntimePlatform (paths set by the host; Quit ends the loop).
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static string streamingAssetsPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "save");
        /// <summary>
        /// Unity's dataPath is the game's own data folder, not a folder under persistentDataPath.
        /// </summary>
        public static string dataPath => persistentDataPath + "/Game_Data";
        public static string temporaryCachePath => persistentDataPath + "/Temp";
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            if (EngineHost.QuitRequested) return;
            foreach (var b in EngineHost.s_Behaviours.ToArray().Where(b => Object.Alive(b) && b.m_Awoken)) b.Send("OnApplicationQuit");
            EngineHost.QuitRequested = true;
        }
    }
}
