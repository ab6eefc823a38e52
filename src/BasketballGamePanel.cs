/*
 * Runs the basketball mini-game's panel: a score board, a game-over flow, and back and continue
 * buttons. Display announces "MiniGamePrepare". SetScore stores the final score and opens the
 * shared game-over panel. Continue passes the stored score to the video manager and then closes
 * this panel. Back only opens a confirmation panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BasketballGamePanel : SUIFW.BaseUIForms
{
    [Header("得分前置文本")]
    [SerializeField]
    private string scorePrevTxt="得分：";
    [Header("结束面板")]
    [SerializeField]
    private GameObject scoringPanel;
    [Header("返回按钮")]
    [SerializeField]
    private Button backBtn;
    [Header("继续按钮")]
    [SerializeField]
    private Button continueBtn;

    [Header("得分文本")]
    [SerializeField]
    private TextMeshProUGUI scoreTxt;

    [Header("计分板")]
    [SerializeField]
    private GameObject scoreBoard;

    [Header("计分板分数文本")]
    [SerializeField]
    private TextMeshProUGUI scoreBoardScoreTxt;

    //最终获得的分数
    private int finalScore;
    private void Awake()
    {
        // Registered as a first-level, click-through panel, with reverse-change show mode.
        CurrentUIType.UIForms_Type = SUIFW.UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = SUIFW.UIFormsLucencyType.Penetrate;
		CurrentUIType.UIForms_ShowMode = SUIFW.UIFormsShowMode.ReverseChange;
    }

    private void Start()
    {
        backBtn.onClick.AddListener(OnBackBtnClick);
        continueBtn.onClick.AddListener(OnContinueBtnClick);
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        MessageCenter.SendMessage("MiniGamePrepare");
    }
    public void SetScoreBoardTxt(int score)
    {
        // "D2" pads to at least two digits: 7 shows as "07", and 123 stays "123".
        scoreBoardScoreTxt.text = score.ToString("D2");
    }
    private void OnBackBtnClick()
    {
        SUIFW.UIManager.Instance.ShowUIForms("MiniGameBackConfirmPanel");
    }

    private void OnContinueBtnClick()
    {
        // The score is handed back before the panel closes.
        MonoSingleton<GlobalManager>.Instance.videoManager.MiniGameReturn(finalScore);
        SUIFW.UIManager.Instance.CloseOrReturnUIForms("BasketballGamePanel");
    }

    /// <summary>
    /// Keeps the score as finalScore and opens the game-over panel with it and this panel's name.
    /// </summary>
    public void SetScore(int score)
    {
        finalScore = score;
        SUIFW.UIManager.Instance.ShowUIForms("MiniGameOverPanel",score,"BasketballGamePanel");
    }

    public void Reset()
    {
    }
}
