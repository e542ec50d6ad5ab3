// Stand-in for the Unity engine's CanvasGroup: alpha and input switches for a UI subtree.
// Selectable.IsInteractable honours interactable (and ignoreParentGroups).
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;

        public bool ignoreParentGroups { get; set; }
    }
}
