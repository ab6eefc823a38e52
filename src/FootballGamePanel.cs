/*
 * Serves as the football mini game's panel. On display it broadcasts MiniGamePrepare and hides the
 * end-of-round panel. Public methods take scores: SetScorePanel shows the running score,
 * SetHighScore the best score, and SetScore hands a final score to the shared game-over panel
 * together with this panel's name. The back button asks for confirmation, and OnContinueBtnClick
 * passes the score field to the video manager before closing this panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class FootballGamePanel : SUIFW.BaseUIForms
{
    /// <summary>
    /// 得分
    /// </summary>
    private int score;
    /// <summary>
    /// 最高分
    /// </summary>
    private int highScore;
    [Header("得分前置文本")]
    [SerializeField] private string scorePrevTxt = "任意球得分：";
    [Header("最高分前置文本")]
    [SerializeField] private string highScorePrevTxt = "最高分：";
    
    [Header("结束面板")]
    [SerializeField] private GameObject scoringPanel;
    [Header("评价txt")]
    [SerializeField] private TextMeshProUGUI evaluateTxt;
    [Header("得分txt")]
    [SerializeField] private TextMeshProUGUI scoreTxt;
    [Header("好感度txt")]
    [SerializeField] private TextMeshProUGUI loveTxt;
    [Header("最高分txt")]
    [SerializeField] private TextMeshProUGUI highScoreTxt;
    [Header("差文本")]
    [SerializeField] private string diffTxt = "你这水平...感觉还得再练练...";
    [Header("一般文本")]
    [SerializeField] private string normalTxt = "你的脚法看样子还不赖嘛！";
    [Header("好文本")]
    [SerializeField] private string goodTxt = "不可思议！难道说你是贝克汉姆的大弟子？";
    [Header("一般分数线")] 
    [SerializeField] private int normalScore = 4;
    [Header("好分数线")] 
    [SerializeField] private int goodScore = 7;
    [Header("返回按钮")]
    [SerializeField] private Button backBtn;
    [Header("继续游戏按钮")]
    [SerializeField] private Button continueBtn;

    [Header("计分面板")] 
    [SerializeField] private GameObject shootInScorePanel;

    [Header("分数文本")]
    [SerializeField] private TextMeshProUGUI shootInScoreTxt;

    private void Awake()
    {
        CurrentUIType.UIForms_Type = SUIFW.UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = SUIFW.UIFormsLucencyType.Penetrate;
        CurrentUIType.UIForms_ShowMode = SUIFW.UIFormsShowMode.ReverseChange;
    }
    
    private void Start()
    {
        backBtn.onClick.AddListener(OnBackBtnClick);
    }
    
    /// <summary>
    /// 显示时
    /// </summary>
    /// <param name="list"></param>
    public override void Display(params object[] list)
    {
        base.Display(list);
        // Preparation is signalled as a message, so any listener registered for MiniGamePrepare
        // runs at this point.
        MessageCenter.SendMessage("MiniGamePrepare");
        scoringPanel.SetActive(false);
    }

    /// <summary>
    /// 显示游戏结束面板
    /// </summary>
    public void SetScore(int score)
    {
        // Hands the final score and this panel's name to MiniGameOverPanel.
        SUIFW.UIManager.Instance.ShowUIForms("MiniGameOverPanel", score, "FootballGamePanel");
    }

    /// <summary>
    /// 设置分数面板
    /// </summary>
    /// <param name="score"></param>
    public void SetScorePanel(int score)
    {
        if(!shootInScorePanel.activeSelf) shootInScorePanel.SetActive(true);
        // The first call switches the panel on. D2 pads to at least two digits: 7 shows as 07, 12
        // as 12 and 123 as 123.
        shootInScoreTxt.text = $"{score:D2}";
    }

    /// <summary>
    /// 设置最高分
    /// </summary>
    public void SetHighScore(int highScore)
    {
        this.highScore = highScore;
        // Stores the value and shows it after highScorePrevTxt, so a best score of 9 shows as that
        // prefix followed by 9.
        highScoreTxt.text = highScorePrevTxt + highScore;
    }

    /// <summary>
    /// 继续游戏按钮回调
    /// </summary>
    private void OnContinueBtnClick()
    {
        MonoSingleton<GlobalManager>.Instance.videoManager.MiniGameReturn(score);
        SUIFW.UIManager.Instance.CloseOrReturnUIForms("FootballGamePanel");
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    private void OnBackBtnClick()
    {
        SUIFW.UIManager.Instance.ShowUIForms("MiniGameBackConfirmPanel");
    }
}
