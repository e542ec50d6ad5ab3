// Stand-in for the Unity engine's Graphic: the base of the UI components that would draw
// something (Image, RawImage, Text). Nothing is drawn; it holds the colour.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>The nearest active and enabled Canvas above (or on) this object.</summary>
        public Canvas canvas
        {
            get
            {
                foreach (var c in GetComponentsInParent<Canvas>())
                    if (c.isActiveAndEnabled) return c;
                return null;
            }
        }

        /// <summary>The order in which the canvas would draw this graphic; -1 as nothing is drawn.</summary>
        public int depth { get { return -1; } }

        public virtual Texture mainTexture { get { return null; } }

        public virtual void SetNativeSize() { }
    }
}
