/*
 * Drives a power meter in which an arrow accelerates up and down between the bar's ends, turning
 * at each end, until it is stopped and tested against a perfect zone. SetPerfectBarStage sizes
 * that zone and places it at random within perfectRange. StartMoving and Reset both rely on the
 * limits that Start computes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class BasketballPowerBar : MonoBehaviour
{
    [Header("力量槽")]
    [SerializeField]
    private RectTransform powerBar; // 力量槽

    [Header("完美槽")]
    [SerializeField]
    private RectTransform perfectBar; // 完美槽
    [Header("箭头")]
    [SerializeField]
    private RectTransform arrow; // 箭头

    [Header("完美槽底部范围")]
    [SerializeField]
    private RectTransform perfectRange; // 完美槽底部范围

    [Header("箭头移动加速度")]
    [SerializeField]
    private float arrowMoveAcceleratedSpeed = 1f; // 箭头移动加速度

    [Header("箭头移动速度")]
    [SerializeField]
    private float arrowMoveSpeed = 1f; // 箭头移动速度

    [Header("第一阶段完美宽度")]
    [SerializeField]
    private float perfectWidth1 = 350;

    [Header("第二阶段完美宽度")]
    [SerializeField]
    private float perfectWidth2 = 200;

    [Header("第三阶段完美宽度")]
    [SerializeField]
    private float perfectWidth3 = 100;

    private float minY; // 力量槽的最小高度
    private float maxY; // 力量槽的最大高度
    private bool isMoving; // 箭头是否在移动
    private float currentSpeed; // 当前移动速度
    private bool isDecelerating; // 是否正在减速

    private bool isMovingUp = true; // 箭头是否向上移动

    /// <summary>
    /// The limits sit half the bar's height either side of its anchored y; for y 0 and height 600
    /// they are -300 and 300.
    /// </summary>
    private void Start()
    {
        // 初始化力量槽的最小和最大高度
        minY = powerBar.anchoredPosition.y - powerBar.rect.height / 2;
        maxY = powerBar.anchoredPosition.y + powerBar.rect.height / 2;
        currentSpeed = 0;
    }

    private void Update()
    {
        // The arrow moves only while it is accelerating or decelerating; once both flags are false
        // it stays where it stopped.
        if (isMoving || isDecelerating)
            MoveArrow();
    }

    /// <summary>
    /// 箭头移动
    /// </summary>
    private void MoveArrow()
    {
        // The step uses the speed from the previous frame, before this frame's change.
        float newY = arrow.anchoredPosition.y + (isMovingUp ? 1 : -1) * currentSpeed * Time.deltaTime;

        if (isMoving)
        {
            // Speed rises by arrowMoveAcceleratedSpeed per second and is capped at arrowMoveSpeed.
            currentSpeed += arrowMoveAcceleratedSpeed * Time.deltaTime;
            currentSpeed = Mathf.Min(currentSpeed, arrowMoveSpeed);
        }
        else if (isDecelerating)
        {
            // Deceleration runs only while isDecelerating is set, and it ends the motion once
            // speed reaches zero.
            currentSpeed -= arrowMoveAcceleratedSpeed * Time.deltaTime;
            if (currentSpeed <= 0)
            {
                currentSpeed = 0;
                isDecelerating = false;
            }
        }

        // Past either end, the direction flips and the arrow is clamped to that end. With maxY
        // 300, y 295 and a step of 10, it lands on 300 and then heads down.
        if (newY > maxY || newY < minY)
        {
            isMovingUp = !isMovingUp;
            newY = Mathf.Clamp(newY, minY, maxY);
        }

        arrow.anchoredPosition = new Vector2(arrow.anchoredPosition.x, newY);
    }

    /// <summary>
    /// 箭头开始移动
    /// </summary>
    public void StartMoving()
    {
        isMoving = true;
        isDecelerating = false;
        isMovingUp = true;
        currentSpeed = 0;
        // Every run starts from rest at the bottom, moving up.
        arrow.anchoredPosition = new Vector2(arrow.anchoredPosition.x, minY);
    }

    /// <summary>
    /// 停止箭头移动并检测是否落在完美槽内
    /// </summary>
    public void StopAndCheckPerfect(Action<bool> callback)
    {
        // The arrow stops at once with no deceleration, and the callback runs before the bar is
        // hidden.
        isMoving = false;
        // 获取箭头的位置和完美槽的位置
        float arrowY = arrow.anchoredPosition.y;
        // The zone runs from the perfect bar's anchored y upward by its height, with both ends
        // inclusive.
        float perfectMinY = perfectBar.anchoredPosition.y;
        float perfectMaxY = perfectBar.anchoredPosition.y + perfectBar.rect.height;
        // 判断箭头是否在完美槽的范围内
        bool isPerfect = arrowY >= perfectMinY && arrowY <= perfectMaxY;
        // 调用回调函数
        callback?.Invoke(isPerfect);
        SetVisible(false);
    }

    private IEnumerator StopAndCheckCoroutine(Action<bool> callback)
    {
        isMoving = false;
        isDecelerating = true;

        yield return new WaitWhile(() => isDecelerating);

        // 获取箭头的位置和完美槽的位置
        float arrowY = arrow.anchoredPosition.y;
        float perfectMinY = perfectBar.anchoredPosition.y;
        float perfectMaxY = perfectBar.anchoredPosition.y + perfectBar.rect.height;

        // 判断箭头是否在完美槽的范围内
        bool isPerfect = arrowY >= perfectMinY && arrowY <= perfectMaxY;

        // 调用回调函数
        callback?.Invoke(isPerfect);
        SetVisible(false);
    }

    private void SetPerfectBarPosRandom()
    {
        // The float Random.Range includes both ends, so the zone's base can lie anywhere across
        // perfectRange's height.
        float startY = UnityEngine.Random.Range(
            perfectRange.anchoredPosition.y,
            perfectRange.anchoredPosition.y + perfectRange.rect.height);
        // 更新完美槽的位置
        perfectBar.anchoredPosition = new Vector2(perfectBar.anchoredPosition.x, startY);
    }

    public void SetPerfectBarStage(int stage)
    {
        // Stages outside 1 to 3 keep the current height, but the position is still re-randomized.
        switch (stage)
        {
            case 1:
                perfectBar.sizeDelta = new Vector2(perfectBar.sizeDelta.x, perfectWidth1);
                break;
            case 2:
                perfectBar.sizeDelta = new Vector2(perfectBar.sizeDelta.x, perfectWidth2);
                break;
            case 3:
                perfectBar.sizeDelta = new Vector2(perfectBar.sizeDelta.x, perfectWidth3);
                break;
        }

        SetPerfectBarPosRandom();
    }

    public void SetVisible(bool visible)
    {
        powerBar.gameObject.SetActive(visible);
        perfectBar.gameObject.SetActive(visible);
        arrow.gameObject.SetActive(visible);
    }

    /// <summary>
    /// Relies on the minY set by Start; before Start runs, minY is 0.
    /// </summary>
    public void Reset()
    {
        arrow.anchoredPosition = new Vector2(arrow.anchoredPosition.x, minY);
        isMoving = false;
        isDecelerating = false;
        currentSpeed = 0;
    }
}
