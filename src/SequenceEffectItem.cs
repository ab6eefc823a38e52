/*
 * One-shot frame animation for a UI Image. Play loads SpriteCount sprites for a config id into
 * frames. A coroutine then shows each sprite for 1/fps seconds and, after the last one, returns
 * the item to the effect manager under its id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 序列帧item
/// </summary>
public class SequenceEffectItem : MonoBehaviour
{
    [Header("播放帧率")]
    public float fps = 10f;


    public int id;
    public List<Sprite> frames;

    private Image uiImage;

    public void Play(int id,string addPath=null)
    {
        this.id = id;

        uiImage= GetComponent<Image>();

        // Cleared first so that a reused item replaces its frames rather than appending to them.
        frames.Clear();
        var cfg = SequenceEffectCfgMgr.Instance.GetDataByID(id);
        for (int i = 0; i < cfg.SpriteCount; i++)
        {
            string path = cfg.SpritePath;
            if (addPath != null)
            {
                path += addPath;
            }
            string[] strs = path.Split('/');
            // The base name is the last path segment up to its first dot: "fx/boom.png" gives
            // "boom", so frame 2 is requested as "fx/boom.png[boom_2]".
            string iconName = strs[strs.Length - 1].Split('.')[0];


            frames.Add(GlobalManager.Instance.resourceManager.LoadSprite($"{path}[{iconName}_{i}]"));  
        }

        StartCoroutine(PlayFrames());
    }

    IEnumerator PlayFrames()
    {
        foreach (Sprite sprite in frames)
        {
            uiImage.sprite = sprite;
            yield return new WaitForSeconds(1f / fps);
        }
        
      
        GlobalManager.Instance.effectManager.RecycleSequenceEffect(id, this);

    }




  
}
