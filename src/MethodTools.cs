/*
 * Static helpers: a UI raycast at the mouse that finds a hit by tag or name, the current Unix time
 * in seconds, and a fixed offset between local and network ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using SUIFW;

public class MethodTools : MonoBehaviour
{
    /// <summary>
    /// tag或name相对应检测是否捕获 UI
    /// <param name="compareStr">名称or标签。对应type类型</param>
    /// <param name="type">区分类型</param>
    /// </summary>
    public static bool CompareNameWithPointerOverUI(string compareStr,out GameObject obj, UICompareType type, Canvas canvas=null)
    {
        if (canvas == null)
        {
            // With no canvas given, the UIManager canvas is used.
            canvas = UIManager.Instance.uiCanvas;
        }
        GraphicRaycaster gr = canvas.GetComponent<GraphicRaycaster>();
        PointerEventData ped = new PointerEventData(EventSystem.current);

        ped.pressPosition = Input.mousePosition;
        ped.position = Input.mousePosition;
        List<RaycastResult> list = new List<RaycastResult>();
        // Fills the list with every UI element under the mouse position on that canvas; the loop
        // returns the first entry that matches.
        gr.Raycast(ped, list);

        for (int i = 0; i < list.Count; i++)
        {
            if (type.Equals(UICompareType.Tag))
            {
                if (list[i].gameObject.CompareTag(compareStr))
                {
                    obj = list[i].gameObject;
                    return true;
                }
            }
            // The compare type picks which test runs, so each entry is checked by tag or by name
            // only.
            if (type.Equals(UICompareType.Name))
            {
                if (list[i].gameObject.name.Equals(compareStr))
                {
                    obj = list[i].gameObject;
                    return true;
                }
            }
        }
        // With no match, obj is null and the result is false.
        obj = null;
        return false;
    }
    public static long GetCurrentTimestamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static int LocalIdToNetId(int localId)
    {
        // Example: local id 5 becomes 100005, and NetIdToLocalId turns it back into 5.
        return localId + 100000;
    }

    public static int NetIdToLocalId(int netId)
    {
        return netId - 100000;
    }
}
