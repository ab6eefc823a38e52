/*
 * Runs a penalty-kick mini-game as a state machine. Start builds one state object per
 * EFootBallGameState, each handed this manager, and Update ticks whichever state is current unless
 * the global mini-game pause is set. MessageCenter events drive the outer flow: "MiniGamePrepare"
 * resets the scene and plays the lead-in video, then "MiniGameInit" enables input and enters
 * PrepareStage, so ChangeState needs Start to have filled the dictionary first. States record the
 * area, angle and strength judgements in the public result fields; CalScore sums them into
 * CheckScore, and ShootFootball and AddFallFootballAfterMiss build the ball's DOTween flight.
 * Level layouts come from the levelInfo array through ReadLevelInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SUIFW;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FootballGameMgr : MonoBehaviour
{
    //射门位置选择分数 墙与守门员与Miss
    [Header("射门位置选择分数 墙与守门员与Miss")] public int badAreaScore = 0;

    //射门位置选择分数 普通
    [Header("射门位置选择分数 普通")] public int normalAreaScore = 5;

    //射门位置选择分数 完美
    [Header("射门位置选择分数 完美")] public int perfectAreaScore = 10;

    //角度选择分数 坏
    [Header("角度选择分数 坏")] public int angleBadScore = 0;

    //角度选择分数 普通
    [Header("角度选择分数 普通")] public int angleNormalScore = 5;

    //角度选择分数 完美
    [Header("角度选择分数 完美")] public int anglePerfectScore = 10;

    //力量选择分数 非完美 力量选择分数 完美
    [Header("力量选择分数 非完美")] public int nonStrengthPerfectScore = 5;

    /// <summary>
    /// CalScore adds up the area, angle and strength values. With these defaults a shot totals
    /// between 5 and 30, because every strength result listed in CalScore adds at least
    /// nonStrengthPerfectScore.
    /// </summary>
    [Header("力量选择分数 完美")] public int strengthPerfectScore = 10;

    //球手射门动画时间
    [Header("球手射门动画时间")] public float shooterShootAnimTime = 0.5f;

    //较远区域守门员扑球成功几率
    [Header("较远区域守门员扑球成功几率")] [Range(0, 1)] public float normalGoalkeeperSuccessRate = 0.2f;

    //较近区域守门员扑球成功几率
    [Header("较近区域守门员扑球成功几率")] [Range(0, 1)] public float perfectGoalkeeperSuccessRate = 0.8f;

    //直接判定成功阈值
    [Header("直接判定成功阈值")] public int successThreshold = 25;

    //所有判定除了0分都可能存在完美挡和良好挡
    [Header("所有判定除了0分都可能存在完美挡和良好挡")] public int perfectScore = 10;

    public int goodScore = 5;

    //射门足球飞行时间
    [Header("射门足球飞行时间")] public float shootTime = 1f;

    //射门总数
    [Header("射门总数")] public int totalShootCount = 10;

    [Header("获胜需要射入数")] public int winShootInCount = 4;

    //射入数
    [Header("射入数")] [SerializeField] private int shootInCount;

    public int GoalVideoPlayCount
    {
        get => goalVideoPlayCount;
        set => goalVideoPlayCount = value;
    }

    //进球影片播放次数
    [Header("进球影片播放次数")] [SerializeField] private int goalVideoPlayCount = 2;

    public int MissVideoPlayCount
    {
        get => missVideoPlayCount;
        set => missVideoPlayCount = value;
    }

    //丢球影片播放次数
    [Header("丢球影片播放次数")] [SerializeField] private int missVideoPlayCount = 2;

    /// <summary>
    /// Reset clears this flag before each shot; nothing in this class sets it.
    /// </summary>
    [HideInInspector]public bool isSafeAreaButSaved;
    
    
    [Header("关卡信息")] [SerializeField]
    public FootballLevelInfo[] levelInfo;

    ///关卡
    [Header("当前关卡")] [SerializeField]
    public FootballLevelInfo curLevelInfo;

    //ui面板
    [Header("ui面板")] [SerializeField] public FootballGamePanel gamePanel;
    
    
    //提示字幕
    [Header("提示字幕")] [SerializeField] private FootballGameTips tips;

    public FootballGameVideoPlayer VideoPlayer => videoPlayer;

    //音效播放器
    [Header("音效播放器")] [SerializeField] private FootballGameAudioPlayer audioPlayer;

    public FootballGameAudioPlayer AudioPlayer => audioPlayer;

    //视频播放管理器
    [Header("视频播放管理器")] [SerializeField] private FootballGameVideoPlayer videoPlayer;

    /// <summary>
    /// Every write also refreshes the score panel, so gamePanel must be assigned before OnEnable
    /// writes 0 here.
    /// </summary>
    public int ShootInCount
    {
        get => shootInCount;
        set
        {
            shootInCount = value;
            gamePanel.SetScorePanel(value);
        }
    }

    //射门数
    [Header("射门数")] [SerializeField] private int shootCount;

    //剩余球数量
    [Header("剩余球数量")] [SerializeField] private TMP_Text shootCountText;

    /// <summary>
    /// The label shows the balls left, not the balls used. For example, totalShootCount 10 with
    /// shootCount 3 displays "7".
    /// </summary>
    public int ShootCount
    {
        get => shootCount;
        set
        {
            shootCount = value;
            shootCountText.text = (totalShootCount - shootCount).ToString();
        }
    }

    public FootballGameTips Tips => tips;

    //确认射击sprite
    [Header("确认射击sprite")] [SerializeField] private Sprite[] shootTargetSprites;

    //射门特效
    [Header("射门特效")] [SerializeField] private GameObject shootEffect;

    //足球初始位置
    [Header("足球初始位置")] [SerializeField]
    public RectTransform footballInitialRect;

    //足球右偏位置
    [Header("足球右偏位置")] [SerializeField]
    public RectTransform footballRightAwayPoint;

    //足球左偏位置
    [Header("足球左偏位置")] [SerializeField]
    public RectTransform footballLeftAwayPoint;

    //被阻挡后的足球落点区域
    [Header("被阻挡后的足球落点区域")] [SerializeField]
    private RectTransform blockedLandArea;

    //被阻挡后的足球飞行时间
    [Header("被阻挡后的足球飞行时间")] public float blockedTime = 1f;

    //障碍
    [Header("障碍")] [SerializeField] private FootballObstacle obstacle;

    public float GoalMaxY => goalMaxY.position.y;
    public FootballObstacle Obstacle => obstacle;

    //守门员
    [Header("守门员")] [SerializeField] private GoalKeeper goalkeeper;

    public GoalKeeper Goalkeeper => goalkeeper;

    public FootballController Football => football;

    /// <summary>
    /// The shooter always takes the chosen team's layer and the goalkeeper takes the other one.
    /// </summary>
    public EPlayerTeam Team
    {
        get => team;
        set
        {
            team = value;
            switch (team)
            {
                case EPlayerTeam.Portugal:
                {
                    shooter.SetLayer(EPlayerTeam.Portugal);
                    goalkeeper.SetLayer(EPlayerTeam.Argentina);
                    break;
                }
                case EPlayerTeam.Argentina:
                {
                    shooter.SetLayer(EPlayerTeam.Argentina);
                    goalkeeper.SetLayer(EPlayerTeam.Portugal);
                    break;
                }
            }
        }
    }

    public Shooter Shooter => shooter;

    public RectTransform BlockedLandArea => blockedLandArea;

    //射手
    [Header("射手")] [SerializeField] private Shooter shooter;

    //设计目标圈
    [Header("设计目标圈")] [SerializeField] private RectTransform shootTarget;

    //力量条
    [Header("力量条")] [SerializeField] private FootBallStrengthBar strengthBar;

    //球门
    [Header("球门")] [SerializeField] private FootballGoal goalArea;

    public FootballGoal Goal => goalArea;

    public FootBallStrengthBar StrengthBar => strengthBar;


    public enum EAngleResult
    {
        Bad,
        Normal,
        Perfect,
    }

    public enum EPlayerTeam
    {
        Portugal,
        Argentina,
    }

    public enum ShootAreaResult
    {
        Wall,
        Goalkeeper,
        Normal,
        Perfect,
        Miss,
    }

    public enum EFootBallGameState
    {
        ShootAreaChoose,
        ShootAngleChoose,
        ShootStrengthChoose,
        Shoot,
        ShootFinalCheck,
        ShootSuccess,
        ShootFail,
        ShootFinish,
        ShootBreak,
        PrepareStage,
        Reset,
        RecordResult,
        GameFinish,
    }

    //墙
    [Header("墙")] [SerializeField] private RectTransform wallArea;

    //好球区
    [Header("好球区")] [SerializeField] private RectTransform perfectArea;

    //普通球区
    [Header("普通球区")] [SerializeField] private RectTransform normalArea;

    //守门员区
    [Header("守门员区")] [SerializeField] private RectTransform goalkeeperArea;

    //地面y轴最大处
    [Header("地面y轴最大处")] [SerializeField] private RectTransform groundMaxY;

    //球筐y轴最大处
    [Header("球筐y轴最大处")] [SerializeField] private RectTransform goalMaxY;

    /// <summary>
    /// This stays null until the first ChangeState, and OnMiniGameEnter sets it back to null, so
    /// Update ticks nothing in between.
    /// </summary>
    private FootBallStatesBase _currentState;

    /// <summary>
    /// Start fills this map with one state instance per enum value, and the instances are reused
    /// across shots.
    /// </summary>
    private Dictionary<EFootBallGameState, FootBallStatesBase> statesDic;

    //足球
    [Header("足球")] [SerializeField] private FootballController football;

    //游戏页面面板
    [Header("游戏页面面板")] [SerializeField] private RectTransform _gamePanelRectTransform;

    public RectTransform GamePanelRectTransform => _gamePanelRectTransform;

    public int CheckScore
    {
        get => checkScore;
        set => checkScore = value;
    }

    public FootBallStrengthBar.StrengthJudgeResult strengthJudgeResult;
    public ShootAreaResult shootAreaResult;
    public EAngleResult shootAngleResult;
    private int checkScore;

    public RectTransform ShootTarget
    {
        get => shootTarget;
        set => shootTarget = value;
    }

    /// <summary>
    /// The flight that is currently playing, kept so that the next ShootFootball or
    /// StopFootballAnimation can kill it before it finishes.
    /// </summary>
    private Sequence footballDotweenSequence;

    private EPlayerTeam team;

    private CanvasGroup _canvasGroup;

    /// <summary>
    /// Input stays blocked from here until InitGame turns the CanvasGroup back on. This needs a
    /// CanvasGroup on this object or a parent.
    /// </summary>
    void Awake()
    {
        _canvasGroup = GetComponentInParent<CanvasGroup>();
        _canvasGroup.interactable = false;
    }

    private void Start()
    {
        InitStateDic();
    }

    private void OnEnable()
    {
        MessageCenter.AddMsgListener("MiniGamePrepare", OnMiniGameEnter);
        MessageCenter.AddMsgListener("MiniGameInit", InitGame);
        MessageCenter.AddMsgListener("OnGameEnd", OnGameEnd);
        // Going through the property rather than the field also resets the score panel on every
        // enable.
        ShootInCount = 0;
    }

    private void OnDisable()
    {
        // KillAll stops every DOTween tween in the app, including DelayedCalls started by
        // SetShootScreenEffect, not only the ones this manager made.
        DOTween.KillAll();
        UIManager.Instance.RecycleAllUIText();
        MessageCenter.RemoveMsgListener("MiniGamePrepare", OnMiniGameEnter);
        MessageCenter.RemoveMsgListener("MiniGameInit", InitGame);
        MessageCenter.RemoveMsgListener("OnGameEnd", OnGameEnd);
    }

    private void Update()
    {
        if (!GlobalManager.Instance.miniGameManager.isPauseGameGlobal)
            _currentState?.Tick();
    }

    private void FixedUpdate()
    {
        
    }

    /// <summary>
    /// Reset puts the ball, shooter, goalkeeper and obstacle back in their defaults. The state is
    /// then cleared without calling OnExit, so nothing ticks until InitGame picks a state.
    /// </summary>
    void OnMiniGameEnter(params object[] kv)
    {
        Reset();
        _currentState = null;
        // A value of 1 picks Portugal and 2 picks Argentina. Any other value leaves Team and the
        // layers as they were.
        int ballTeamType = GlobalManager.Instance.videoManager.GetBallTeamType();
        if (ballTeamType == 1)
        {
            Team = EPlayerTeam.Portugal;
            
        }
        else if (ballTeamType == 2)
        {
            Team = EPlayerTeam.Argentina;
        }

        GlobalManager.Instance.miniGameManager.isPlaying = true;
        // The countdown panel opens only when the lead-in video reports that it has finished.
        VideoPlayer.PlayBeforeGameEncourageVideo(() =>
        {
            UIManager.Instance.ShowUIForms("TimeCountdownPanel", 3);
        });
        
        
    }

    void OnGameEnd(params object[] kv)
    {
        GlobalManager.Instance.miniGameManager.isPlaying = false;

    }


    //初始化字典
    private void InitStateDic()
    {
        statesDic = new Dictionary<EFootBallGameState, FootBallStatesBase>();
        statesDic.Add(EFootBallGameState.ShootAreaChoose, new FootballShootAreaChooseState(this));
        statesDic.Add(EFootBallGameState.ShootAngleChoose, new FootballShootAngleChooseState(this));
        statesDic.Add(EFootBallGameState.ShootStrengthChoose, new FootballShootStrengthChooseState(this));
        statesDic.Add(EFootBallGameState.Shoot, new FootballShootState(this));
        statesDic.Add(EFootBallGameState.ShootFinalCheck, new FootballShootFinalCheck(this));
        statesDic.Add(EFootBallGameState.ShootSuccess, new FootballShootSuccessState(this));
        statesDic.Add(EFootBallGameState.ShootFail, new FootballShootFailState(this));
        statesDic.Add(EFootBallGameState.ShootFinish, new FootballShootFinishState(this));
        statesDic.Add(EFootBallGameState.ShootBreak, new FootballShootBreakState(this));
        statesDic.Add(EFootBallGameState.PrepareStage, new FootballShootPrepareState(this));
        statesDic.Add(EFootBallGameState.Reset, new FootballGameResetState(this));
        statesDic.Add(EFootBallGameState.RecordResult, new FootballGameRecordResultState(this));
        statesDic.Add(EFootBallGameState.GameFinish, new FootballGameFinishState(this));
    }

    //初始化游戏进入准备阶段
    private void InitGame(params object[] kv)
    {
        // This is the point where play actually starts: music on, input on, the shot counter back
        // to 0, then PrepareStage.
        AudioPlayer.PlayBGM();
        _canvasGroup.interactable = true;
        ShootCount = 0;
        ChangeState(EFootBallGameState.PrepareStage);
    }

    /// <summary>
    /// The order of the checks sets priority where areas overlap: goalkeeper beats wall, wall beats
    /// perfect, perfect beats normal. A point in none of them is a Miss. The wall area counts only
    /// while it is active, i.e. while the level has an obstacle.
    /// </summary>
    public ShootAreaResult GetShootResultViaShootTarget()
    {
        var shootTargetPos = shootTarget.position;
        if (RectTransformUtility.RectangleContainsScreenPoint(goalkeeperArea, shootTargetPos))
            return ShootAreaResult.Goalkeeper;
        if (wallArea.gameObject.activeSelf && RectTransformUtility.RectangleContainsScreenPoint(wallArea, shootTargetPos)) return ShootAreaResult.Wall;
        if (RectTransformUtility.RectangleContainsScreenPoint(perfectArea, shootTargetPos)) return ShootAreaResult.Perfect;
        if (RectTransformUtility.RectangleContainsScreenPoint(normalArea, shootTargetPos)) return ShootAreaResult.Normal;
        return ShootAreaResult.Miss;
    }

    /// <summary>
    /// shootTargetSprites needs at least two entries. Index 0 marks the target as awaiting
    /// confirmation and index 1 marks it as confirmed.
    /// </summary>
    public void SetShootTargetWaitedToBeConfirmed()
    {
        shootTarget.GetComponent<Image>().sprite = shootTargetSprites[0];
    }

    public void SetShootTargetConfirmed()
    {
        shootTarget.GetComponent<Image>().sprite = shootTargetSprites[1];
    }

    public void ChangeState(EFootBallGameState newState)
    {
        // The outgoing state's OnExit always runs before the incoming state's OnEnter. On the very
        // first change there is no outgoing state, so nothing exits.
        _currentState?.OnExit();
        if (!statesDic.ContainsKey(newState))
        {
            Debug.Log($"不存在对应的状态{newState}");
            return;
        }

        _currentState = statesDic[newState];
        Debug.Log($"状态切换到{newState}");
        _currentState.OnEnter();
    }

    //射门特效
    public void SetShootScreenEffect(bool isShow,float delay = 0.5f)
    {
        // When the effect is shown with a non-zero delay, it hides itself after that delay. With
        // delay 0 it stays visible until a call with false, ShootFootball, or
        // StopFootballAnimation hides it.
        shootEffect.SetActive(isShow);
        if (isShow && delay != 0f)
        {
            DOVirtual.DelayedCall(delay, () => { shootEffect.SetActive(false); });
        }
    }


    /// <summary>
    /// Builds one shot and returns it so callers can append more steps, as AddFallFootballAfterMiss
    /// does. With the defaults the ball leaves at 0.5 s, once the shooter's animation time has
    /// passed, and lands at 1.5 s.
    /// </summary>
    public Sequence ShootFootball(Vector2? newPos = null,bool ifStrongShoot = false)
    {
        // Only one flight may run at a time. Killing the old sequence also skips its onComplete,
        // so the ball's normal animation is not restored by it.
        if (footballDotweenSequence != null)
        {
            shootEffect.SetActive(false);
            footballDotweenSequence.Kill();
        }

        // Reset hides the shooter image, and the shooter only becomes visible again here, when a
        // kick starts.
        Shooter.gameObject.GetComponent<Image>().enabled = true;
        Shooter.PlayShootAnimation();
        var seq = DOTween.Sequence();
        seq.AppendInterval(shooterShootAnimTime); 
        seq.AppendCallback(() =>
        {
            Football.PlayShootAnimation();
            if (ifStrongShoot)
            {
                AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.StrongShoot);
            }
            else
            {
                AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.Shoot);
            }
        });
        // The destination is read now, when the shot is built, so moving the target afterwards
        // does not change this flight. A custom newPos keeps the ball's current z.
        var targetPos = newPos == null
            ? ShootTarget.position
            : new Vector3(newPos.Value.x, newPos.Value.y, Football.transform.position.z);
        seq.Append(Football.transform.DOMove(targetPos, shootTime)
            .SetEase(Ease.OutQuad));
        // Join makes the shrink toward ScaleToGoal run over the same shootTime as the move. The
        // move eases out while the scale eases in.
        seq.Join(football.transform.DOScale(Football.ScaleToGoal, shootTime)
            .SetEase(Ease.InQuad));
        seq.onComplete += () => { Football.PlayNormalAnimation(); };

        footballDotweenSequence = seq;
        return seq;
    }

    /// <summary>
    /// Appends a bounce that drops the ball after the flight. The drop height is capped at the
    /// ground line: with a target at y 500 and ground at 300, the ball falls to 300. With a target
    /// at y 200 it bounces toward 200, which may be where it already is.
    /// </summary>
    public void AddFallFootballAfterMiss(Sequence seq, float fallTime)
    {
        //先下落一小段
        float targetYPos;
        if (shootTarget.position.y > groundMaxY.position.y)
        {
            targetYPos = groundMaxY.position.y;
        }
        else
        {
            targetYPos = shootTarget.position.y;
        }

        seq.Append(football.transform.DOMoveY(targetYPos, fallTime)
            .SetEase(Ease.OutBounce));
    }
    
    /// <summary>
    /// 更改射门分数
    /// </summary>
    public void CalScore()
    {
        //计算分数
        var score = 0;
        //计算分数 射门位置分数
        switch (shootAreaResult)
        {
            // Wall, Goalkeeper and Miss all score the same.
            case ShootAreaResult.Wall:
            case ShootAreaResult.Goalkeeper:
            case ShootAreaResult.Miss:
                score += badAreaScore;
                break;
            case ShootAreaResult.Normal:
                score += normalAreaScore;
                break;
            case ShootAreaResult.Perfect:
                score += perfectAreaScore;
                break;
        }

        Debug.Log("区域分数:" + score);

        //计算分数 射门角度分数
        switch (shootAngleResult)
        {
            case EAngleResult.Bad:
                score += angleBadScore;
                break;
            case EAngleResult.Normal:
                score += angleNormalScore;
                break;
            case EAngleResult.Perfect:
                score += anglePerfectScore;
                break;
        }

        Debug.Log("角度分数:" + score);

        //计算分数 射门力量分数
        switch (strengthJudgeResult)
        {
            // Every result other than Perfect scores the same. For example, area Perfect (10),
            // angle Normal (5) and strength High (5) give a CheckScore of 20 with the defaults.
            case FootBallStrengthBar.StrengthJudgeResult.Low:
            case FootBallStrengthBar.StrengthJudgeResult.High:
            case FootBallStrengthBar.StrengthJudgeResult.TooHigh:
                score += nonStrengthPerfectScore;
                break;
            case FootBallStrengthBar.StrengthJudgeResult.Perfect:
                score += strengthPerfectScore;
                break;
        }


        Debug.Log("力量分数:" + score);

        // CheckScore is overwritten, not added to, so it only ever holds the latest shot's score.
        CheckScore = score;
    }


    public void StopFootballAnimation()
    {
        if (footballDotweenSequence != null)
        {
            shootEffect.SetActive(false);
            footballDotweenSequence.Kill();
            // Clearing the reference means a later ShootFootball skips its kill step.
            footballDotweenSequence = null;
        }
    }

    //延迟执行动作
    public void DelayAction(float delay, Action action)
    {
        // The delay uses a coroutine on this component, so it uses scaled time, stops if this
        // object is disabled, and is not affected by DOTween.KillAll.
        StartCoroutine(DelayActionCoroutine(delay, action));
    }

    private IEnumerator DelayActionCoroutine(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }


    //记录该关卡信息的方法，记录各个物品的位置和参数
    //使用Excel2Unity时使用的方法
    public void RecordLevelInfo()
    {
        // Captures the current scene layout into curLevelInfo. Obstacle and goalkeeper positions
        // are anchored positions; the goalkeeper area size comes from sizeDelta, but the perfect
        // area size comes from its rect.
        curLevelInfo.ifObstacleEnable = obstacle.gameObject.activeSelf;
        curLevelInfo.obstaclePos = obstacle.GetComponent<RectTransform>().anchoredPosition;
        curLevelInfo.obstacleType = (int)obstacle.TypeOfObstacle;
        curLevelInfo.goalKeeperPos = goalkeeper.GetComponent<RectTransform>().anchoredPosition;
        curLevelInfo.goalKeeperAreaSize = goalkeeperArea.sizeDelta;
        curLevelInfo.goalKeeperAreaPos = goalkeeperArea.anchoredPosition;
        curLevelInfo.perfectHitPos = perfectArea.anchoredPosition;
        curLevelInfo.perfectHitSize = new Vector2(perfectArea.rect.width, perfectArea.rect.height);
        Debug.Log("记录关卡成功! 关卡: " + curLevelInfo.name);
    }

    //读取该关卡信息的方法
    //使用Excel2Unity时使用的方法
    public void ReadLevelInfo(int level)
    {
        // The level index must fall inside levelInfo, otherwise the array access throws.
        curLevelInfo = levelInfo[level];

        obstacle.gameObject.SetActive(curLevelInfo.ifObstacleEnable);
        // The wall area is turned on and off together with the obstacle, and that active flag is
        // what lets GetShootResultViaShootTarget return Wall.
        wallArea.gameObject.SetActive(curLevelInfo.ifObstacleEnable);
        
        obstacle.GetComponent<RectTransform>().anchoredPosition = curLevelInfo.obstaclePos;
        obstacle.TypeOfObstacle = (FootballObstacle.ObstacleType)curLevelInfo.obstacleType;
        goalkeeper.GetComponent<RectTransform>().anchoredPosition = curLevelInfo.goalKeeperPos;
        goalkeeperArea.sizeDelta = curLevelInfo.goalKeeperAreaSize;
        goalkeeperArea.anchoredPosition = curLevelInfo.goalKeeperAreaPos;
        perfectArea.anchoredPosition = curLevelInfo.perfectHitPos;
        perfectArea.sizeDelta = new Vector2(curLevelInfo.perfectHitSize.x, curLevelInfo.perfectHitSize.y);
        Debug.Log("读取关卡成功! 关卡: " + curLevelInfo.name);
        
        // Each fresh level load also moves the perfect strength zone on the strength bar, unlike
        // ReadCurLevelInfo.
        strengthBar.RandomizePerfectStrengthPositions();
    }
    
    //读取该关卡信息的方法 不随机力量区 在复查阶段调用
    public void ReadCurLevelInfo()
    {
        // This relies on curLevelInfo having been set already, either by ReadLevelInfo or in the
        // Inspector.
        obstacle.gameObject.SetActive(curLevelInfo.ifObstacleEnable);
        wallArea.gameObject.SetActive(curLevelInfo.ifObstacleEnable);
        obstacle.GetComponent<RectTransform>().anchoredPosition = curLevelInfo.obstaclePos;
        obstacle.TypeOfObstacle = (FootballObstacle.ObstacleType)curLevelInfo.obstacleType;
        goalkeeper.GetComponent<RectTransform>().anchoredPosition = curLevelInfo.goalKeeperPos;
        goalkeeperArea.sizeDelta = curLevelInfo.goalKeeperAreaSize;
        goalkeeperArea.anchoredPosition = curLevelInfo.goalKeeperAreaPos;
        perfectArea.anchoredPosition = curLevelInfo.perfectHitPos;
        perfectArea.sizeDelta = new Vector2(curLevelInfo.perfectHitSize.x, curLevelInfo.perfectHitSize.y);
        Debug.Log("读取关卡成功! 关卡: " + curLevelInfo.name);
    }
    
    
    //重置该关内容
    public void Reset()
    {
        // Clears only the current shot's state. ShootCount and ShootInCount are left untouched, so
        // the totals carry over between shots.
        CheckScore = 0;
        isSafeAreaButSaved = false;
        Obstacle.PlayDefaultAnimation();
        Football.AngleCircleAnimator.gameObject.SetActive(false);
        // The ball's position is restored here, but its scale and animation are left to
        // Football.Reset.
        Football.transform.position = footballInitialRect.position;
        Football.Reset();
        StrengthBar.gameObject.SetActive(false);
        // The shooter is hidden between shots and the goalkeeper is shown.
        Shooter.GetComponent<Image>().enabled = false;
        Tips.CloseTip();
        Goalkeeper.PlayDefaultAnimation();
        Goalkeeper.GetComponent<Image>().enabled = true;
    }

}
