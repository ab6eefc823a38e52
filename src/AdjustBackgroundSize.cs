/*
 * Keeps a background RectTransform sized to a text's RectTransform plus padding, rechecking each
 * frame and resizing only when the text size changes.
 */
using TMPro;
using UnityEngine;

public class AdjustBackgroundSize : MonoBehaviour
{
    public RectTransform backgroundImage; // 引用底板Image的RectTransform
    public TextMeshProUGUI text; // 引用文本的TextMeshProUGUI
    public Vector2 padding;
    private Vector2 previousTextSize; // 用于记录上一帧文本的大小
    private RectTransform textRectTransform; // 用于获取文本的RectTransform

    void Start()
    {
        if (backgroundImage == null || text == null)
        {
            Debug.LogError("BackgroundImage or Text is not assigned.");
            return;
        }

        textRectTransform = text.GetComponent<RectTransform>(); // 获取文本的RectTransform
        previousTextSize = Vector2.zero; // 初始化之前的文本大小为0
        AdjustSize(); // 调用方法以根据文本设置底板的初始大小
    }

    /// <summary>
    /// Polls sizeDelta instead of reacting to events, so any change to the text rect is picked up
    /// on the next frame.
    /// </summary>
    void Update()
    {
        // 检查文本的sizeDelta属性是否改变
        if (textRectTransform.sizeDelta != previousTextSize)
        {
            AdjustSize(); // 如果文本大小改变，则调整底板大小
        }
    }

    /// <summary>
    /// Example: a text sizeDelta of 200x40 with padding 20x10 gives a background of 220x50.
    /// </summary>
    void AdjustSize()
    {
        // 获取文本的当前sizeDelta
        Vector2 textSize = text.GetComponent<RectTransform>().sizeDelta;

        // 计算新的底板大小
        Vector2 newSize = new Vector2(textSize.x + padding.x, textSize.y + padding.y);

        // 设置底板的sizeDelta
        if (backgroundImage.sizeDelta != newSize)
        {
            backgroundImage.sizeDelta = newSize;
        }

        // 更新之前的文本大小
        previousTextSize = textSize;
    }
}
