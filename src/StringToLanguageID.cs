/*
 * Watches a legacy Text or, if there is none, a TextMeshProUGUI on the same object. Whenever the
 * content becomes a string that parses as an int, it registers the object with LocalizationMgr
 * under that number. Start checks the initial text, and Update polls every frame against
 * previousText.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// 将Text的字符串转为多语言字符串
/// </summary>
public class StringToLanguageID : MonoBehaviour
{
    Text text;
    TMPro.TextMeshProUGUI textMeshProUGUI;
    string previousText;
    private void Start()
    {
        text = gameObject.GetComponent<Text>();
        // Expects one of the two components; with neither, textMeshProUGUI is null and reading its
        // text throws.
        if (text == null)
        {
            textMeshProUGUI = gameObject.GetComponent<TMPro.TextMeshProUGUI>();
            previousText = textMeshProUGUI.text;
        }
        else
        {
            previousText = text.text;
        }



        if (CanConvertToInt(previousText, out int num))
        {
            OnTextChanged();
        }


    }

    bool CanConvertToInt(string input, out int result)
    {
        return int.TryParse(input, out result);
    }
    private void Update()
    {
        if (text != null)
        {
            if (text.text != previousText)
            {
                // Non-numeric text is not stored in previousText, so it is parsed again every
                // frame until it changes to a number.
                if (CanConvertToInt(text.text, out int result))
                {
                    previousText = text.text;
                    OnTextChanged();
                }

            }
        }
        else
        {
            if (textMeshProUGUI.text != previousText)
            {
                if (CanConvertToInt(textMeshProUGUI.text, out int result))
                {
                    previousText = textMeshProUGUI.text;
                    OnTextChanged();
                }
            }
        }
    }

    private void OnTextChanged()
    {
        LocalizationMgr.AddTextNotfication(gameObject, int.Parse(previousText));
    }
}
