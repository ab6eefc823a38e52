/*
 * Base for system data whose Init and Clear just call the empty OnInit and OnClear hooks that
 * subclasses override.
 */
using UnityEngine;

public class GameSystemDataBase
{
    public virtual void Init()
    {

        OnInit();
     

    }



    public virtual void OnInit()
    {

    }
    /// <summary>
    /// 清除数据
    /// </summary>
    public void Clear()
    {
        OnClear();
    }
    public virtual void OnClear()
    {

    }
}
