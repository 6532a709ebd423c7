// Stand-in for TMPro.TMP_Text and TMP_TextInfo: holds the text and its settings; ForceMeshUpdate
// counts the characters shown (rich-text tags removed); nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        static readonly Regex richTextTag = new Regex("<[^<>]*>");

        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        private readonly TMP_TextInfo m_textInfo = new TMP_TextInfo();

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }

        public bool enableWordWrapping
        {
            get { return m_enableWordWrapping; }
            set { m_enableWordWrapping = value; }
        }

        public int maxVisibleCharacters
        {
            get { return m_maxVisibleCharacters; }
            set { m_maxVisibleCharacters = value; }
        }

        // Filled by ForceMeshUpdate, as TMP fills it when it builds the mesh.
        public TMP_TextInfo textInfo
        {
            get { return m_textInfo; }
        }

        public void ForceMeshUpdate()
        {
            // Every span between angle brackets is removed here, even one TMP does not know as a
            // tag, unlike TMP, which shows an unrecognised tag as visible characters.
            m_textInfo.characterCount = string.IsNullOrEmpty(m_text) ? 0 : richTextTag.Replace(m_text, string.Empty).Length;
        }
    }

    public class TMP_TextInfo
    {
        public int characterCount;
    }
}
