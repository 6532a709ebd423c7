// Stand-in for UnityEngine.UI.Text: holds its string; nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;

        // null is stored as an empty string, as in Unity.
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
