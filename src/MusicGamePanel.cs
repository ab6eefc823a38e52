/*
 * Drives the music mini-game overlay. During play it shows judgement popups, scores drawn as digit
 * sprites and a coloured combo counter. At the end, OpenFinishPanel stores the result, builds its
 * texts and slides in the result panel. When that animation completes, any key press hands the
 * score to the video manager and closes the panel. The finish animation also finds which
 * configured score range the score falls in and unlocks the matching achievements.
 */
using DG.Tweening;
using SUIFW;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MusicGamePanel : BaseUIForms
{
    /// <summary>
    /// Indexed by the integer value of MusicGameMgr.JudgeResult, so the array order must follow
    /// that enum.
    /// </summary>
    [Header("判定结果sprite")] [SerializeField] private Sprite[] judgeSprites;
    [Header("判定结果")] [SerializeField] private Image judgeResult;
    [Header("连击数显示")] [SerializeField] private TextMeshProUGUI comboText;
    [Header("分数显示")] [SerializeField] private TextMeshProUGUI scoreText;
    [Header("好感度")] [SerializeField] private TextMeshProUGUI loveText;
    [Header("没有Combo时隐藏的元素")] [SerializeField] private Transform comboHit;
    [Header("Combo需要放大的元素")] [SerializeField] private Transform comboScaleRect;
    [Header("ComboImage")] [SerializeField] private Image comboImage;
    [Header("连击数x的颜色")] [SerializeField] private Color colorHex;
    
    [Header("演奏完成面板")]
    [SerializeField] private RectTransform finishPanel; // 演奏完成的面板
    [Header("演奏得分")]
    [SerializeField] private TextMeshProUGUI finishScoreText; // 演奏得分显示
    [Header("最高分")]
    [SerializeField] private TextMeshProUGUI bestScoreText; // 最高分显示
    [Header("评价")]
    [SerializeField] private Image finishJudgeImage;
    /// <summary>
    /// Indexed by the PerformanceLevel value, with S, A, B and C giving 0 to 3.
    /// </summary>
    [Header("评价图片")]
    [SerializeField] private Sprite[] finishJudgeSprites;
    [Header("演奏完成继续按钮")]
    [SerializeField] private Button continueButton; // 继续按钮
    [Header("演奏完成主页按钮")]
    [SerializeField] private Button menuButton;     // 主页按钮
    [Header("返回按钮")]
    [SerializeField] private Button backButton;
    /// <summary>
    /// Set only when the finish sequence completes, and Update polls it to treat any key as
    /// continue. It is cleared again on enable and after continuing.
    /// </summary>
    private bool isAnimationDone; // 演出是否完成
    [Header("按下任意键继续")]
    [SerializeField] private TextMeshProUGUI continueText;

    private int score; // 击打后的分数
    private bool isEasyMode = false; // 是否为简简单单
    
    private PerformanceLevel performanceLevel; // 表演评价
    public enum PerformanceLevel
    {
        S, A, B, C
    }

    /// <summary>
    /// Rest position of the judgement popup, captured on enable; each popup rises 50 units above it
    /// and snaps back to it.
    /// </summary>
    private Vector2 judgeResultStartPosition;
    private RectTransform judgeResultRectTransform;
    
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
        CurrentUIType.UIForms_ShowMode = UIFormsShowMode.ReverseChange;
        backButton.onClick.AddListener(OnBackButtonClicked);
    }

    /// <summary>
    /// 进入当前界面的时候调用
    /// </summary>
    /// <param name="list"></param>
    public override void Display(params object[] list)
    {
        base.Display(list);
        MessageCenter.SendMessage("MiniGamePrepare");
    }

    private void OnEnable()
    {
        comboText.text = "<sprite=0>";
        isAnimationDone = false;
        continueText.gameObject.SetActive(false);
        finishPanel.gameObject.SetActive(false);
        // These are cached on enable rather than in Awake, so SetComboSprite needs the panel to
        // have been enabled first.
        judgeResultRectTransform = judgeResult.GetComponent<RectTransform>();
        judgeResultStartPosition = judgeResultRectTransform.anchoredPosition;
    }

    private void OnDisable()
    {
        // KillAll(false) stops every running DOTween tween, not only this panel's, and does not
        // complete them.
        DOTween.KillAll(false);
        UIManager.Instance.RecycleAllUIText();
    }

    private void Update()
    {
        if (isAnimationDone)
        {
            // anyKeyDown is true only on the frame a key or mouse button goes down, so holding a
            // key continues once.
            if (Input.anyKeyDown)
            {
                OnContinueButtonClicked();
            }
        }
    }

    #region 上层UI显示

    public void SetComboSprite(MusicGameMgr.JudgeResult result)
    {
        // Stops tweens whose target is the popup's transform or image before a new judgement
        // starts its own.
        DOTween.Kill(judgeResultRectTransform);
        DOTween.Kill(judgeResult);
        judgeResult.sprite = judgeSprites[(int)result];
        Color originalColor = judgeResult.color;
        originalColor.a = 0f;
        judgeResult.color = originalColor;
        
        // Timeline: fade in over 0.1 s while rising 50 units, hold for 0.3 s, fade out over 0.1 s,
        // then snap back to rest, about 0.5 s in all.
        Sequence sequence = DOTween.Sequence();
        // Judgement sprites may differ in size, so the image is resized to each new sprite.
        sequence.AppendCallback(() => judgeResult.SetNativeSize());
        sequence.Append(judgeResult.DOColor(new Color(originalColor.r, originalColor.g, originalColor.b, 1f), 0.1f));
        Vector2 targetAnchoredPosition = judgeResultStartPosition + new Vector2(0f, 50f);
        sequence.Join(judgeResultRectTransform.DOAnchorPos(targetAnchoredPosition, 0.1f).SetEase(Ease.OutQuad));
        sequence.AppendInterval(0.3f);
        sequence.Append(judgeResult.DOColor(new Color(originalColor.r, originalColor.g, originalColor.b, 0f), 0.1f));
        sequence.OnComplete(() => judgeResultRectTransform.anchoredPosition = judgeResultStartPosition);
    }
    
    public void SetScoreText(int score)
    {
        // Each decimal digit becomes a TextMeshPro sprite tag whose index is that digit, so 205
        // gives <sprite=2><sprite=0><sprite=5>. The sprite asset needs digit glyphs at indices 0
        // to 9.
        string scoreStr = score.ToString();
        string coloredText = "";
    
        foreach (char digit in scoreStr)
        {
            int num = digit - '0';
            coloredText += $"<sprite={num}>";
        }
        
        scoreText.text = coloredText;
    }

    public void SetComboText(int combo)
    {
        // A zero combo hides the whole combo group and leaves its previous text in place.
        if (combo == 0)
        {
            comboHit.gameObject.SetActive(false);
            return;
        }
        comboHit.gameObject.SetActive(true);
        string hexColor = ColorToHex(colorHex);
        string colorText = $"Combo<color={hexColor}>x{combo}</color>";
        comboText.text = colorText;
    }
    
    /// <summary>
    /// Truncates each channel to 0 to 255 and writes it as two uppercase hex digits, and alpha is
    /// dropped. For example, (1, 0.5, 0) gives 255, 127, 0, which is #FF7F00.
    /// </summary>
    private string ColorToHex(Color color)
    {
        int r = (int)(color.r * 255);
        int g = (int)(color.g * 255);
        int b = (int)(color.b * 255);
        return $"#{r:X2}{g:X2}{b:X2}";
    }

    /// <summary>
    /// Scales to targetScale, waits delayBeforeReturn, then returns to scale 1, with each leg
    /// taking duration and an OutBack ease.
    /// </summary>
    private void AnimateScaleAndReturn(Transform targetTr, float targetScale, float duration, float delayBeforeReturn)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(targetTr.DOScale(targetScale, duration).SetEase(Ease.OutBack));
        sequence.AppendInterval(delayBeforeReturn);
        sequence.Append(targetTr.DOScale(1f, duration).SetEase(Ease.OutBack));
    }

    #endregion

    #region 结果面板显示

    /// <summary>
    /// Stores the score and level for the love lookup and the continue step. The score text built
    /// here is cleared by PlayFinishPanelAnim, which counts it up from zero.
    /// </summary>
    public void OpenFinishPanel(int score, int bestScore, PerformanceLevel result)
    {
        this.score = score;
        this.performanceLevel = result;
        
        string scoreStr = score.ToString();
        string coloredText = LocalizationMgr.GetWordByDirect(15042);
    
        foreach (char digit in scoreStr)
        {
            int num = digit - '0';
            coloredText += $"<voffset=0.3em><sprite={num}></voffset>";
        }
        
        finishScoreText.text = coloredText;
        
        ShowLoveText();
        
        finishJudgeImage.sprite = finishJudgeSprites[(int)result];
        
        PlayFinishPanelAnim();
    }

    private void ShowLoveText()
    {
        // A non-negative value gets an explicit plus, as in ": +5", while a negative one shows
        // only its own minus sign, as in ": -3".
        int loveValue = GlobalManager.Instance.videoManager.GetLoveValueByScore(score);
        string appendText = ": +";
        if (loveValue < 0)
        {
            appendText = ": ";
        }
        // The text is the current character's localized name, a localized label, the sign part and
        // the love value.
        loveText.text = LocalizationMgr.GetWordByDirect(CharacterCardCfgMgr.Instance.GetDataByID(GlobalManager.Instance.videoManager.curCharacterId).NameLID) + 
                        LocalizationMgr.GetWordByDirect(1320)+appendText+
                        GlobalManager.Instance.videoManager.GetLoveValueByScore(score).ToString();
    }

    private void PlayFinishPanelAnim()
    {
        float duration = 1;
        finishPanel.gameObject.SetActive(true); // 激活面板
        
        Sequence panelAnimation = DOTween.Sequence();
        
        // 演奏结束面板动画
        float width = 2560f;
        float resultWidth = this.finishPanel.rect.width;
        // The panel starts fully past the left edge of a 2560-wide reference layout. A 1200-wide
        // panel starts at -1280 - 600 = -1880 and slides to x = 0.
        float startX = -(width / 2) - (resultWidth / 2);
        float endX = 0;
        
        RectTransform finishImgTr = finishJudgeImage.GetComponent<RectTransform>();
        // The judgement image starts at zero scale so it can pop in after the slide.
        finishImgTr.localScale = Vector3.zero;
        finishScoreText.text = "";
        
        finishPanel.anchoredPosition = new Vector2(startX, finishPanel.anchoredPosition.y);
        // Stages: a 1 s slide, then a 1 s image pop running together with a 1 s score count-up, 2
        // s in all.
        panelAnimation.Append(finishPanel.DOAnchorPosX(endX, duration).SetEase(Ease.OutCubic));
        
        panelAnimation.Append(finishImgTr.DOScale(1, duration).SetEase(Ease.OutBack));
        
        // This local is captured by the tween, which counts it from 0 to score with OutQuad and
        // redraws the prefixed digit sprites on each update.
        int currentScore = 0;
        panelAnimation.Join(DOTween.To(() => currentScore,
                x => currentScore = x, score, duration)
            .OnUpdate(() => finishScoreText.text = LocalizationMgr.GetWordByDirect(15042) + FormatScore(currentScore))
            .SetEase(Ease.OutQuad));

        // Only after the whole sequence does the continue prompt appear and key polling start. The
        // prompt's alpha then fades between 1 and 0 every 0.75 s with no end, and a CanvasGroup is
        // added if the prompt has none.
        panelAnimation.OnComplete(() =>
        {
            continueText.gameObject.SetActive(true);
            isAnimationDone = true;
            
            var canvasGroup = continueText.GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = continueText.gameObject.AddComponent<CanvasGroup>();
            }
    
            canvasGroup.DOFade(0f, 0.75f)
                .SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.InOutSine);
        });
        
        // GameResult entries are "high-low" strings, and index becomes the first range that
        // contains the score, so "1000-800" matches 850. If none match, index stays 0, and
        // int.Parse throws on an entry that is not numeric.
        int index = 0;
        for (int i = 0; i < GlobalManager.Instance.videoManager.miniGameCfg.GameResult.Count; i++)
        {
            string[] scoreTemp = GlobalManager.Instance.videoManager.miniGameCfg.GameResult[i].Split('-');
            if(score <= int.Parse(scoreTemp[0])
               && score >= int.Parse(scoreTemp[1]))
            {
                index = i;
                break;
            }
        }
        
        // Scans the achievements stored under type 1 and unlocks each one whose Param[0] equals
        // this mini-game's ID and whose Param[1] equals the matched range index.
        foreach (var achievement in GlobalManager.Instance.achievementManager.achievementTypeToInfoDic[1])
        {
            if(achievement.Param[0] == GlobalManager.Instance.videoManager.miniGameCfg.ID
            && index == achievement.Param[1])
                GlobalManager.Instance.achievementManager.UnlockAchievement(achievement.AchievementId);
        }
    }
    
    /// <summary>
    /// Same digit-to-sprite scheme as SetScoreText, with each digit raised by 0.3 em to line up
    /// with the localized prefix.
    /// </summary>
    private string FormatScore(int score)
    {
        string scoreStr = score.ToString();
        string coloredText = "";
    
        foreach (char digit in scoreStr)
        {
            int num = digit - '0';
            coloredText += $"<voffset=0.3em><sprite={num}></voffset>";
        }
        
        return coloredText;
    }

    #endregion

    #region 按键方法

    /// <summary>
    /// Hands the score to the video manager before closing, then clears the flag so later key
    /// presses do not continue again.
    /// </summary>
    private void OnContinueButtonClicked()
    {
        GlobalManager.Instance.videoManager.MiniGameReturn(this.score);
        UIManager.Instance.CloseOrReturnUIForms("MusicGamePanel");
        isAnimationDone = false;
    }

    private void OnMenuButtonClicked()
    {
        UIManager.Instance.ShowUIForms("MiniGameBackConfirmPanel");
    }

    /// <summary>
    /// Wired in Awake; it opens the confirmation panel instead of leaving the game directly.
    /// </summary>
    private void OnBackButtonClicked()
    {
        UIManager.Instance.ShowUIForms("MiniGameBackConfirmPanel");
    }
    #endregion
}
