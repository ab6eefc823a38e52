/*
 * Runs the basketball mini-game as a state machine: one instance of each BasketballStatesBase
 * subclass is kept in a dictionary keyed by EBasketballGameState, and the current one is ticked
 * each frame unless the global mini-game pause is set. It also holds the scene references, path
 * points and shot counters that the states read through its properties. Messages drive each round:
 * MiniGamePrepare resets and shows the countdown, StartCountDown resumes the shared media player,
 * MiniGameInit starts music, enables input and enters Prepare, and OnGameEnd clears the global
 * playing flag.
 */
using System.Collections.Generic;
using DG.Tweening;
using SUIFW;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using TMPro;

public class BasketballGameMgr : MonoBehaviour
{

    [Header("篮球投球时间")]
    [SerializeField]
    private float ballShootTime=1.0f;
    
    [Header("ui面板")]
    [SerializeField]
    private BasketballGamePanel panel;
    
    [Header("剩余篮球个数")]
    [SerializeField]
    private TMP_Text remainCount;

    [Header("篮球")]
    [SerializeField]
    private BasketballController basketball;
    [Header("力量条")]
    [SerializeField]
    private BasketballPowerBar powerBar;
    [Header("碰框特效")]
    [SerializeField]
    private BasketballBlockedEffectController blockedEffectController;
    [Header("篮筐")]
    [SerializeField]
    private BasketController basket;
    [Header("BGM播放器")]
    [SerializeField]
    private BasketballAudioPlayer audioPlayer;

    [Header("投球点")]
    public RectTransform shootPoint;

    [Header("篮球飞入贝塞尔曲线控制点")]
    public RectTransform ballFlyInBezierPoint;
    /// <summary>
    /// Read in parallel by curFlyInIndex: in flyAndDelayTimes, x is the fly-in time and y the
    /// delay. Both lists need an entry for every index BasketballGameVideoPlayer can choose,
    /// including 4 on the first pass, or the getters throw.
    /// </summary>
    public List<RectTransform> ballFlyInPoints = new List<RectTransform>();
    public List<Vector2> flyAndDelayTimes = new List<Vector2>();
    
    [Header("篮球进球射入球筐点")]
    public RectTransform ballShootInPoint;
    [Header("篮球进球贝塞尔控制点")]
    public RectTransform ballShootBezierPoint;
    [Header("篮球进球贝塞尔控制点2")]
    public RectTransform ballShootSecondBezierPoint;
    [Header("篮球进球落地点")]
    public RectTransform ballShootInEndPoint;

    [Header("篮球投空贝塞尔控制点")]
    public RectTransform ballEmptyBezierPoint;
    [Header("篮球投空贝塞尔控制点2")]
    public RectTransform ballEmptySecondBezierPoint;
    [Header("篮球投空落地点")]
    public RectTransform ballEmptyEndPoint;

    [Header("碰框前贝塞尔控制点")]
    public RectTransform ballHitBasketBezierPoint;
    [Header("碰框前贝塞尔控制点2")]
    public RectTransform ballHitBasketSecondBezierPoint;
    
    [Header("篮球碰框点")]
    public RectTransform ballHitBasketPoint;
    [Header("碰框后贝塞尔控制点")]
    public RectTransform ballHitBasketAfterBezierPoint;
    [Header("碰框后贝塞尔控制点2")]
    public RectTransform ballHitBasketAfterSecondBezierPoint;
    [Header("碰框后落地点")]
    public RectTransform ballHitBasketAfterEndPoint;

    
    [Header("视频播放管理器")]
    [SerializeField]
    private BasketballGameVideoPlayer videoPlayer;
    public BasketballGameVideoPlayer VideoPlayer
    {
        get
        {
            return videoPlayer;
        }
    }
    
    public BasketballBlockedEffectController BlockedEffectController
    {
        get
        {
            return blockedEffectController;
        }
    }

    public BasketballGamePanel Panel
    {
        get { return panel; }
    }

    


    public bool ifAnglePerfect;
    public bool ifPowerPerfect;
    public bool ifMousePressed;
    
    
    /// <summary>
    /// Found on a parent; kept non-interactable from Awake until MiniGameInit, so input is off
    /// during the countdown.
    /// </summary>
    private CanvasGroup _canvasGroup;

    /// <summary>
    /// Assign through the property so the remaining-ball text stays in sync: it shows 10 minus
    /// shots, e.g. 3 shots shows 7, and counts above 10 show negative numbers.
    /// </summary>
    public int ShootCount
    {
        get { return shootCount; }
        set
        {
            shootCount = value;
            remainCount.text = (10 - shootCount).ToString();
        }
    }

    public int ShootInCount
    {
        get { return shootInCount; }
        set
        {
            shootInCount = value;
            // Each assignment also pushes the value to the panel's scoreboard.
            panel.SetScoreBoardTxt(value);
        }
    }

    public BasketballAudioPlayer AudioPlayer
    {
        get
        {
            return audioPlayer;
        }
    }

    private int shootInCount;
    private int shootCount;

    public float BallShootTime
    {
        get
        {
            return ballShootTime;
        }
    }

    public BasketController Basket
    {
        get
        {
            return basket;
        }
    }

    public BasketballPowerBar PowerBar
    {
        get
        {
            return powerBar;
        }
    }

    public BasketballController Basketball
    {
        get
        {
            return basketball;
        }
    }

    public RectTransform BallFlyInBezierPoint
    {
        get { return ballFlyInBezierPoint; }
    }

    public RectTransform ShootPoint
    {
        get { return shootPoint; }
    }

    /// <summary>
    /// Set again on every MiniGamePrepare and cleared by the first PlayPassBallVideo, which then
    /// forces fly-in index 4.
    /// </summary>
    public bool isFirst = true;
    public int curFlyInIndex;
    
    public float flyInTime
    {
        get { return flyAndDelayTimes[curFlyInIndex].x; }
    }
    
    public float flyInDelayTime
    {
        get { return flyAndDelayTimes[curFlyInIndex].y; }
    }

    public RectTransform BallFlyInPoint
    {
        get { return ballFlyInPoints[curFlyInIndex]; }
    }

    private void Awake()
    {
        _canvasGroup=GetComponentInParent<CanvasGroup>();
        _canvasGroup.interactable = false;
    }

    private void Start()
    {
        // States are built here, so ChangeState, and with it a MiniGameInit message, must not
        // arrive before Start runs.
        InitStateDic();
    }

    private BasketballStatesBase _currentState;
    private Dictionary<EBasketballGameState, BasketballStatesBase> _statesDic;
    private void Update()
    {
        // The media check runs every frame, even before any state is set or while paused.
        MediaPlayerManager.Instance.MiniGamePlayCheck();
        if(_currentState!= null && !MonoSingleton<GlobalManager>.Instance.miniGameManager.isPauseGameGlobal)
            _currentState.Tick();
    }

    private void OnEnable()
    {
        MessageCenter.AddMsgListener("MiniGamePrepare", OnMiniGameEnter);
        MessageCenter.AddMsgListener("MiniGameInit",InitGame);
        MessageCenter.AddMsgListener("OnGameEnd",OnGameEnd);
        MessageCenter.AddMsgListener("StartCountDown",OnStartTimeCount);
    }

    private void OnDisable()
    {
        // KillAll(false) stops every running DOTween tween in the app without completing it, not
        // only this game's tweens.
        DOTween.KillAll(false);
        UIManager.Instance.RecycleAllUIText();
        MessageCenter.RemoveMsgListener("MiniGamePrepare", OnMiniGameEnter);
        MessageCenter.RemoveMsgListener("MiniGameInit",InitGame);
        MessageCenter.RemoveMsgListener("OnGameEnd",OnGameEnd);
        MessageCenter.RemoveMsgListener("StartCountDown",OnStartTimeCount);
    }

    /// <summary>
    /// Resets the counters and drops the last entry's state before the countdown panel shows, then
    /// starts the looping idle video and pauses the shared media player until StartCountDown resumes it.
    /// </summary>
    private void OnMiniGameEnter(params object[] kv)
    {
        Reset();
        // Dropping the state means the next ChangeState skips OnExit for whatever state was
        // running when the game was last left.
        _currentState = null;
        isFirst = true;
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = true;
        UIManager.Instance.ShowUIForms("TimeCountdownPanel",3);
        VideoPlayer.PlayNormalVideo();
        MediaPlayerManager.Instance.PauseVideo();
    }

    private void InitGame(params object[] kv)
    {
        AudioPlayer.PlayBGM();
        _canvasGroup.interactable = true;
        // Input is enabled before entering Prepare, so Prepare's OnEnter already sees an
        // interactable canvas.
        ChangeState(EBasketballGameState.Prepare);

    }

    private void OnStartTimeCount(object[] kv)
    {
        MediaPlayerManager.Instance.StartVideo();
    }
    
    
    private void OnGameEnd(params object[] kv)
    {
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = false;
    }

    private void InitStateDic()
    {
        _statesDic = new Dictionary<EBasketballGameState, BasketballStatesBase>();
        _statesDic.Add(EBasketballGameState.Prepare,new BasketballPrepareState(this));
        _statesDic.Add(EBasketballGameState.FlyIn,new BasketballFlyInState(this));
        _statesDic.Add(EBasketballGameState.ChooseAngle,new BasketballChooseAngleState(this));
        _statesDic.Add(EBasketballGameState.ChoosePower,new BasketballPowerChooseState(this));
        _statesDic.Add(EBasketballGameState.ResultJudge,new BasketballResultJudgeState(this));
        _statesDic.Add(EBasketballGameState.GameOver,new BasketballGameOver(this));
    }
    
    public enum  EBasketballGameState
    {
        Prepare,
        FlyIn,
        ChooseAngle,
        ChoosePower,
        ResultJudge,
        GameOver
    }


    /// <summary>
    /// Runs OnExit on the old state, then OnEnter on the new one. The same instances are reused
    /// every round, so fields they keep survive between games, and changing to the current state
    /// exits and re-enters it. A key missing from the dictionary throws.
    /// </summary>
    public void ChangeState(EBasketballGameState state)
    {
        if (_currentState != null)
        {
            _currentState.OnExit();
        }
        Debug.Log("BasketballState: " + state.ToString());
        _currentState = _statesDic[state];
        _currentState.OnEnter();
    }

    public void Reset()
    {
        // Goes through the properties so the scoreboard shows 0 and the remaining-ball text shows
        // 10, then resets the ball, power bar and panel.
        ShootInCount = 0;
        ShootCount = 0;
        ifAnglePerfect = false;
        ifPowerPerfect = false;
        ifMousePressed = false;
        
        Basketball.Reset();
        PowerBar.Reset();
        Panel.Reset();
    }
}
