/*
 * Hover handler for a character tile: after the pointer rests two seconds on an unlocked tile, it
 * cross-fades from the still image to the video surface, and leaving fades back. The GameObject's
 * name is parsed as the character ID, so it must be an integer key present in characterDataDic.
 * Enter and exit broadcast PauseLoopImage with true or false.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

public class LoopImageCtrl : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image image;
    public RawImage sequeue;

    public VideoClip videoClip;
    public VideoPlayer videoPlayer;

    bool isEnter;

    /// <summary>
    /// Seconds the pointer has hovered; reset on each enter and compared with 2 in Update.
    /// </summary>
    float hoverTimer;

    public enum Mode
    {
        Image,
        Sequeue
    }
    private Mode curMode;
    public Mode CurMode
    {
        get { return curMode; }
        // Setting the same mode does nothing, which lets Update assign Sequeue every frame after
        // two seconds without restarting the fades.
        set
        {
            if (curMode != value)
            {
                curMode = value;
                // Kills running fades on both graphics, so a quick exit during a fade-in cannot
                // let an older tween's OnComplete hide the graphic just shown.
                image.DOKill();
                sequeue.DOKill();
                if(curMode == Mode.Image)
                {
                    image.color = new Color(1, 1, 1, 0);
                    image.gameObject.SetActive(true);
                    image.DOFade(1, 1);
                    sequeue.DOFade(0, 1).OnComplete(()=> 
                    {
                        sequeue.gameObject.SetActive(false);
                    });
                    return;
                }
                videoPlayer.clip = videoClip;
                sequeue.color = new Color(1, 1, 1, 0);
                sequeue.gameObject.SetActive(true);
                sequeue.DOFade(1, 1);
                image.DOFade(0, 1).OnComplete(() =>
                {
                    image.gameObject.SetActive(false);
                });
                if (name.Equals("5"))
                {
                    sequeue.transform.localScale = Vector3.one * 1.5f;
                }
                else
                {
                    sequeue.transform.localScale = Vector3.one;
                }
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hoverTimer = 0f;

        if (!MonoSingleton<GlobalManager>.Instance.videoManager.characterDataDic[int.Parse(name)].IsUnlocked)
        {
            return;
        }

        isEnter = true;
        MessageCenter.SendMessage("PauseLoopImage", true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // The switch back to Image happens before the lock check, so leaving always restores the
        // still image.
        CurMode = Mode.Image;

        if (!MonoSingleton<GlobalManager>.Instance.videoManager.characterDataDic[int.Parse(name)].IsUnlocked)
        {
            return;
        }

        isEnter = false;
        MessageCenter.SendMessage("PauseLoopImage", false);
    }

    private void Update()
    {
        if (isEnter)
        {
            hoverTimer += Time.deltaTime;

            if (hoverTimer >= 2f)
            {
                CurMode = Mode.Sequeue;

            }
        }

    }
}
