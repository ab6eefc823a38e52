/*
 * Choice button for one movie clip, with three effect stages and a long-press preview. For clips
 * 101706 and 101707, holding longer than longPressDuration broadcasts SpecialPlay with a film
 * taken from another clip config, and releasing broadcasts Stop. Every instance listens for
 * SpecialPlay: Stop, or the null call from OnEnable, resets the effects to fx1. Any other message
 * starts a coroutine that advances to fx2 and then fx3 as playback progresses. Highlight follows
 * UIStateExpansion state changes, gated by isUnlocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SUIFW;
using TMPro;

public class SpecialChooseBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Text chooseBtntxt;
    public Button btn;
    UIStateExpansion uiState;
    MovieClipCfg movieClipCfg;
    bool isUnlocked = false;
    private bool longPressTriggered = false; // 避免长按后也触发Click
    /// <summary>
    /// Read in Start to look up the clip config; Update and GetSpecialVideo compare against that
    /// config's ID.
    /// </summary>
    public int movieClipId;

    public GameObject fx1;
    public GameObject fx2;
    public GameObject fx3;
    Coroutine checkVideoProgress;
    bool isShowFx2 = false;
    bool isShowFx3 = false;

    /// <summary>
    /// Seconds of holding, measured against Time.time.
    /// </summary>
    public float longPressDuration = 1.0f;
    private bool isPressed = false;
    private float pressTime = 0f;
    /// <summary>
    /// Set when the long press fires, so Update sends SpecialPlay only once per press; cleared on
    /// release.
    /// </summary>
    private bool _isPlay;

    void Start()
    {
        movieClipCfg = MovieClipCfgMgr.Instance.GetDataByID(movieClipId);
        uiState = transform.GetComponent<UIStateExpansion>();
        uiState.OnUIStateChange += OnUIStateChange;

        ChooseBtnNormalState();
        Show();
        
    }
    
    public void OnEnable()
    {
        MessageCenter.AddMsgListener("SpecialPlay", PlaySpecial);
        // The null call resets the effects to fx1 each time the button is enabled.
        PlaySpecial(null);
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("SpecialPlay", PlaySpecial);
    }

    public void PlaySpecial(object[] kv)
    {
        // Stop, or a null argument, ends any running progress check and clears both stage flags.
        // Any other message starts a check, but only while the object is active.
        if (kv == null || (string)kv[0] == "Stop")
        {
            if(checkVideoProgress != null)
            {
                StopCoroutine(checkVideoProgress);
            }
            fx1.SetActive(true);
            fx2.SetActive(false);
            fx3.SetActive(false);
            isShowFx2 = false;
            isShowFx3 = false;
        }else if (gameObject.activeSelf)
        {
            
            checkVideoProgress = StartCoroutine(CheckVideoProgress());
        }
    }
    
    IEnumerator CheckVideoProgress()
    {
        // After a one-second delay, progress above 0 switches to fx2 once, and above 0.5 waits 0.1
        // s and switches to fx3 once. Example: a first reading of 0.6 shows fx2 and then fx3
        // within the same pass. The flags reset only on Stop.
        yield return new WaitForSeconds(1);
        while (true)
        {
            float curVideoProcess = MediaPlayerManager.Instance.curVideoProcess;
            if (curVideoProcess > 0 && !isShowFx2)
            {
                fx1.SetActive(false);
                fx2.SetActive(true);
                fx3.SetActive(false);
                isShowFx2 = true;
            }

            if (curVideoProcess > 0.5f && !isShowFx3)
            {
                yield return new WaitForSeconds(0.1f);
                fx1.SetActive(false);
                fx2.SetActive(false);
                fx3.SetActive(true);
                isShowFx3 = true;

            }

            yield return null;
        }
    }

    public void Show()
    {

        LocalizationMgr.AddTextNotfication(chooseBtntxt.gameObject, movieClipCfg.TitleLanguageId);
        transform.Find("highLight").gameObject.SetActive(false);
        fx1.SetActive(true);
        fx2.SetActive(false);
        fx3.SetActive(false);
    }

    private void OnUIStateChange(UIState state, Transform owner)
    {
        switch (state)
        {
            case UIState.Normal:
                ChooseBtnNormalState();
                break;
            case UIState.Highlight:
                ChooseBtnHightlightedState();
                break;
        }
    }

    void ChooseBtnNormalState()
    {

        if (isUnlocked)
        {
            transform.Find("highLight").gameObject.SetActive(false);
        }

    }

    void ChooseBtnHightlightedState()
    {
        if (isUnlocked)
        {
            transform.Find("highLight").gameObject.SetActive(true);
            
        }
    }
    
    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
        pressTime = Time.time;
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
        // Stop is sent only after a long press fired, so a short tap does not interrupt playback.
        if (longPressTriggered)
        {
            // 停止
            MessageCenter.SendMessage("SpecialPlay", "Stop");
            longPressTriggered = false;
        }
        isPressed = false;
        _isPlay = false;
    }

    void Update()
    {
        if (movieClipCfg.ID == 101706 || movieClipCfg.ID == 101707)
        {
            // Example: pressed at 3.0 s with duration 1, the first frame after 4.0 s sends
            // SpecialPlay.
            if (isPressed && !_isPlay && Time.time - pressTime > longPressDuration)
            {
                _isPlay = true;
                longPressTriggered = true;
                // Sends the film of the linked clip together with this clip's ID.
                MessageCenter.SendMessage("SpecialPlay", GetSpecialVideo(), movieClipCfg.ID);
            }
        }
        
    }

    /// <summary>
    /// Clip 101706 maps to the Film of clip 101709, and 101707 to that of 101710.
    /// </summary>
    private string GetSpecialVideo()
    {
        if (movieClipCfg.ID == 101706)
        {
            return MovieClipCfgMgr.Instance.GetDataByID(101709).Film;
        }

        if (movieClipCfg.ID == 101707)
        {
            return MovieClipCfgMgr.Instance.GetDataByID(101710).Film;
        }

        return "";
    }

}
