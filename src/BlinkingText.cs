/*
 * Toggles a UI Text on and off forever at a fixed interval. Start takes the Text from this
 * GameObject when none is assigned, then launches the coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BlinkingText : MonoBehaviour
{
    public Text textToBlink; // Unity UI Text
    public float blinkSpeed = 0.5f; // 闪烁速度

    void Start()
    {
        // 如果textToBlink没有在Inspector中设置，则自动获取挂载此脚本的Text组件
        if (textToBlink == null)
        {
            textToBlink = GetComponent<Text>();
        }

        StartCoroutine(Blink());
    }

    // 闪烁逻辑
    IEnumerator Blink()
    {
        while (true)
        {
            // 以指定的速度改变文本的显示状态
            yield return new WaitForSeconds(blinkSpeed);
            // Each wake flips enabled, so a full on-off cycle takes two intervals: once per second
            // with the default 0.5.
            textToBlink.enabled = !textToBlink.enabled;
        }
    }
}
