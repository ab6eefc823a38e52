/*
 * Opening splash panel that plays a logo video and then moves on to StartAddPanel. Display resets
 * count, starts the video and stops background music. A "LessThanAsecond" message then opens
 * StartAddPanel while count is zero. The skip button or a "SkipStartPanel" message pauses the
 * video and opens StartAddPanel directly. Both message listeners exist only while the panel is
 * enabled.
 */
using SUIFW;
using UnityEngine;
using RenderHeads.Media.AVProVideo;
using UnityEngine.UI;

public class StartPanel : BaseUIForms
{
    public DisplayUGUI ugui;

    public Button skipBtn;

    int count;
    float time;

    private bool isShowSkipBtn;

    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
        skipBtn.onClick.AddListener(OnClickSkipBtn);
    }

    public void OnEnable()
    {
        MessageCenter.AddMsgListener("LessThanAsecond", OnVideoEnd);
        MessageCenter.AddMsgListener("SkipStartPanel", OnSkipStartPanel);
        // Hidden on enable; OnUpdate then sets its visibility from IsCanSkip.
        skipBtn.gameObject.SetActive(false);
        isShowSkipBtn = ES3.KeyExists("ShowStartPanelJumpBtn");
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("LessThanAsecond", OnVideoEnd);
        MessageCenter.RemoveMsgListener("SkipStartPanel", OnSkipStartPanel);
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        count = 0;
        MediaPlayerManager.Instance.PlayVideo("StartPanel/Logo1.mp4", ugui, false, 0, MediaPlayerShowType.Normal);
        AudioManager.Instance.StopBGM();
    }

    void OnVideoEnd(object[] kv)
    {
        if (count == 0)
        {
            UIManager.Instance.ShowUIForms("StartAddPanel");
        }
    }

    void OnSkipStartPanel(object[] kv)
    {
        if (IsCanSkip())
        {
            OnClickSkipBtn();
        }
    }

    void OnClickSkipBtn()
    {
        MediaPlayerManager.Instance.PauseVideo();
        UIManager.Instance.ShowUIForms("StartAddPanel");
    }

    public override void OnUpdate()
    {
        // IsCanSkip returns true, so the button shows from the first update onward.
        skipBtn.gameObject.SetActive(IsCanSkip());
    }

    private bool IsCanSkip()
    {
        return true;
    }
}
