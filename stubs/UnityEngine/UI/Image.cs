// Stand-in for the Unity engine's Image: shows a Sprite in the UI. Holds its state only.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        private Sprite activeSprite { get { return m_Sprite; } }

        public Type type { get { return m_Type; } set { m_Type = value; } }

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
