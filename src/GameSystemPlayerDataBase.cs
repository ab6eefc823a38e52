/*
 * Base whose overridable Init and Clear call the empty OnInit and OnClear hooks.
 */
using UnityEngine;

public class GameSystemPlayerDataBase
{

    public virtual void Init()
    {
        OnInit();
    }

    public virtual void OnInit()
    {

    }

    public virtual void Clear()
    {
        OnClear();
    }

    public virtual void OnClear()
    {

    }
}
