/*
 * Ends the football round: plays the pass or fail video depending on whether ShootInCount reached
 * winShootInCount, then shows the game panel with that score.
 */
using DG.Tweening;
using UnityEngine;

public class FootballGameFinishState : FootBallStatesBase
{
    public FootballGameFinishState(FootballGameMgr mgr) : base(mgr) { }
    public override void OnEnter()
    {
        //根据投进的球判断，播放对应的视频
        if (footballGameMgr.ShootInCount >= footballGameMgr.winShootInCount)
        {
            footballGameMgr.VideoPlayer.PlayPassScoreVideo(null);
        }
        else
        {
            footballGameMgr.VideoPlayer.PlayFailScoreVideo(null);
        }
        footballGameMgr.gamePanel.gameObject.SetActive(true);
        footballGameMgr.gamePanel.SetScore(footballGameMgr.ShootInCount);

    }
    public override void Tick()
    {
        base.Tick();
    }
    public override void OnExit()
    {
        base.OnExit();
       
    }
}
