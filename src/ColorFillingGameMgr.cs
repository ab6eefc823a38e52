/*
 * Runs the colour-filling mini-game panel, wiring brush toggles and the reset, confirm and back
 * buttons to a ColorFillingAreaMouseChanger and turning its coverage into a score. Each toggle
 * sets the brush colour and cursor sprite and swaps its own Image to an outline material. The
 * round follows MessageCenter messages: Display sends MiniGamePrepare, which resets the panel and
 * shows a countdown; MiniGameInit enables input and starts music; OnGameEnd clears the painting.
 * Listeners are added in OnEnable and removed in OnDisable in matching pairs.
 */
using SimpleJSON;
using SUIFW;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ColorFillingGameMgr : BaseUIForms
{
    [Header("笔刷Toggle")]
    [SerializeField] private Toggle redBrush;
    [SerializeField] private Toggle orangeBrush;
    [SerializeField] private Toggle pinkBrush;
    [SerializeField] private Toggle blackBrush;
    [SerializeField] private Toggle eraser;

    [Header("笔刷Sprite")]
    [SerializeField] private Sprite redBrushSprite;
    [SerializeField] private Sprite orangeBrushSprite;
    [SerializeField] private Sprite pinkBrushSprite;
    [SerializeField] private Sprite blackBrushSprite;
    [SerializeField] private Sprite eraserSprite;
    private Sprite curMouseIcon;
    [Header("对应笔刷颜色")]
    [SerializeField] private Color redColor;
    [SerializeField] private Color orangeColor;
    [SerializeField] private Color pinkColor;
    [Header("期望涂色区域的颜色")]
    [SerializeField] private Color expectedColor;
    [Header("其他按钮")]
    [SerializeField] private Button resetBtn;
    [SerializeField] private Button confirmBtn;
    [SerializeField] private Button backBtn;

    [Header("选中后应用的描边材质")]
    [SerializeField] private Material selectedMaterial;
    [Header("探测器，用于检测鼠标是否在涂色区域上")]
    [SerializeField] private ColorFillingAreaMouseChanger colorFillingAreaMouseChanger;

    private Material originalMaterial;
    private CanvasGroup canvasGroup;
    /// <summary>
    /// These defaults are overwritten from config entry 1 on every JudgeResult and compared against
    /// percentages scaled to 0..100.
    /// </summary>
    private float ngMaskBadPercentage = 5;
    private float inkMaskBadPercentage = 5;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
        CurrentUIType.UIForms_ShowMode = UIFormsShowMode.ReverseChange;
        // The red toggle's starting material is treated as the un-highlighted material for every
        // toggle when it is deselected.
        originalMaterial = redBrush.GetComponent<Image>().material;
        AddListenerWithImage(redBrush, redColor, redBrushSprite);
        AddListenerWithImage(orangeBrush, orangeColor, orangeBrushSprite);
        AddListenerWithImage(pinkBrush, pinkColor, pinkBrushSprite);
        AddListenerWithImage(blackBrush, Color.black, blackBrushSprite);
        // Zero alpha fails the alpha above 0.5 coverage test and the black test, so erased pixels
        // score as unpainted.
        AddListenerWithImage(eraser, new Color(0, 0, 0, 0), eraserSprite);//橡皮擦设置透明
        canvasGroup = GetComponent<CanvasGroup>();
        resetBtn.onClick.AddListener(ShowResetConfirmationDialog);
        backBtn.onClick.AddListener(OnBackBtnClicked);
        confirmBtn.onClick.AddListener(OnConfirmBtnClicked);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        MessageCenter.AddMsgListener("MiniGamePrepare", OnMiniGameEnter);
        MessageCenter.AddMsgListener("MiniGameInit", StartGame);
        MessageCenter.AddMsgListener("OnGameEnd", OnGameEnd);
        colorFillingAreaMouseChanger.OnPointerColorAreaChange += OnPointerColorAreaChange;
    }
    public override void Display(params object[] list)
    {
        base.Display(list);
        MessageCenter.SendMessage("MiniGamePrepare");
    }
    private void OnDisable()
    {
        MessageCenter.RemoveMsgListener("MiniGamePrepare", OnMiniGameEnter);
        MessageCenter.RemoveMsgListener("MiniGameInit", StartGame);
        MessageCenter.RemoveMsgListener("OnGameEnd", OnGameEnd);
        colorFillingAreaMouseChanger.OnPointerColorAreaChange -= OnPointerColorAreaChange;
    }
    /// <summary>
    /// 让画笔能产生反馈
    /// </summary>
    private void AddListenerWithImage(Toggle toggle, Color color, Sprite mouseIcon)
    {
        Image toggleImage = toggle.GetComponent<Image>();
        if (toggleImage == null)
        {
            Debug.LogError("Toggle组件上找不到Image组件");
            return;
        }
        // The lambda captures this toggle's colour, Image and icon, so each toggle applies its own
        // values.
        toggle.onValueChanged.AddListener((isOn) => UpdateBrushAndMaterial(isOn, color, toggleImage, mouseIcon));
    }

    //当Toggle被选中时，应用蒙版素材
    private void UpdateBrushAndMaterial(bool isOn, Color color, Image targetImage, Sprite mouseIcon)
    {
        if (isOn)
        {
            // selectedMaterial is shared, so its outline colour follows whichever toggle was
            // selected last.
            selectedMaterial.SetColor("_Color", targetImage.color);
            colorFillingAreaMouseChanger.BrushColor = color;
            targetImage.material = selectedMaterial;
            curMouseIcon = mouseIcon;
            AudioManager.Instance.PlaySFX(GlobalManager.Instance.resourceManager.LoadAudioClip("AudioClip/UI/Sound_UI_Play_Back.ogg"));
        }
        else
        {
            // The material is reverted only while the brush colour still equals this toggle's
            // colour; Color equality compares all four channels, so black brush and eraser stay
            // distinct.
            if (colorFillingAreaMouseChanger.BrushColor == color)
            {
                targetImage.material = originalMaterial;
            }
        }
    }
    private void UpdateCursorIcon(Sprite mouseIcon)
    {
        if (mouseIcon == null)
        {
            UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            return;
        }
        float spriteWidth = mouseIcon.rect.width;
        float spriteHeight = mouseIcon.rect.height;
        // Cursor hotspots are measured from the top-left, so (0, height) puts the hotspot at the
        // sprite's bottom-left corner.
        Vector2 hotSpot = new Vector2(0, spriteHeight);
        // The sprite's whole texture is passed, not just its rect.
        UnityEngine.Cursor.SetCursor(mouseIcon.texture, hotSpot, CursorMode.Auto);
    }
    private void OnPointerColorAreaChange(bool isOnColorArea)
    {
        // The custom cursor is shown only over the paintable area; elsewhere the system cursor is
        // restored.
        if (isOnColorArea)
        {
            UpdateCursorIcon(curMouseIcon);
        }
        else
        {
            UpdateCursorIcon(null);
        }
    }
    //检查状态
    private void OnConfirmBtnClicked()
    {   //如果指甲位置的涂色情况与期望一致，则判断结果为胜利
        ShowConfirmationDialog(LocalizationMgr.GetWordByDirect(15039),
            JudgeResult, null);
    }
    private void JudgeResult()
    {
        // Clearing the icon makes later area changes show the default cursor.
        curMouseIcon = null;
        colorFillingAreaMouseChanger.CalculateColorPercentage(expectedColor, out float maskPercentage,out float ngPercentage,
            out float blackPercentageInMask);
        float correctness = 0;
        ngMaskBadPercentage = ColorFillingGameCfgMgr.Instance.GetDataByID(1).NGMaskBadPercentage;
        inkMaskBadPercentage = ColorFillingGameCfgMgr.Instance.GetDataByID(1).InkBadPercentage;
        // The NG check comes first, then the black check. Example: ngPercentage 0.06 gives 6,
        // above a threshold of 5, so the score is 0 whatever the mask coverage.
        if (ngPercentage * 100 > ngMaskBadPercentage)//脚面有涂色超过一定比例，强制弹出Over界面，
        {
            correctness = 0f;
        }
        else if(blackPercentageInMask * 100 > inkMaskBadPercentage)
        {
            correctness = 0f;
        }
        else 
        {
            correctness = maskPercentage * 100;
        }
        // The int cast truncates, so 92.7 becomes 92.
        UIManager.Instance.ShowUIForms("MiniGameOverPanel", (int)correctness, "ColorFillingGamePanel");
        AudioManager.Instance.StopBGM();
    }
    private void OnBackBtnClicked()
    {
        curMouseIcon = null;
        UIManager.Instance.ShowUIForms("MiniGameBackConfirmPanel");
    }
    private void ShowResetConfirmationDialog()
    {
        ShowConfirmationDialog(LocalizationMgr.GetWordByDirect(15039), OnResetConfirmed, null);
    }
    private void ShowConfirmationDialog(string message, Action onConfirm, Action onCancel)
    {
        UIManager.Instance.ShowUIForms("MessageBoxPanel");
        // Showing then closing leaves the panel loaded but hidden, so GetSingleUIForm can return
        // its instance.
        UIManager.Instance.CloseOrReturnUIForms("MessageBoxPanel");//加载但是不显示
        MessageBoxPanel messageBox = UIManager.Instance.GetSingleUIForm<MessageBoxPanel>("MessageBoxPanel");

        // Adapters drop the MessageBoxData argument; null actions are allowed through ?.Invoke.
        Action<MessageBoxData> confirmCallback = (d) => onConfirm?.Invoke();
        Action<MessageBoxData> cancelCallback = (d) => onCancel?.Invoke();

        MessageBoxData messageBoxData = new MessageBoxData
        {
            title = LocalizationMgr.GetWordByDirect(15040),
            text_content = message,
            text_Ok = LocalizationMgr.GetWordByDirect(1901),
            text_No = LocalizationMgr.GetWordByDirect(1902),
            OnClickOK = confirmCallback,
            OnClickCancel = cancelCallback,
            checkShow = (d) => true
        };

        messageBox.ShowMessageBox(messageBoxData);
    }
    private void OnResetConfirmed()
    {
        colorFillingAreaMouseChanger.ResetTexture();
    }
    private void StartGame(params object[] kv)
    {
        canvasGroup.interactable = true;
        AudioManager.Instance.PlayBGM(GlobalManager.Instance.resourceManager.LoadAudioClip(string.Format(GameConst.MiniGameAudio_ResPath, "ColorFilling", "Sound_ColorFilling_Bgm")));
    }
    private void OnMiniGameEnter(params object[] kv)
    {
        // Selects the red brush and blocks input until MiniGameInit arrives after the countdown.
        Reset();
        GlobalManager.Instance.miniGameManager.isPlaying = true;
        // 3 is passed to the countdown panel as its argument.
        UIManager.Instance.ShowUIForms("TimeCountdownPanel",3);
    }
    public void Reset()
    {
        // onValueChanged fires only if isOn actually changes, so an already selected red toggle
        // does not reapply its brush.
        redBrush.isOn = true;
        canvasGroup.interactable = false; // 不要忘了重置交互状态
    }
    private void OnGameEnd(params object[] kv)
    {
        GlobalManager.Instance.miniGameManager.isPlaying = false;
        // Clears both paint buffers so the next round starts blank.
        colorFillingAreaMouseChanger.ResetTexture();
        AudioManager.Instance.StopBGM();
    }
    /// <summary>
    /// Only logs for levels 1 to 3; any other level does nothing.
    /// </summary>
    private void NextVideo(int level)
    {
        switch (level)
        {
            case 1:
                Debug.Log("好感+1");
                break;
            case 2:
                Debug.Log("失望,好感-1");
                break;
            case 3:
                Debug.Log("恼怒,好感-1");
                break;
        }
    }
}
