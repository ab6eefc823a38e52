using UnityEngine;

public class FootballGameResetState : FootBallStatesBase
{
    public FootballGameResetState(FootballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        // The manager is reset before a new level is read, so the new level's data is not cleared
        // afterwards.
        footballGameMgr.Reset();
        footballGameMgr.ReadLevelInfo(ChooseLevelIndex(footballGameMgr.curLevelInfo.name));
        footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.PrepareStage);
    }

    public override void Tick()
    {
        base.Tick();
    }

    public virtual void OnExit()
    {
    }

    /// <summary>
    /// Picks a random level other than the current one by retrying. With only one level, or all
    /// levels sharing the current name, the first pick is kept.
    /// </summary>
    private int ChooseLevelIndex (string curLevelName)
    {
        int index = Random.Range(0, footballGameMgr.levelInfo.Length);
        if (footballGameMgr.levelInfo[index].name == curLevelName &&
            System.Array.Exists(footballGameMgr.levelInfo, level => level.name != curLevelName))
        {
            return ChooseLevelIndex(curLevelName);
        }
        return index;
    }
}
