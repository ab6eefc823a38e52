/*
 * Chooses a random clip path for each game situation and plays it through MediaPlayerManager with
 * a fade, alternating between two DisplayUGUI targets on successive calls. The pass-ball choice
 * also sets mgr.curFlyInIndex, which selects the fly-in point and timings in BasketballGameMgr.
 */
using System;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using Random = UnityEngine.Random;

public class BasketballGameVideoPlayer : MonoBehaviour
{
    [Header("播放视频UI")]
    [SerializeField]
    private DisplayUGUI displayUGUI;

    [SerializeField] private DisplayUGUI displayUGUI1;

    [Header("角色将球传给主角视频")]
    [SerializeField]
    private string[] passBallVideoPath;
    [Header("篮球投入角色欢呼视频")]
    [SerializeField]
    private string[] cheerVideoPath;
    [Header("丢球时角色反应视频")]
    [SerializeField]
    private string[] loseBallVideoPath;
    [Header("常态视频")]
    [SerializeField]
    private string[] normalVideoPath;

    public BasketballGameMgr mgr;

    private bool isUseFirstUgui = true;
    
    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    } 

    public void PlayPassBallVideo(Action callback=null)
    {
        int random = 0;
        if (mgr.isFirst)
        {
            mgr.isFirst = false;
            // The first pass after each MiniGamePrepare always uses index 4, so passBallVideoPath
            // needs at least five entries.
            random = 4;
        }
        else
        {
            random = Random.Range(0, passBallVideoPath.Length);
        }


        mgr.curFlyInIndex = random;
        PlayVideo(passBallVideoPath[mgr.curFlyInIndex],callback);
    }

    public void PlayCheerVideo(Action callback = null)
    {
        PlayVideo(cheerVideoPath[Random.Range(0,cheerVideoPath.Length)],callback);
    }

    public void PlayLoseBallVideo(Action callback = null)
    {
        PlayVideo(loseBallVideoPath[Random.Range(0,loseBallVideoPath.Length)],callback);
    }

    public void PlayNormalVideo(Action callback = null)
    {
        // Only the idle clip loops; the other clips play once.
        PlayVideo(normalVideoPath[Random.Range(0,normalVideoPath.Length)],callback,true);
    }

    private Action videoEndCallback;
    private int callbackcount=0;
    private void PlayVideo(string path,Action callback=null,bool isLoop=false)
    {
        // The callback runs immediately, before playback is requested, not when the video ends.
        if (callback != null)
        {
            callback();
        }
        videoEndCallback = callback;
        var dis = isUseFirstUgui ? displayUGUI : displayUGUI1;


        MediaPlayerManager.Instance.PlayVideo(path, dis, isLoop, 0, MediaPlayerShowType.Fixed,
            TransitionType.Fade, 0.01f);
        // Flips the target so consecutive videos land on alternate displays.
        isUseFirstUgui = !isUseFirstUgui;

    }

    private void OnVideoEnd(params object[] kv)
    {
        if(videoEndCallback!=null)
            videoEndCallback();
    }
    
    
    private void Update()
    {
    }
}
