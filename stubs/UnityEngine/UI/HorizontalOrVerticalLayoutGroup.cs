// Stand-in for the Unity engine's HorizontalOrVerticalLayoutGroup: the settings shared by the
// horizontal and vertical layout groups.
namespace UnityEngine.UI
{
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] private float m_Spacing;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }
}
