// Stand-in for the Unity engine's VerticalLayoutGroup: lays children out in a column (not here).
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
