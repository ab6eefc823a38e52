/*
 * Runs one quick-time event popup set up from a QteCfg passed to Display. It places the shot
 * buttons, then either pauses the game or arms a timeout that fails the event, and shows a
 * countdown bar, gesture hint images or a required click count, plus a crosshair that follows the
 * mouse. The event succeeds through the shot buttons, through clicks running down to zero, through
 * the next button or through a matching gesture id in CheckQte. It fails through the empty-area
 * button or the timeout. Every ending broadcasts QTEEnd through MessageCenter and closes the form
 * by name.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SUIFW;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QTEPanel : BaseUIForms
{
    private QteCfg _qteCfg;

    public TextMeshProUGUI remainingClicks;
    public TextMeshProUGUI tips;
    public Image timerSlider;
    public RectTransform timerSliderFx;
    public Text textResult;
    public GameObject gustureParent;
    public QTEGestureHandler qTEGesture;
    public List<GameObject> tipsImage;
    public GameObject singleShotPar;
    public Button shotAreaBtn;
    public Button shotAreaBtn2;
    public Button emptyAreaBtn;
    public RectTransform crossHair;
    public GameObject tipsImg;
    /// <summary>
    /// Counts down in Update on each left-button press while above zero, and reaching zero from a
    /// press triggers success. Starting at zero turns click counting off entirely.
    /// </summary>
    private int totalClickCount = 0; // 总共需要点击的次数
    public bool isContinueQTE = false;//是否为可持续点击的QTE

    public bool isPause = false;
    public Button NextBtn;
    private Camera cam;

    private Tween ani;
    private Tween ani1;
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
    }

    void Start()
    {
        // Both shot buttons count as a hit and the empty area as a miss. The listeners are added
        // once here, so they stay in place across repeated Display calls.
        shotAreaBtn.onClick.AddListener(() =>
        {
            QTESuccess();
        });
        shotAreaBtn2.onClick.AddListener(() =>
        {
            QTESuccess();
        });
        emptyAreaBtn.onClick.AddListener(() =>
        {
            QTEFail();
        });
        NextBtn.onClick.AddListener(OnNextBtnClick);

        // 查找场景中的Camera组件 /UIRoot(Clone)/Canvas/UICamera
        cam = GameObject.Find("/UIRoot(Clone)/Canvas/UICamera").GetComponent<Camera>();
        // 初始化时隐藏自定义指针
        crossHair.gameObject.SetActive(false);

        // Both pulse tweens use unscaled time, so they keep animating even when time scale is
        // zero.
        crossHair.DOScale(new Vector2(0.7f, 0.7f), 0.7f) // 设置目标大小为(x,x,x)，时间为0.7秒
                 .SetLoops(-1, LoopType.Yoyo) // 循环次数为-1表示无限循环，Yoyo表示来回循环
                 .SetUpdate(true);               // 不受时间缩放影响

        tipsImg.transform.DOScale(new Vector2(0.5f, 0.5f), 0.3f) // 设置目标大小为(x,x,x)，时间为0.3秒
                 .SetLoops(-1, LoopType.Yoyo) // 循环次数为-1表示无限循环，Yoyo表示来回循环
                 .SetUpdate(true);               // 不受时间缩放影响
    }

    /// <summary>
    /// Tints every hint image green or red for half a second, then resets them to white. Only a
    /// success then closes the QTE, so a wrong gesture just flashes red and leaves the event
    /// running.
    /// </summary>
    private IEnumerator ChangeColorRoutine(bool isSuccess)
    {
        Color targetColor;
        if (isSuccess)
        {
            targetColor = new Color(0f, 1f, 0f); // 绿色
        }
        else
        {
            targetColor = new Color(1f, 0f, 0f); // 红色
        }
        for (int i = 0; i < tipsImage.Count; i++)
        {
            tipsImage[i].GetComponent<Image>().color = targetColor;
        }
        yield return new WaitForSecondsRealtime(0.5f);

        // 恢复白色
        for (int i = 0; i < tipsImage.Count; i++)
        {
            tipsImage[i].GetComponent<Image>().color = Color.white;
        }
        if (isSuccess)
        {
            QTESuccess();
        }
    }

    /// <summary>
    /// Expects list[0] to be a QteCfg. Each call reinitialises all per-event state, so the same
    /// panel can serve successive events.
    /// </summary>
    public override void Display(params object[] list)
    {
        base.Display(list);
        isPause = false;
        _qteCfg = (QteCfg)list[0];
        shotAreaBtn.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(_qteCfg.X, _qteCfg.Y);
        // When PauseVideo is 1 the game is paused and no timeout is armed, so only a player action
        // ends the event. Otherwise HidePanel fails the event after OperationTime seconds.
        if (_qteCfg.PauseVideo == 1)
            MessageCenter.SendMessage("PauseGame", true);
        else
            StartCoroutine(HidePanel());
        // StartCoroutine runs the countdown up to its first yield at once, which activates the
        // bar. The click-count branch further down hides the bar again, so that line must stay
        // after this one.
        if (_qteCfg.OperationTime > 0)
            StartCoroutine(StartSmoothCountdown(_qteCfg.OperationTime));
        else
            timerSlider.transform.parent.gameObject.SetActive(false);
        tips.text = _qteCfg.Design;
        if (_qteCfg.GustureID != "")
        {
            gustureParent.SetActive(true);
            // Assumes tipsImage holds at least three entries. Only the entry at index TipsType - 1
            // is shown: TipsType 2 shows tipsImage[1], while 0 or a value above 3 shows none.
            for (int i = 0; i < 3; i++)
            {
                tipsImage[i].SetActive((_qteCfg.TipsType - 1) == i);
                tipsImage[i].transform.rotation = Quaternion.Euler(0, 0, _qteCfg.Rotation_Z);
                tipsImage[i].GetComponent<Image>().color = Color.white;
            }
        }
        else
        {
            gustureParent.SetActive(false);
        }
        // Must come after the activation loop, because DoAni only animates hint images that are
        // active.
        DoAni();
        MessageCenter.SendMessage("IsInQte", true);
        // QteType 2 shows the shooting layer with both target buttons and QteType 3 with only the
        // first. Both hide the pointer, which Hiding restores.
        if (_qteCfg.QteType == 2)
        {
            singleShotPar.SetActive(true);
            shotAreaBtn2.gameObject.SetActive(true);
            MessageCenter.SendMessage("ShowMousePointer", false);
        }
        else if (_qteCfg.QteType == 3)
        {
            singleShotPar.SetActive(true);
            shotAreaBtn2.gameObject.SetActive(false);
            MessageCenter.SendMessage("ShowMousePointer", false);
        }
        else
        {
            singleShotPar.SetActive(false);
        }
        totalClickCount = _qteCfg.MouseClickCount; // 初始总计数
        remainingClicks.text = totalClickCount.ToString();
        isContinueQTE = _qteCfg.ID == 13 || _qteCfg.ID == 14;//判断是否为穹妹特殊交互
        // Click hints appear when a click count is needed or for the two special IDs above, and
        // the countdown bar is hidden in both cases.
        if (totalClickCount > 0 || isContinueQTE)
        {
            tipsImg.SetActive(true);
            timerSlider.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            tipsImg.SetActive(false);
        }
        NextBtn.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // 检查鼠标左键是否被点击
        if (totalClickCount > 0)
        {
            // A press is counted only while clicks remain, so presses after the count hits zero do
            // nothing here.
            if (Input.GetMouseButtonDown(0))
            {
                totalClickCount--; // 减少总计数
                remainingClicks.text = totalClickCount.ToString();
                if (totalClickCount == 0)
                {
                    QTESuccess();
                }
            }
        }
        //准星跟随鼠标位置
        Vector3 mousePosition = Input.mousePosition;
        // Converting at the near clip plane puts the crosshair on the UI camera's plane under the
        // cursor. Start hides it, and it is shown only after this first positioning.
        Vector3 worldPosition = cam.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, cam.nearClipPlane));
        crossHair.transform.position = worldPosition;
        if (!crossHair.gameObject.activeSelf)
        {
            crossHair.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Ends the QTE as a success, then clears the QTE manager's config list before telling the
    /// video window to advance.
    /// </summary>
    public void OnNextBtnClick()
    {
        print("qte下一个");
        QTESuccess();
        GlobalManager.Instance.qteManager._qteCfgs.Clear();
        MonoSingleton<GlobalManager>.Instance.videoManager.win.OnClickNextBtn();
    }

    public void CheckQte(string gustureId)
    {
        if (_qteCfg.GustureID == gustureId)
        {
            print("qte成功了");
            StartCoroutine(ChangeColorRoutine(true));
        }
        else
        {
            StartCoroutine(ChangeColorRoutine(false));
        }

    }

    /// <summary>
    /// Success and failure differ only in the QTEEnd flag. Both send PauseGame false whether or not
    /// Display paused the game.
    /// </summary>
    private void QTESuccess()
    {
        MessageCenter.SendMessage("PauseGame", false);
        MessageCenter.SendMessage("QTEEnd", true);
        UIManager.Instance.CloseOrReturnUIForms("QTEPanel");
    }

    private void QTEFail()
    {
        print("qte失败了");
        MessageCenter.SendMessage("PauseGame", false);
        MessageCenter.SendMessage("QTEEnd", false);
        UIManager.Instance.CloseOrReturnUIForms("QTEPanel");
    }
    /// <summary>
    /// Drains the fill from 1 to 0 over countdownValue seconds of scaled time and slides the effect
    /// marker along with it. The marker's x is the remaining fraction times 1131, so 2 s left of 8
    /// gives 282.75. The final assignment pins the fill to exactly 0, because the last frame can
    /// push the time below zero.
    /// </summary>
    private IEnumerator StartSmoothCountdown(float countdownValue)
    {
        timerSlider.transform.parent.gameObject.SetActive(true);
        timerSlider.fillAmount = 1;
        timerSliderFx.anchoredPosition = new Vector3(1131, 0);
        float currentTime = countdownValue;
        while (currentTime > 0)
        {
            currentTime -= Time.deltaTime;
            timerSlider.fillAmount = currentTime / countdownValue;
            timerSliderFx.anchoredPosition = new Vector3((currentTime / countdownValue) * 1131, 0);
            yield return null;
        }

        currentTime = 0;
        timerSlider.fillAmount = currentTime / countdownValue;

    }

    /// <summary>
    /// Uses scaled time and is started only when the game was not paused, so it fails the event
    /// without sending an unpause.
    /// </summary>
    private IEnumerator HidePanel()
    {
        yield return new WaitForSeconds(_qteCfg.OperationTime);
        MessageCenter.SendMessage("QTEEnd", false);
        UIManager.Instance.CloseOrReturnUIForms("QTEPanel");
    }

    public override void Hiding()
    {
        base.Hiding();
        MessageCenter.SendMessage("ShowMousePointer", true);
    }

    /// <summary>
    /// Restarts the hint animations. The first image slides from the centre toward an offset picked
    /// by Rotation_Z and back: 180 gives (260, 0), and any angle outside the six listed leaves the
    /// target at zero, so the image stays still. Old tweens are killed first so repeated displays
    /// do not stack them.
    /// </summary>
    private void DoAni()
    {
        if (tipsImage[0].gameObject.activeSelf)
        {
            Vector2 v = Vector2.zero;
            if (ani != null)
                ani.Kill();
            tipsImage[0].transform.localPosition = v;
            if (_qteCfg.Rotation_Z == 180)
            {
                v = new Vector3(260, 0, 0);
            }
            else if (_qteCfg.Rotation_Z == 0)
            {
                v = new Vector3(-260, 0, 0);
            }
            else if (_qteCfg.Rotation_Z == -90)
            {
                v = new Vector3(0, -100, 0);
            }
            else if (_qteCfg.Rotation_Z == 90)
            {
                v = new Vector3(0, 100, 0);
            }
            else if (_qteCfg.Rotation_Z == 135)
            {
                v = new Vector3(-250, 250, 0);
            }
            else if (_qteCfg.Rotation_Z == 40)
            {
                v = new Vector3(250, 250, 0);
            }
            ani = tipsImage[0].transform.DOLocalMove(v, 0.5f)
                 .SetEase(Ease.InOutSine) // 设置缓动类型(减速到加速然后到减速)
                 .SetLoops(-1, LoopType.Yoyo) // 循环次数为-1表示无限循环，Yoyo表示来回循环
                 .SetUpdate(true);
        }
        if (tipsImage[1].gameObject.activeSelf)
        {
            if (ani1 != null)
                ani1.Kill();
            // The second hint image fades between opaque and transparent every half second, on
            // unscaled time.
            ani1 = tipsImage[1].GetComponent<Image>().DOFade(0f, 0.5f)
                 .SetLoops(-1, LoopType.Yoyo) // 循环次数为-1表示无限循环，Yoyo表示来回循环
                 .SetUpdate(true);
        }
    }
}
