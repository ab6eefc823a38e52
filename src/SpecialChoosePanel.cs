/*
 * Pop-up for a timed special choice shown over video. A "SpecialPlay" message switches between two
 * states. The idle state, for null or "Stop", shows every choice button and the tips, with the bar
 * full. The active state keeps only the button whose movieClipId matches kv[1] and shows a
 * progress bar. While active, OnUpdate drains the bar by the main video's progress for paths
 * containing either of two ids. "LessThanAsecond" closes the panel only in the active state.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using SUIFW;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpecialChoosePanel : BaseUIForms
{
    #region 财运滚滚财源抢夺
    public Image progressBar;
    public Transform progressBarParent;
    public RectTransform timerSliderFx;
    public List<SpecialChooseBtn> specialChooseBtns;
    #endregion

    #region Tips提示文本
    public GameObject tips;
    #endregion

    #region 测试相关
    /// <summary>
    /// False means a choice is running; OnEnable and the idle branch of PlaySpecial set it to true.
    /// </summary>
    private bool isloop;
    
    #endregion
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
    }

    public void OnEnable()
    {
        MessageCenter.AddMsgListener("SpecialPlay", PlaySpecial);
        MessageCenter.AddMsgListener("LessThanAsecond", OnLessThanAsecond);
        isloop = true;
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("SpecialPlay", PlaySpecial);
        MessageCenter.RemoveMsgListener("LessThanAsecond", OnLessThanAsecond);
    }

    private void OnLessThanAsecond(object[] kv)
    {
        if (isloop==false)
        {
            UIManager.Instance.CloseOrReturnUIForms("SpecialChoosePanel");
        }
    }

    public override void Display(params object[] list)
    {
        base.Display(list);

        progressBarParent.gameObject.SetActive(false);
        for (int i = 0; i < specialChooseBtns.Count; i++)
        {
            specialChooseBtns[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 特殊选择面板播放逻辑
    /// </summary>
    /// <param name="kv"></param>
    public void PlaySpecial(object[] kv)
    {
        progressBar.fillAmount = 1;

        // kv[0] is cast to a string; in the active branch kv[1] must be a boxed int clip id.
        if (kv==null||(string)kv[0]=="Stop")
        {
            isloop = true;
            tips.SetActive(true);
            progressBarParent.gameObject.SetActive(false);
            for (int i = 0; i < specialChooseBtns.Count; i++)
            {
                specialChooseBtns[i].gameObject.SetActive(true);
            }

            progressBar.fillAmount = 1;
            // Equals the x that OnUpdate computes when remaining progress is 1.
            timerSliderFx.anchoredPosition = new Vector3(1131f , 0);
        }
        else
        {
            isloop = false;

            tips.SetActive(false);
            for (int i = 0; i < specialChooseBtns.Count; i++)
            {
                specialChooseBtns[i].gameObject.SetActive(specialChooseBtns[i].movieClipId==(int)kv[1]);
            }
            progressBarParent.gameObject.SetActive(true);
            
            // For this one clip id the bar moves to the right and is rotated 180 degrees; every
            // other id puts it on the left, unrotated.
            if ((int)kv[1]==101706)
            {
                progressBarParent.transform.localPosition = new Vector3(658, -520);
                progressBar.transform.parent.localRotation = Quaternion.Euler(0, 0, 180);
            }
            else
            {
                progressBarParent.transform.localPosition = new Vector3(-658, -520);
                progressBar.transform.parent.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        string path = MediaPlayerManager.Instance.MainMediaPlayer.MediaPath.Path;

        if (isloop==false)
        {
            if (path.Contains("101709")||path.Contains("101710"))
            {
                // The bar shows remaining progress: at curVideoProcess 0.25 it is 0.75 full and
                // the effect sits at x 848.25.
                progressBar.fillAmount = 1 - MediaPlayerManager.Instance.curVideoProcess;
                timerSliderFx.anchoredPosition = new Vector3((1 - MediaPlayerManager.Instance.curVideoProcess)*1131f, 0);
            }
        }
    }
}
