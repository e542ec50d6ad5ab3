// Stand-in for the Unity engine's Canvas: the root of a UI hierarchy, with its render settings.
// Nothing is drawn.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

        public Camera worldCamera { get; set; }

        public int sortingOrder { get; set; }

        public bool overrideSorting { get; set; }

        public int sortingLayerID { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        public float planeDistance { get; set; } = 100f;

        public float scaleFactor { get; set; } = 1f;

        public float referencePixelsPerUnit { get; set; } = 100f;

        public bool pixelPerfect { get; set; }

        /// <summary>The canvas closest to the root among this one and those above it.</summary>
        public Canvas rootCanvas
        {
            get
            {
                var all = GetComponentsInParent<Canvas>();
                return all.Length > 0 ? all[all.Length - 1] : this;
            }
        }

        public bool isRootCanvas { get { return rootCanvas == this; } }

        public static void ForceUpdateCanvases() { }
    }
}
