/*
 * Shows or hides every GameObject in linkLine together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryLineChapterLineItem : MonoBehaviour
{
   public List<GameObject> linkLine = new List<GameObject>();

    public void LineCtrl(bool isShow)
    {
        foreach (var item in linkLine)
        {
            item.SetActive(isShow);
        }
    }
}
