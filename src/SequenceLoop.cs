/*
 * Frame-by-frame UI animation driven from Update at playFrame frames per second, either looping or
 * playing once. RefreshSprites loads a numbered sprite set and shows the first frame at native
 * size. Play and Stop only toggle isPlay, and autoPlay restarts from frame 0 each time the object
 * is enabled. In one-shot mode with autoPlay, reaching the end deactivates the object, optionally
 * after a one-second fade and a "SequenceLoopEnd" message.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SequenceLoop : MonoBehaviour
{
    [Header("播放帧率")]
    public float playFrame = 25;
    public List<Sprite> frames;
    /// <summary>
    /// 激活时自动播放
    /// </summary>
    public bool autoPlay;

    /// <summary>
    /// 是否激发结束消息
    /// </summary>
    public bool isSendMessage;

    /// <summary>
    /// false只播放一遍
    /// </summary>
    public bool isLoop = true;

    private Image uiImage;

    private bool isPlay;

    int curIndex;
    void Start()
    {
       if(uiImage==null)
            uiImage = GetComponent<Image>();
    }

    public void OnEnable()
    {
        if (autoPlay)
        {
            curIndex = 0;
            Play();
        }
    }

    public void RefreshSprites(string path, int spriteCount,bool isLoop=true)
    {
        curIndex = 0;
        frames.Clear();
      
        this.isLoop = isLoop;   
        for (int i = 0; i < spriteCount; i++)
        {
            string[] strs = path.Split('/');
            string iconName = strs[strs.Length - 1].Split('.')[0];
            frames.Add(GlobalManager.Instance.resourceManager.LoadSprite($"{path}[{iconName}_{i}]"));
        }
        // RefreshSprites also starts playback, so no separate Play call is needed.
        isPlay = true;

        if (uiImage == null)
            uiImage= GetComponent<Image>();

        // Needs a spriteCount of at least one; frames[0] on an empty list throws.
        uiImage.sprite = frames[0];

        uiImage.SetNativeSize();
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void Play()
    {
        isPlay = true;
    }

    public void Stop()
    {
        isPlay = false;
    }

    float timer;
    private void Update()
    {
        if (!isPlay)
            return;

        if (frames.Count == 0)
            return;

        // One-shot mode halts once the last frame has been drawn; without autoPlay the object
        // stays active on the last sprite.
        if (!isLoop && curIndex == frames.Count)
        {
            if (autoPlay)
            {
                if (isSendMessage)
                {
                    // isPlay is cleared first so that later frames do not re-enter this branch and
                    // start more fades during the one-second tween.
                    isPlay = false;
                    gameObject.GetComponent<Image>().DOFade(0, 1).OnComplete(() => {
                        gameObject.SetActive(false);
                        MessageCenter.SendMessage("SequenceLoopEnd");
                    });
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            return;
        }

      
        timer += Time.deltaTime;
        // At 25 fps, a frame advances once timer reaches 0.04 s; timer is reset to 0 rather than
        // reduced, so any time past the threshold is dropped.
        if (timer >= 1f/ playFrame)
        {
            timer = 0;
            uiImage.sprite = frames[curIndex];
            curIndex++;
            if (isLoop && curIndex >= frames.Count)
            {
                curIndex = 0;   
            }
        }
    }
}
