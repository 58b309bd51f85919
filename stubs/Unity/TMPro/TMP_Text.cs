// Stand-in for TextMeshPro: not the package.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft, Top, TopRight, TopJustified,
        Left, Center, Right, Justified,
        BottomLeft, Bottom, BottomRight, BottomJustified,
        Midline, Baseline, CenterGeoAligned,
    }

    public class TMP_FontAsset : ScriptableObject { }

    /// <summary>Text component: keeps text and style, draws nothing.</summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        private static readonly Regex s_Tags = new Regex("<[^>]*>");

        [SerializeField] private string m_text = "";
        [SerializeField] private TMP_FontAsset m_fontAsset;
        [SerializeField] private float m_fontSize = 36f;
        [SerializeField] private TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;

        public virtual string text { get => m_text; set => m_text = value; }
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }

        /// <summary>Approximation: the longest line without rich-text tags, half the font size per character.</summary>
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (var line in s_Tags.Replace(m_text ?? "", "").Split('\n'))
                    longest = Mathf.Max(longest, line.Length);
                return longest * m_fontSize * 0.5f;
            }
        }

        /// <summary>
        /// Does nothing here, unlike TextMeshPro, which regenerates the text mesh and its text info
        /// at once.
        /// </summary>
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
