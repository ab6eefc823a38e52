/*
 * Runs a timed score mini-game over a background video. Display, or a "MiniGamePrepare" message,
 * resets state, hides the score and countdown and starts the video. OnUpdate watches
 * MediaPlayerManager.curVideoProcess and broadcasts "MiniGameInit" when it reaches startProgress.
 * This panel handles that message in InitGame, which shows the UI, zeroes the score and starts the
 * countdown. Points arrive through "GoldGameAddPoint". "OnGameEnd", sent by the countdown on
 * timeout or from elsewhere, stops play and opens the result panel. The listeners exist only while
 * the object is enabled.
 */
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SUIFW;

public class GoldGamePanel : BaseUIForms
{
    public Button backBtn;

    public float gameTotalTime = 60f;
    public GameCountDown countDown;

    public TMP_Text scoreText;

    public DisplayUGUI ugui;

    /// <summary>
    /// Video progress at which the game begins; it is compared with curVideoProcess, which
    /// OnMiniGamePrepare resets to 0.
    /// </summary>
    public float startProgress;

    public CanvasGroup canvasGroup;
    
    private int score = 0;
    /// <summary>
    /// Ensures OnUpdate sends "MiniGameInit" only once per preparation; OnMiniGamePrepare clears
    /// it.
    /// </summary>
    private bool isStartFall;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;

        backBtn.onClick.AddListener(OnClickBackBtn);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (isStartFall==false && MediaPlayerManager.Instance.curVideoProcess>=startProgress)
        {
            isStartFall = true;

            MessageCenter.SendMessage("MiniGameInit");
        }
    }

    public override void Display(params object[] list)
    {
        base.Display(list);

        OnMiniGamePrepare();
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = true;
    }

    private void OnMiniGamePrepare(params object[] kv)
    {
        isStartFall = false;
        MediaPlayerManager.Instance.curVideoProcess = 0;
        // The game UI stays invisible until InitGame fades it in over 0.5 seconds.
        canvasGroup.alpha = 0;
        
        MediaPlayerManager.Instance.PlayVideo("GoldGame/Bg.mp4", ugui);
        scoreText.gameObject.SetActive(false);
        countDown.gameObject.SetActive(false);
    }

    public void InitGame(params object[] kv)
    {
        canvasGroup.DOFade(1, 0.5f);
        scoreText.gameObject.SetActive(true);
        countDown.gameObject.SetActive(true);
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = true;
        score = 0;
        scoreText.text = $"{LocalizationMgr.GetWordByDirect(1903)}:" + 0;
        countDown.Init(gameTotalTime, (p) =>
        {
            MessageCenter.SendMessage("OnGameEnd", GameEndType.TimeOut);
        });

        AudioManager.Instance.PlayBGM(MonoSingleton<GlobalManager>.Instance.resourceManager
            .LoadAudioClip(string.Format(GameConst.MiniGameAudio_ResPath, "Gold", "Sound_Game_BGM_Gold")));
    }

    private void OnEnable()
    {
        MessageCenter.AddMsgListener("GoldGameAddPoint", OnAddPoint);
        MessageCenter.AddMsgListener("OnGameEnd",OnGameOver);
        MessageCenter.AddMsgListener("MiniGameInit",InitGame);
        MessageCenter.AddMsgListener("MiniGamePrepare",OnMiniGamePrepare);
    }

    private void OnDisable()
    {
        MessageCenter.RemoveMsgListener("GoldGameAddPoint", OnAddPoint);
        MessageCenter.RemoveMsgListener("OnGameEnd", OnGameOver);
        MessageCenter.RemoveMsgListener("MiniGameInit",InitGame);
        MessageCenter.RemoveMsgListener("MiniGamePrepare",OnMiniGamePrepare);
    }

    private void OnAddPoint(object[] kv)
    {
        // kv[0] must be a boxed int; with a score of 3 and a point of 2, the label shows the
        // localised word followed by ":5".
        int point = (int)kv[0];
        score += point;
        scoreText.text = $"{LocalizationMgr.GetWordByDirect(1903)}:" + score;
    }

    private void OnClickBackBtn()
    {
        UIManager.Instance.ShowUIForms("MiniGameBackConfirmPanel");
    }

    private void OnGameOver(object[] kv)
    {
        GameEndType endType = (GameEndType) kv[0];
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = false;
        MediaPlayerManager.Instance.PauseVideo();
        // A ClickExit end skips the result panel, but the video is still paused and the music
        // still stopped.
        if (endType != GameEndType.ClickExit)
        {
            UIManager.Instance.ShowUIForms("MiniGameOverPanel", score, nameof(GoldGamePanel));
        }
        
        AudioManager.Instance.StopBGM();
    }
}
