// Stand-in for the Unity engine's ContentSizeFitter: how a rectangle would be sized to its
// content (nothing is resized here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour { }
}
