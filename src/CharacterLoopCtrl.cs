/*
 * Runs a timed slideshow over every LoopImageCtrl found under this object, inactive ones included.
 * Every loopDuration seconds, Update fades the current image out over one second; when that tween
 * completes, it shows the next image and fades it in. A "PauseLoopImage" message, heard only while
 * enabled, freezes the cycle. While videoUI is active, any image in Sequeue mode is switched back
 * to Image mode and videoUI is hidden.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 角色轮播图
/// </summary>
public class CharacterLoopCtrl : MonoBehaviour
{
    [Header("图片轮播间隔")]
    public float loopDuration = 8;

   public List<LoopImageCtrl> loopList;

    [SerializeField] int curIndex;

    [SerializeField] GameObject videoUI;

    float timer;

    /// <summary>
    /// 上一个图片
    /// </summary>
    LoopImageCtrl lastImage;
    private void Awake()
    {

        loopList = new List<LoopImageCtrl>();
        LoopImageCtrl[] skins=transform.GetComponentsInChildren<LoopImageCtrl>(true);
        foreach (var item in skins)
        {
            loopList.Add(item);
        }
        // Assumes at least one child LoopImageCtrl; with none, this index throws.
        lastImage = loopList[0];
    }
    bool isPauseLoop;
    public void OnEnable()
    {
        MessageCenter.AddMsgListener("PauseLoopImage", OnPauseLoopImage);
        isPauseLoop = false;
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("PauseLoopImage", OnPauseLoopImage);
    }

    private void OnPauseLoopImage(object[] kv)
    {
        isPauseLoop = (bool)kv[0];
    }

    private void Update()
    {
        if (isPauseLoop)
            return;
        if (videoUI.activeSelf)
        {
            foreach (var item in loopList)
            {
                if(item.CurMode == LoopImageCtrl.Mode.Sequeue)
                {
                    item.CurMode = LoopImageCtrl.Mode.Image;
                    videoUI.SetActive(false);
                }
            }
        }


        timer += Time.deltaTime;    
        if(timer>= loopDuration)
        {
            timer = 0;

            // With three images and curIndex 2, the next index is (2+1)%3 = 0, wrapping back to
            // the first image.
            curIndex = (curIndex + 1)% loopList.Count;

            lastImage.image.GetComponent<Image>().DOFade(0, 1).OnComplete(()=> {

                lastImage.gameObject.SetActive(false);


                loopList[curIndex].gameObject.SetActive(true);
                loopList[curIndex].image.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                loopList[curIndex].image.GetComponent<Image>().DOFade(1, 1);

                lastImage = loopList[curIndex];
            });
        }
    }


}
