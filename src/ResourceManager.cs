/*
 * Loads game assets synchronously through Addressables and wraps scene loading and unloading as
 * async handles. Most typed loaders format a GameConst path template around a short name and pass
 * it to LoadResource. LoadResource normalises backslashes, blocks on the handle, logs any
 * exception, and logs an error when the result is null. Animation clips are cached per path, while
 * multi-sprite lookups read from Resources instead of Addressables.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.AddressableAssets.ResourceLocators;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.ResourceManagement.ResourceProviders;
using SUIFW;
using UnityEngine.ResourceManagement.AsyncOperations;
using TMPro;

public class ResourceManager : ManagerBase
{
	public void UnLoadResource(GameObject go)
	{
		UnityEngine.Object.Destroy(go);
	}

	public GameObject LoadModel(string path)
	{
		return UnityEngine.Object.Instantiate(LoadPrefab(path));
	}

	/// <summary>
	/// The effect is created as a child of the UI manager's CanTransformEffect transform.
	/// </summary>
	public GameObject CreateEffect(string path)
	{
		return UnityEngine.Object.Instantiate(LoadResource<GameObject>(string.Format(GameConst.Effect_ResPath, path)), UIManager.Instance.CanTransformEffect);
	}

	public GameObject LoadGameObject(string path)
	{
		return LoadResource<GameObject>(path);
	}

	public GameObject LoadPrefab(string path)
	{
		return LoadResource<GameObject>(string.Format(GameConst.Prefab_ResPath, path));
	}

	public Sprite LoadSprite(string path)
	{
		return LoadResource<Sprite>(string.Format(GameConst.Sprite_ResPath, path));
    }

    public Font LoadFont(string path)
    {
        return LoadResource<Font>(path);
    }

    public TMP_FontAsset LoadFontAsset(string path)
    {
       return LoadResource<TMP_FontAsset>(path);
    }

    /// <summary>
    /// First checks every registered locator for the key as an AudioClip, so a missing clip returns
    /// null without LoadResource's error log.
    /// </summary>
    public AudioClip LoadAudioClip(string path)
	{
		if (Addressables.ResourceLocators.Any((IResourceLocator locator) => locator.Locate(path, typeof(AudioClip), out _)))
		{
			return LoadResource<AudioClip>(path);
		}
		return null;
	}

	public Texture2D LoadTexture2d(string path)
	{
		return LoadResource<Texture2D>(string.Format(GameConst.Texture_ResPath, path));
    }

    public Sprite LoadSpriteFromMulti(string spritePath)
    {
        var path = string.Format(GameConst.Sprite_ResPath, spritePath);
        // The folder is everything before the last underscore and the sprite name is everything
        // after the last slash without its extension, so "a/b_3.png" looks in "a/b" for a sprite
        // named "b_3"; a path with no underscore makes Substring throw.
        int index = path.LastIndexOf("_");
        string pp = path.Substring(0, index);//精灵图文件夹路径
        int lastIndex = path.LastIndexOf("/");
        string sName = System.IO.Path.GetFileNameWithoutExtension(path.Substring(lastIndex + 1));//精灵名


        Sprite load = null;
        // Loads every sprite in the folder and keeps the first one whose name matches; if nothing
        // matches, the result is null.
        var all = LoadAllResource<Sprite>(pp);
        if (all != null)
        {
            foreach (var item in all)
            {
                if (item.name == sName)
                {
                    load = item as Sprite;
                    break;
                }
            }
        }
        return load;
    }

    /// <summary>
    /// Only non-null clips are cached, so a failing path is retried, and logged again, on every
    /// call.
    /// </summary>
    public AnimationClip LoadAnimClip(string path)
	{
		if (!resAnimClipDic.ContainsKey(path))
		{
			AnimationClip animationClip = LoadResource<AnimationClip>(path);
			if (animationClip != null)
			{
				resAnimClipDic.Add(path, animationClip);
			}
		}
		if (resAnimClipDic.ContainsKey(path))
		{
			return resAnimClipDic[path];
		}
		return null;
	}

	/// <summary>
	/// WaitForCompletion blocks the calling thread until the asset is loaded. An exception is only
	/// logged and leaves result at null, so callers get null both for a missing key and for a
	/// failed load.
	/// </summary>
	public T LoadResource<T>(string path) where T : UnityEngine.Object
	{
		path = path.Replace("\\", "/");
		T result = default(T);
		try
		{
			result = Addressables.LoadAssetAsync<T>(path).WaitForCompletion();
        }
        catch(Exception e)
        {
			 Debug.Log("**************"+" e:"+e);
        }
       if (result == null)
		{
			Debug.LogError("=======加载资源失败，尝试按F1在addressable中重新生成资源列表。资源名字:" + path);
		}
		return result;
	}

	/// <summary>
	/// The id becomes an address under Scene/, so "Main" loads "Scene/Main.unity". The returned
	/// handle is what UnLoadScene needs later.
	/// </summary>
	public AsyncOperationHandle<SceneInstance> LoadScene(string sceneID, LoadSceneMode mode = LoadSceneMode.Single, bool activeOnLoad = true, int priority = 100)
	{
		
			sceneID = "Scene/" + sceneID + ".unity";

        return Addressables.LoadSceneAsync(sceneID, mode, activeOnLoad, priority);
	}

    /// <summary>
    /// 卸载场景
    /// </summary>
    /// <param name="handle">场景句柄，在加载场景的时候获取</param>
    /// <returns></returns>
    public AsyncOperationHandle<SceneInstance> UnLoadScene(AsyncOperationHandle<SceneInstance> handle)
	{
		return Addressables.UnloadSceneAsync(handle);
	}

	public UnityEngine.Object[] LoadAllResource<T>(string path) where T : UnityEngine.Object
	{
		// Resources paths take no extension, so an extension is removed; a path without one is
		// used as it is.
		UnityEngine.Object[] array = Resources.LoadAll<T>(System.IO.Path.ChangeExtension(path, null));
	
		return array;
    }

    /// <summary>
    /// Cache for LoadAnimClip, keyed by the path exactly as passed in, before any slash
    /// normalisation.
    /// </summary>
    private Dictionary<string, AnimationClip> resAnimClipDic = new Dictionary<string, AnimationClip>();
}
