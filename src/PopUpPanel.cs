/*
 * Shows a confirm/cancel popup that takes its message and callbacks from the Display argument
 * list, and can require the confirm button to be held for holdDuration seconds. Awake attaches a
 * PopUpConfirmHoldListener to the confirm button, which forwards pointer presses and releases to
 * the panel. Update counts up the hold timer and confirms once it fills. Either choice runs its
 * callback and then closes the "PopUpPanel" and "PopUpNewPanel" forms. On each localization
 * refresh, the message is re-applied from the stored argument list.
 */
using DG.Tweening;
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pointer exit is treated like a release, so dragging off the button cancels the hold. Events that
/// arrive before Init are ignored.
/// </summary>
public class PopUpConfirmHoldListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    private PopUpPanel _panel;
    public void Init(PopUpPanel panel) { _panel = panel; }
    public void OnPointerDown(PointerEventData eventData) { _panel?.OnConfirmHoldDown(); }
    public void OnPointerUp(PointerEventData eventData) { _panel?.OnConfirmHoldUp(); }
    public void OnPointerExit(PointerEventData eventData) { _panel?.OnConfirmHoldUp(); }
}

public class PopUpPanel : SUIFW.BaseUIForms
{
    [Header("确认按钮")]
    [SerializeField] private Button confirmButton;
    [Header("取消按钮")]
    [SerializeField] private Button cancelButton;
    [Header("文本")]
    [SerializeField] private TextMeshProUGUI text;



    private Action onConfirmAction;
    private Action onCancelAction;

    [Header("是否启用长按确认（本次弹窗）")]
    [SerializeField] private bool useLongPressConfirm = false;
    [Header("长按进度条（可选，Image.fillAmount）")]
    [SerializeField] private Image holdProgressBar;
    [SerializeField] private float holdDuration = 3f;
    private float holdTimer = 0f;
    private bool isHolding = false;

    private object[] _list;

    private void Awake()
    {
        CurrentUIType.UIForms_Type = SUIFW.UIFormsType.PopUp;
        CurrentUIType.UIForms_ShowMode = SUIFW.UIFormsShowMode.ReverseChange;
        CurrentUIType.UIForms_LucencyType = SUIFW.UIFormsLucencyType.Translucence;
        confirmButton.onClick.AddListener(OnConfirmClicked);
        cancelButton.onClick.AddListener(OnCancelClicked);
        // 优先使用挂在特定按钮上的长按确认脚本
        var holder = confirmButton.gameObject.GetComponent<PopUpConfirmHoldListener>();
        // Reuses a listener already on the button, otherwise adds one, so the button ends up with
        // one listener bound to this panel.
        if (holder == null)
        {
            holder = confirmButton.gameObject.AddComponent<PopUpConfirmHoldListener>();
        }
        holder.Init(this);
    }


    public override void Display(params object[] list)
    {
        base.Display(list);
        _list = list;
        // Expected layout: [0] message string, [1] confirm Action, [2] cancel Action, and an
        // optional [3] bool. A shorter list or wrong types throw here.
        onConfirmAction = (Action)list[1];
        onCancelAction = (Action)list[2];
        // 可选参数：list[3] = 是否启用长按确认（bool）
        if (list.Length > 3 && list[3] is bool flag)
        {
            useLongPressConfirm = flag;
            // Toggles the progress bar's parent, so the bar's container shows only in long-press
            // mode.
            if (holdProgressBar != null) { holdProgressBar.transform.parent.gameObject.SetActive(flag); }
        }
        else
        {
            // A missing or non-bool fourth argument turns long press off, so the mode from a
            // previous showing does not carry over.
            useLongPressConfirm = false;    
            if (holdProgressBar != null) { holdProgressBar.transform.parent.gameObject.SetActive(false); }
        }
        // Clears any hold left unfinished from an earlier showing.
        ResetHold();
        RefreshTxt();
    }

    public void OnEnable()
    {
        LocalizationMgr.Instance.RefreshHander += RefreshTxt;
    }

    public void OnDisable()
    {
        LocalizationMgr.Instance.RefreshHander -= RefreshTxt;
    }


    private void RefreshTxt()
    {
        // This needs Display to have stored _list first, since ShowConfirmationDialog does not set
        // it.
        this.text.text = (string)_list[0];
    }

    public void OnConfirmClicked()
    {
        // In long-press mode a plain click does nothing, and confirming happens only through a
        // completed hold.
        if (useLongPressConfirm) { return; }
        DoConfirm();
    }

    public void DoConfirm()
    {
        onConfirmAction?.Invoke();
        CloseUIForm();
    }

    public void OnCancelClicked()
    {
        onCancelAction?.Invoke();
        CloseUIForm();
    }

    public void ShowConfirmationDialog(string message, Action onConfirm, Action onCancel)
    {
        // Sets the fields directly without touching _list or the long-press flag, so both keep
        // their values from the last Display.
        text.text = message;
        onConfirmAction = onConfirm;
        onCancelAction = onCancel;
        this.gameObject.SetActive(true);
    }

    private void CloseUIForm()
    {
        // Both form names are closed, so the same close path works whichever of the two forms is
        // showing.
        SUIFW.UIManager.Instance.CloseOrReturnUIForms("PopUpPanel");
        SUIFW.UIManager.Instance.CloseOrReturnUIForms("PopUpNewPanel");
    }

    private void Update()
    {
        if (useLongPressConfirm && isHolding)
        {
            // Uses scaled time, so the hold does not advance while Time.timeScale is 0. With
            // holdDuration 3, holding for 1.5 seconds fills the bar to 0.5.
            holdTimer += Time.deltaTime;
            float progress = Mathf.Clamp01(holdTimer / holdDuration);
            if (holdProgressBar != null) { holdProgressBar.fillAmount = progress; }
            if (holdTimer >= holdDuration)
            {
                // Holding is cleared before confirming so that DoConfirm fires once per completed
                // hold.
                isHolding = false;
                DoConfirm();
            }
        }
    }

    public void OnConfirmHoldDown()
    {
        if (!useLongPressConfirm) { return; }
        isHolding = true;
        // Each new press restarts the count from zero.
        holdTimer = 0f;
        if (holdProgressBar != null) { holdProgressBar.fillAmount = 0f; }
    }

    public void OnConfirmHoldUp()
    {
        if (!useLongPressConfirm) { return; }
        isHolding = false;
        holdTimer = 0f;
        if (holdProgressBar != null) { holdProgressBar.fillAmount = 0f; }
    }

    private void ResetHold()
    {
        isHolding = false;
        holdTimer = 0f;
        if (holdProgressBar != null) { holdProgressBar.fillAmount = 0f; }
    }

    #region 点击函数

    private void OnEnterButtonClick()
    {
        int id;
        if (ES3.KeyExists("MovieClipID"))
        {
            id = ES3.Load<int>("MovieClipID");
        }
        else if (File.Exists(GameConst.ConfigLevel_LockPath))
        {
            id = CharacterCardCfgMgr.Instance.GetDataByID(1).StorylineID;
        }
        else
        {
            id = CharacterCardCfgMgr.Instance.GetDataByID(4).StorylineID;
        }
        GlobalManager.Instance.videoManager.EnterGame(id);
    }
    #endregion
}
