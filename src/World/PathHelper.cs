/*
 * Builds the file-system paths and name strings used for resources, bundles, sprite atlases, save
 * data and logs, picking locations from Unity's Application paths and the running platform. Every
 * member is static and stateless, so calls may come in any order.
 */
using UnityEngine;

namespace World
{
    public static class PathHelper
    {
        public static string AppHotfixResPath
        {
            // Unlike the streaming-assets paths below, this one ends with a slash.
            get { return Application.persistentDataPath + "/"; }
        }
        public static string AppResPath
        {
            get { return Application.streamingAssetsPath; }
        }
        public static string AppResPathForWeb
        {
            get { return Application.streamingAssetsPath; }
        }

        /// <summary>
        /// Cuts off the file name at the last slash, then flattens folders:
        /// "Assets/Res/UI/Icon.png" gives "assets@res@ui". A path with no slash makes Remove throw.
        /// </summary>
        public static string DefaultPathToBundleName(string path)
        {
            int index = path.LastIndexOf("/");
            path = path.Remove(index);
            return path.Replace("/", "@").ToLower();
        }

        public static string DefaultSceneNameToBundleName(string sceneName)
        {
            return sceneName + ".unity3d";
        }

        public static string DefaultSpriteAtlasName(string tag)
        {
            return "Assets/Res/UI/SpliteAtlas/" + tag + ".spriteatlas";
        }

        public static string LocalSaveData
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.WindowsPlayer:
                        // In the editor, dataPath is the project's Assets folder, so this resolves
                        // to a SaveData folder beside it.
                        return Application.dataPath + "/../SaveData/";
                    case RuntimePlatform.IPhonePlayer:
                        return Application.persistentDataPath + "/SaveData/";
                    default:
                        return Application.persistentDataPath + "/SaveData/";
                }
            }
        }
        
        public static string LogDir
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.WindowsPlayer:
                       return  Application.dataPath + "/../Log/";
                    case RuntimePlatform.IPhonePlayer:
                    case RuntimePlatform.Android:
                        // The temporary cache folder may be cleared by the operating system.
                        return Application.temporaryCachePath + "/Log/";
                    default:
                        return Application.dataPath + "/../Log/";
                }
            }
        }
    }
}
