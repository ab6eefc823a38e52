// Stand-in for TextMeshPro's TMPro.TMP_Text, TextMeshProUGUI and TMP_FontAsset (UI text and its font asset).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_FontAsset : ScriptableObject { }
}
