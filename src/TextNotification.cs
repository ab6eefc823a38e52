/*
 * A localised label. On enable, it fills its Text or TextMeshProUGUI with the word for textId and
 * subscribes to LocalizationMgr's refresh event, so language switches rewrite it; it unsubscribes
 * on disable. Each refresh also restores the font captured in Awake. A textId of -1 leaves the
 * text untouched.
 */
using UnityEngine.UI;
using UnityEngine;


/// <summary>
/// 字符串通知订阅
/// </summary>
public class TextNotification : MonoBehaviour
{
    /// <summary>
    /// 字符串的ID
    /// </summary>
    public int textId;
    Text text;
    TMPro.TextMeshProUGUI textMeshProUGUI;
    private Font originalFont;
    private TMPro.TMP_FontAsset originalTmpFont;
    void Awake()
    {
        text = gameObject.GetComponent<Text>();
        if (text == null)
        {
            textMeshProUGUI = gameObject.GetComponent<TMPro.TextMeshProUGUI>();
            originalTmpFont = textMeshProUGUI.font;
        }
        else
        {
            originalFont = text.font;
        }
    }


    private void OnEnable()
    {
        Refresh();
        // Refresh runs once before subscribing, so the label is current immediately rather than
        // only at the next language change.
        LocalizationMgr.Instance.RefreshHander += Refresh;
    }
    private void OnDisable()
    {
        LocalizationMgr.Instance.RefreshHander -= Refresh;
    }

    public void Refresh()
    {
        if (textId != -1)
        {
            //先从全局字符串中取
            string str = LocalizationMgr.GetWordByDirect(textId);

            if (text != null)
            {
                text.text = str;
                // 恢复原始字体
                text.font = originalFont;
            }
            else if (textMeshProUGUI != null)
            {
                textMeshProUGUI.text = str;
                // 恢复原始字体
                textMeshProUGUI.font= originalTmpFont;
            }


        }
    }
}
