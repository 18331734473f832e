using UnityEngine;

/// <summary>
/// Hierarchy helpers for transforms.
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// True when other lies below this transform at any depth; false for itself or null.
    /// </summary>
    public static bool IsAncestorOf(this Transform self, Transform other)
    {
        if (self == null || other == null) return false;
        for (Transform t = other.parent; t != null; t = t.parent)
        {
            if (t == self) return true;
        }
        return false;
    }

    /// <summary>
    /// Puts this transform's object and every descendant on the named layer.
    /// </summary>
    public static void SetLayerRecursively(this Transform self, string layerName)
    {
        int layer = LayerMask.NameToLayer(layerName);
        self.gameObject.layer = layer;
        foreach (Transform child in self)
        {
            child.SetLayerRecursively(layerName);
        }
    }
}
