using UnityEngine;

/// <summary>Layer masks from layer names.</summary>
public static class LayerMaskExtensions
{
    /// <summary>The mask of the named layers; unknown names add nothing.</summary>
    public static LayerMask NamesToMask(params string[] layerNames)
    {
        return LayerMask.GetMask(layerNames);
    }
}
