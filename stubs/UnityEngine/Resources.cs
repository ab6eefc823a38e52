// Stand-in for Unity's UnityEngine.Resources (no Resources folder ships; see AssetStore for loaded assets).
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance) => string.IsNullOrEmpty(path) ? null : AssetStore.Load(path, systemTypeInstance);

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        /// <summary>
        /// Always returns an empty array, while Unity returns the assets found at the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];

        public static T GetBuiltinResource<T>(string path) where T : Object => (T)AssetStore.Load(path, typeof(T));

        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            EngineHost.AllObjects(true).Concat(AssetStore.Loaded.OfType<GameObject>().SelectMany(g => g.Walk(true)))
                .SelectMany(g => g.GetComponents<T>()).Concat(AssetStore.Loaded.OfType<T>()).Distinct().ToArray();
    }
}
