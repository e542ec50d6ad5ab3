using UnityEngine;

public static class Vector3Extensions
{
    /// <summary>
    /// True when each coordinate is equal within float rounding (Mathf.Approximately).
    /// </summary>
    public static bool EqualsVector3(this Vector3 a, Vector3 b)
    {
        return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
    }
}
