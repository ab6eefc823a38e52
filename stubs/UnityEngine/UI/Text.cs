// Stand-in for Unity's UnityEngine.UI.Text (legacy UI text).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }

        // No glyphs: a CJK character is taken as one em wide, any other as half an em; lines are 1.15 em.
        public float preferredWidth
        {
            get
            {
                float max = 0;
                foreach (string line in (text ?? "").Split('\n'))
                {
                    float w = 0;
                    foreach (char c in line) w += c >= 0x2E80 ? 1f : 0.5f;
                    max = Mathf.Max(max, w);
                }
                return max * fontSize;
            }
        }

        public float preferredHeight => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length * fontSize * 1.15f;
    }
}
