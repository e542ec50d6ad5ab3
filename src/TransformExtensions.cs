using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Creates an empty child object named name at the parent's origin.
    /// </summary>
    public static GameObject AddChild(this Transform parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent, false);
        return child;
    }

    /// <summary>
    /// Depth-first search of all descendants (not the transform itself) for the first one named
    /// name; null if there is none.
    /// </summary>
    public static Transform FindRecursively(this Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = child.FindRecursively(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
