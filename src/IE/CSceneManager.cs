/*
 * Loads scenes one at a time through the global resource manager and keeps two handles: the newest
 * load and the one before it, so the previous scene can later be reactivated or unloaded.
 * LoadScene refuses to start while curLoadingSceneName is set. Its Completed callback clears that
 * name, calls UnityHelper.ClearMemory, optionally makes the scene active and starts an optional
 * coroutine. ActivateSceneAsync finishes a load started with activeOnLoad false, and the unload
 * methods release either handle asynchronously and then run a callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using System;
using SUIFW;
using UnityEngine.AddressableAssets;
using Object = System.Object;

namespace IE
{
    public class CSceneManager : ManagerBase
    {
        /// <summary>
        /// Until the first LoadScene this handle is the default, invalid one, which is why every
        /// other method checks IsValid first.
        /// </summary>
        public AsyncOperationHandle<SceneInstance> curLoadAsyncOperation;
        public AsyncOperationHandle<SceneInstance> PreLoadAsyncOperation;
        /// <summary>
        /// Non-null while a load is in flight. It acts as the only guard against overlapping loads.
        /// </summary>
        string curLoadingSceneName;
        public void LoadScene(string name, bool activeOnLoad = true, IEnumerator onLoadScenePause = null,LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (curLoadingSceneName != null)                        //若正在加载一个场景则不执行加载操作
                return;
            
            // The old handle is shifted before being overwritten. For example, loading A and then
            // B leaves PreLoadAsyncOperation on A and curLoadAsyncOperation on B.
            PreLoadAsyncOperation = curLoadAsyncOperation;
            curLoadAsyncOperation = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadScene(name, mode, activeOnLoad, 100);

            // This is set right after the load starts, so any LoadScene call made before Completed
            // fires returns early.
            curLoadingSceneName = name;

            curLoadAsyncOperation.Completed += handle =>
            {
                UnityHelper.ClearMemory();
                curLoadingSceneName = null;
                // New objects go into the active scene, so the loaded scene is made active even in
                // additive mode; a scene loaded without activation is made active once activated.
                if (activeOnLoad)
                {
                    SceneManager.SetActiveScene(curLoadAsyncOperation.Result.Scene);
                }

                if (onLoadScenePause != null)
                {
                    // The caller's coroutine only starts after the scene has finished loading and,
                    // when activeOnLoad is true, has become the active scene.
                    StartCoroutine(onLoadScenePause);
                }
            };
        }

        /// <summary>
        /// 激活场景
        /// </summary>
        public void ActivateSceneAsync()
        {
            if (curLoadAsyncOperation.IsValid())
            {
                // The scene is captured before activation so the completion callback can make it
                // the active scene.
                var scene = curLoadAsyncOperation.Result.Scene;
                curLoadAsyncOperation.Result.ActivateAsync().completed+= operation =>
                {
                    SceneManager.SetActiveScene(scene);
                    Debug.Log("加载后当前激活的场景" + SceneManager.GetActiveScene().name);
                };
                // The loading name is cleared immediately, not when activation completes, so a new
                // LoadScene may start while activation is still running.
                curLoadingSceneName = null;
            }
        }

        public void UnLoadPreviousSceneAsync(Action callback)
        {
            if (PreLoadAsyncOperation.IsValid())
            {
                // The callback runs only if a previous handle exists. Otherwise nothing happens
                // and the callback is never invoked.
                MonoSingleton<GlobalManager>.Instance.resourceManager.UnLoadScene(PreLoadAsyncOperation).Completed += handle =>
                {
                    callback?.Invoke();
                };
            }
        }
        
        public void UnLoadAdditiveSceneAsync(Action callback)
        {
            if (curLoadAsyncOperation.IsValid())
            {
                // This unloads the newest handle. It suits a scene loaded in additive mode, and
                // the callback is skipped when the handle is invalid.
                MonoSingleton<GlobalManager>.Instance.resourceManager.UnLoadScene(curLoadAsyncOperation).Completed += handle =>
                {
                    callback?.Invoke();
                };
            }
        }
        
        public void ActivatePreviousScene(Action callback)
        {
            if (PreLoadAsyncOperation.IsValid())
            {
                // This switches the active scene back to the one loaded before the latest
                // LoadScene. It assumes that scene is still loaded.
                SceneManager.SetActiveScene(PreLoadAsyncOperation.Result.Scene);
                if (callback != null)
                {
                    callback.Invoke();
                }
            }
        }
    }
}
