/*
 * Gives each subclass T one shared component instance that outlives scene loads. Instance builds a
 * GameObject named after T on first access and calls Create on it. Awake instead lets a copy
 * already placed in a scene claim the slot and run Init. DestroySelf runs Dispose and clears the
 * slot, so the next access builds a fresh instance.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    protected static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject g = new GameObject(typeof(T).Name);
                mInstance = g.AddComponent<T>();
                DontDestroyOnLoad(g);
                // AddComponent has already run Awake, which stored this instance and ran Init, so
                // a lazily built instance gets Init first and Create second.
                mInstance.Create();
            }
            return mInstance;
        }
    }

    public void Startup()
    {

    }

    protected void Awake()
    {
        // A later instance (the scene loaded again) does not replace the stored one; it is destroyed
        // and does not run Init.
        if (mInstance == null)
        {
            mInstance = this as T;
        }
        else if (mInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        Init();
    }

    protected virtual void Create()
    {

    }

    protected virtual void Init() { }

    public void OnDestroy()
    {
    }

    public void DestroySelf()
    {
        Dispose();
        mInstance = null;
        Destroy(gameObject);
    }

    public virtual void Dispose() { }
}
