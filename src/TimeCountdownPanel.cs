/*
 * Counts down before a mini game starts. Display stores the starting number, but counting begins
 * only when a StartCountDown message arrives. Each second shows the number with a shrink and fade
 * tween; after the last one the panel sends MiniGameInit, marks the mini game as playing and
 * closes. An OnGameEnd message closes it early, and both listeners exist only while the panel is
 * enabled.
 */
using SUIFW;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using TMPro;

public class TimeCountdownPanel : BaseUIForms
{
    public TMP_Text timeText;
    public int curTime;

    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
    }

    public void OnEnable()
    {
        MessageCenter.AddMsgListener("OnGameEnd", OnGameEnd);
        MessageCenter.AddMsgListener("StartCountDown", StartCountDown);
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("OnGameEnd", OnGameEnd);
        MessageCenter.RemoveMsgListener("StartCountDown", StartCountDown);
    }
    void OnGameEnd(params object[] kv)
    {
        UIManager.Instance.CloseOrReturnUIForms("TimeCountdownPanel");
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        curTime = (int)list[0];
    }

    public void StartCountDown(params object[] kv)
    {
        StartCoroutine(StartCountdown());
        AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip("AudioClip/Common/Sound_MiniGame_CountDown.ogg"));
    }
    IEnumerator StartCountdown()
    {
        timeText.text = curTime.ToString();
        // Resets the opacity and scale that the previous second's tweens faded to 0 and shrank to
        // 0.2.
        timeText.DOFade(1, 0);
        timeText.transform.localScale = Vector3.one;
        timeText.transform.DOScale(0.2f, 1).SetEase(Ease.InOutSine);
        timeText.DOFade(0,1).SetEase(Ease.InCirc);
        yield return new WaitForSeconds(1);
        // A start of 3 shows 3, 2, 1 over three seconds; a start of 1 or less shows that value
        // once and then starts the game.
        if (curTime > 1)
        {
            curTime--;
            StartCoroutine(StartCountdown());
        }
        else
        {
            MessageCenter.SendMessage("MiniGameInit");
            MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = true;
            UIManager.Instance.CloseOrReturnUIForms("TimeCountdownPanel");
        }

    }

}
