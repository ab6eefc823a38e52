// Stand-in for Steamworks.NET's SteamRemoteStorage: Steam Cloud files kept in a folder (empty while Steam is not initialised).
using System.IO;
using UnityEngine;

namespace Steamworks
{
    public static class SteamRemoteStorage
    {
        static string Folder
        {
            get { return Application.persistentDataPath + "/steam_remote"; }
        }

        static string[] Files()
        {
            string[] files = SteamAPI.initialized && Directory.Exists(Folder) ? Directory.GetFiles(Folder) : new string[0];
            System.Array.Sort(files, System.StringComparer.Ordinal);
            return files;
        }

        static string PathOf(string name)
        {
            return Path.Combine(Folder, name);
        }

        public static int GetFileSize(string name)
        {
            return SteamAPI.initialized && File.Exists(PathOf(name)) ? (int)new FileInfo(PathOf(name)).Length : 0;
        }

        public static int FileRead(string name, byte[] data, int size)
        {
            if (GetFileSize(name) == 0)
            {
                return 0;
            }
            // Steam reports a failed read (here: a file another process holds locked) as 0 bytes.
            try
            {
                using (var f = File.OpenRead(PathOf(name)))
                {
                    return f.Read(data, 0, size);
                }
            }
            catch (IOException)
            {
                return 0;
            }
        }

        public static bool FileWrite(string name, byte[] data, int size)
        {
            if (!SteamAPI.initialized)
            {
                return false;
            }
            Directory.CreateDirectory(Folder);
            // Writes without a quota check, while Steam refuses a write past the user's Cloud
            // quota.
            using (var f = File.Create(PathOf(name)))
            {
                f.Write(data, 0, size);
            }
            return true;
        }

        public static int GetFileCount()
        {
            return Files().Length;
        }

        public static string GetFileNameAndSize(int index, out int size)
        {
            string[] files = Files();
            string name = index >= 0 && index < files.Length ? Path.GetFileName(files[index]) : "";
            size = GetFileSize(name);
            return name;
        }

        public static bool FileDelete(string name)
        {
            if (!SteamAPI.initialized || !File.Exists(PathOf(name)))
            {
                return false;
            }
            File.Delete(PathOf(name));
            return true;
        }

        public static bool IsCloudEnabledForApp()
        {
            // Mirrors the init flag only; in Steamworks.NET the answer also depends on the user's
            // Steam Cloud setting for the app.
            return SteamAPI.initialized;
        }
    }
}
