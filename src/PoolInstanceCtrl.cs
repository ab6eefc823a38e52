/*
 * Base behaviour for pooled instances: Init copies the data's name and config ID and resets the
 * timer. FixedUpdate accumulates time and calls OnUpdate until DoEnd marks the instance ended and
 * calls OnEnd once.
 */
using UnityEngine;

public class PoolInstanceCtrl<T> : MonoBehaviour where T : PoolInstanceData
{
    public uint instanceID;
    public int cfgID;
    public bool isEnd;
    public float fCurTime;
    public T instanceData;
    public void Init(T t)
    {
        OnInit(t);
    }

    public virtual void OnInit(T t)
    {
        instanceData = t;
        name = t.name;
        cfgID = t.cfgID;
        isEnd = false;
        fCurTime = 0;
    }

    public void FixedUpdate()
    {
        if (isEnd)
            return;
        fCurTime += Time.deltaTime;
        OnUpdate();
    }

    public virtual void OnUpdate()
    {

    }

    public virtual void OnEnd()
    {

    }

    public virtual void DoEnd()
    {
        if (isEnd)
            return;
        isEnd = true;
        OnEnd();
    }
}
