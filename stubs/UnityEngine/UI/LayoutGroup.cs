// Stand-in for the Unity engine's LayoutGroup: the base of the layout groups. Nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        protected RectTransform rectTransform { get { return transform as RectTransform; } }
    }
}
