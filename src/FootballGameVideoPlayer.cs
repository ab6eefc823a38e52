/*
 * Picks a random clip path from one of five inspector lists for each game moment and passes it,
 * with an optional callback, to PlayVideo. PlayVideo as written invokes the callback at once and
 * does not use the path. While the component is enabled it listens for the "LessThanAsecond"
 * message. When that message arrives, the display is hidden and videoEndCallback, if set, is run.
 */
using System;
using RenderHeads.Media.AVProVideo;
using UnityEngine;

public class FootballGameVideoPlayer : MonoBehaviour
{
    [Header("播放视频UI")]
    [SerializeField]
    private DisplayUGUI displayUGUI;
    [Header("游戏开始前鼓励视频")]
    [SerializeField]
    private string[] startVideoPath;
    [Header("进球夸奖视频")]
    [SerializeField]
    private string[] goalVideoPath;
    [Header("丢球吐槽视频")]
    [SerializeField]
    private string[] saveVideoPath;
    [Header("结算分数达标视频")]
    [SerializeField]
    private string[] passVideoPath;
    [Header("结算分数未达标视频")]
    [SerializeField]
    private string[] failVideoPath;
    /// <summary>
    /// Invoked by OnVideoEnd through a null check, so an unset callback does nothing.
    /// </summary>
    private Action videoEndCallback;

    void OnEnable()
    {
        // Paired with the removal in OnDisable so a disabled player does not react to the message.
        MessageCenter.AddMsgListener("LessThanAsecond", OnVideoEnd);
    }
    void OnDisable()
    {
        MessageCenter.RemoveMsgListener("LessThanAsecond", OnVideoEnd);
    }
    private void PlayVideo(string path, Action callback = null)
    {
        callback?.Invoke();
    }
    public void PlayBeforeGameEncourageVideo(Action callback = null)
    {
        // With int bounds Random.Range excludes the maximum, so any index from 0 to Length-1 can
        // come up; an empty array throws on indexing.
        PlayVideo(startVideoPath[UnityEngine.Random.Range(0, startVideoPath.Length)], callback);
    }
    public void PlayGoalPraiseVideo(Action callback = null)
    {
        PlayVideo(goalVideoPath[UnityEngine.Random.Range(0, goalVideoPath.Length)], callback);
    }
    public void PlaySaveCritiqueVideo(Action callback = null)
    {
        PlayVideo(saveVideoPath[UnityEngine.Random.Range(0, saveVideoPath.Length)], callback);
    }
    public void PlayPassScoreVideo(Action callback = null)
    {
        PlayVideo(passVideoPath[UnityEngine.Random.Range(0, passVideoPath.Length)], callback);
    }
    public void PlayFailScoreVideo(Action callback = null)
    {
        PlayVideo(failVideoPath[UnityEngine.Random.Range(0, failVideoPath.Length)], callback);
    }
    private void OnVideoEnd(params object[] kv)
    {
        displayUGUI.enabled = false;
        videoEndCallback?.Invoke();
    }
}
