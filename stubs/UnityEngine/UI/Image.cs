// Stand-in for the Unity engine's Image: shows a Sprite in the UI. Holds its state only.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private bool m_FillCenter = true;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;
        [SerializeField] private bool m_UseSpriteMesh;
        private Sprite m_OverrideSprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        /// <summary>Shown instead of sprite while set; reads back the sprite shown.</summary>
        public Sprite overrideSprite
        {
            get { return activeSprite; }
            set { m_OverrideSprite = value; }
        }

        private Sprite activeSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } }

        public Type type { get { return m_Type; } set { m_Type = value; } }

        public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }

        public bool fillCenter { get { return m_FillCenter; } set { m_FillCenter = value; } }

        public FillMethod fillMethod { get { return m_FillMethod; } set { m_FillMethod = value; } }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        public bool fillClockwise { get { return m_FillClockwise; } set { m_FillClockwise = value; } }

        public int fillOrigin { get { return m_FillOrigin; } set { m_FillOrigin = value; } }

        public bool useSpriteMesh { get { return m_UseSpriteMesh; } set { m_UseSpriteMesh = value; } }

        public float alphaHitTestMinimumThreshold { get; set; }

        public bool hasBorder { get { return false; } }

        public override Texture mainTexture { get { return activeSprite != null ? activeSprite.texture : null; } }

        /// <summary>Sizes the rectangle to the sprite's pixel size (one pixel per canvas unit).</summary>
        public override void SetNativeSize()
        {
            var s = activeSprite;
            var rt = rectTransform;
            if (s == null || rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }
}
