using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Public entry points are plain wrappers; subclasses change behaviour by overriding the On
/// methods, and the innings handlers do nothing by default.
/// </summary>
public class GameSystemBase : ManagerBase
{

    protected override bool isUseUpdate => false;


   
    /// <summary>
    /// 对局结果
    /// </summary>
    public void GameMatchResult()
    {
        OnGameMatchResult();
    }


    /// <summary>
    /// 对局结果
    /// </summary>
    public virtual void OnGameMatchResult()
    {
        // Both match result and match end clear by default, so an override that skips the base
        // call keeps its data.
        Clear();
    }


    /// <summary>
    /// 开始对局
    /// </summary>
    public void StartMatchGame()
    {
        OnStartMatchGame();
    }

    /// <summary>
    /// 开始对局
    /// </summary>
    public virtual void OnStartMatchGame()
    {
      
    }

    /// <summary>
    /// 开始回合
    /// </summary>
    public void StartInningsGame()
    {
        OnStartInningsGame();
    }

    /// <summary>
    /// 开始回合
    /// </summary>
    public virtual void OnStartInningsGame()
    {

    }

    /// <summary>
    /// 对局结束
    /// </summary>
    public void GameMatchEnd()
    {
        OnGameMatchEnd();
    }


    /// <summary>
    /// 回合结果
    /// </summary>
    public void GameInningsResult()
    {
        OnGameInningsResult();
    }

    /// <summary>
    /// 回合结束
    /// </summary>
    public void GameInningsEnd()
    {
        OnGameInningsEnd();
    }

    /// <summary>
    /// 回合结束
    /// </summary>
    public virtual void OnGameInningsEnd()
    {

    }

    /// <summary>
    /// 回合结果
    /// </summary>
    public virtual void OnGameInningsResult()
    {

    }


    /// <summary>
    /// 对局结束
    /// </summary>
    public virtual void OnGameMatchEnd()
    {
        Clear();
    }
}
