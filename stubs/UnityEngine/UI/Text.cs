// Stand-in for the Unity engine's UI Text: a string shown in the UI. Holds its state only.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private int m_MinSize = 10;
        [SerializeField] private int m_MaxSize = 40;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

        public bool supportRichText { get { return m_RichText; } set { m_RichText = value; } }

        public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }

        public bool resizeTextForBestFit { get { return m_BestFit; } set { m_BestFit = value; } }

        public int resizeTextMinSize { get { return m_MinSize; } set { m_MinSize = value; } }

        public int resizeTextMaxSize { get { return m_MaxSize; } set { m_MaxSize = value; } }
    }
}
