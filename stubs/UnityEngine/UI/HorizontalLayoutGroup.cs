// Stand-in for the Unity engine's HorizontalLayoutGroup: lays children out in a row (not here).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
