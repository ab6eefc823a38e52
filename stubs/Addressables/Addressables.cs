// Stand-in for Unity Addressables (Addressables, IResourceLocator, IResourceLocation, SceneInstance): assets come from the Resources stand-in; no scenes exist.
using System;
using System.Collections.Generic;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public static readonly IEnumerable<IResourceLocator> ResourceLocators = new IResourceLocator[] { new ResourcesLocator() };

        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key)
        {
            // Loads at once through Resources and gives default on a miss or a wrong type, unlike
            // Addressables, which loads asynchronously and fails the handle on an unknown key.
            return new AsyncOperationHandle<T>(Resources.Load(key as string, typeof(T)) is T t ? t : default(T));
        }

        // Loads hold nothing beyond the Resources stand-in's own cache, so a release has nothing to free.
        public static void Release<T>(AsyncOperationHandle<T> handle)
        {
        }

        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode mode, bool activateOnLoad, int priority)
        {
            // Loads no scene and returns a default SceneInstance whose Scene is not valid, unlike
            // Addressables, which loads the scene.
            Debug.Log("Addressables: scene " + key + " is not part of the stand-in; loading it does nothing");
            return new AsyncOperationHandle<SceneInstance>(new SceneInstance());
        }

        public static AsyncOperationHandle<SceneInstance> UnloadSceneAsync(AsyncOperationHandle<SceneInstance> handle)
        {
            Debug.Log("Addressables: scene unloaded (nothing to unload)");
            return new AsyncOperationHandle<SceneInstance>(handle.Result);
        }

        sealed class ResourcesLocator : IResourceLocator
        {
            public bool Locate(object key, Type type, out IList<IResourceLocation> locations)
            {
                locations = Resources.Load(key as string, type) != null ? new IResourceLocation[] { new Location() } : null;
                return locations != null;
            }
        }

        sealed class Location : IResourceLocation
        {
        }
    }

    namespace ResourceLocators
    {
        public interface IResourceLocator
        {
            bool Locate(object key, Type type, out IList<IResourceLocation> locations);
        }
    }
}

namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        public Scene Scene { get; }

        public AsyncOperation ActivateAsync()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
