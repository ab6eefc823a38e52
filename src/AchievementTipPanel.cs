/*
 * Shows a pop-up tip for one achievement ID, fills its item view with that ID and its unlock time,
 * and closes itself after three seconds. Awake registers the form as a translucent pop-up and
 * caches the first child's RectTransform, which SetPivot later moves. Each Display call restarts
 * the close timer.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchievementTipPanel : SUIFW.BaseUIForms
{
    public AchievementItem item;

    public TMP_Text tips;

    private RectTransform targetRect;

    void Awake()
    {
        CurrentUIType.UIForms_Type = SUIFW.UIFormsType.PopUp;
        CurrentUIType.UIForms_ShowMode = SUIFW.UIFormsShowMode.ReverseChange;
        CurrentUIType.UIForms_LucencyType = SUIFW.UIFormsLucencyType.Translucence;
        targetRect = transform.GetChild(0).GetComponent<RectTransform>();
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        // list[0] must be a boxed int, or the cast throws.
        int id = (int)list[0];
        AchievementCfgMgr.Instance.GetDataByID(id);
        item.Init(true, id, MonoSingleton<GlobalManager>.Instance.achievementManager.GetAchievementTime(id));
        // Stopping the previous timer before starting a new one gives a tip shown again within
        // three seconds its full three seconds, not the rest of the older timer.
        StopAllCoroutines();
        StartCoroutine(DelayCloseTipPanel());
    }

    private IEnumerator DelayCloseTipPanel()
    {
        yield return new WaitForSeconds(3f);
        SUIFW.UIManager.Instance.CloseOrReturnUIForms("AchievementTipPanel");
    }

    public void SetPivot(Vector2 newPivot)
    {
        // 检查 RectTransform 是否已赋值
        if (targetRect == null)
        {
            Debug.LogError("RectTransform is not assigned!");
            return;
        }

        // 获取 RectTransform 的大小
        Vector2 size = targetRect.rect.size;

        // 计算新的 pivot 与旧 pivot 的位移差，保证视觉位置不变
        Vector2 pivotOffset = newPivot - targetRect.pivot;
        // Example: a 200x100 rect going from pivot (0.5, 0.5) to (0, 0) gives pivotOffset (-0.5,
        // -0.5) and positionOffset (-100, -50).
        Vector2 positionOffset = new Vector2(pivotOffset.x * size.x, pivotOffset.y * size.y);

        // 设置新的 pivot
        targetRect.pivot = newPivot;

        // 修改 anchoredPosition 以保持视觉位置不变
        targetRect.anchoredPosition += positionOffset;
    }
}
