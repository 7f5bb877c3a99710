using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hierarchy and input helpers; each is called both statically and as an extension method.
/// </summary>
public static class GameKitUtility
{
    /// <summary>
    /// The component T on the descendant named name, or null when there is no such descendant.
    /// </summary>
    public static T GetChild<T>(this GameObject go, string name) where T : Component
    {
        Transform child = FindRecursively(go.transform, name);
        if (child == null) return null;
        return child.GetComponent<T>();
    }

    /// <summary>
    /// Depth first: a child is checked, then its own descendants, before its next sibling.
    /// </summary>
    public static Transform FindRecursively(this Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name) return child;
            Transform found = FindRecursively(child, name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>
    /// Resets the local pose; callers parent the object first.
    /// </summary>
    public static void Normalize(this GameObject go)
    {
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

    public static void SetLayer(this Transform root, int layer)
    {
        root.gameObject.layer = layer;
        foreach (Transform child in root)
        {
            SetLayer(child, layer);
        }
    }

    /// <summary>
    /// Every T in the hierarchy, the root's own included, active or not.
    /// </summary>
    public static List<T> GetRecursivelyComponents<T>(this Transform root) where T : Component
    {
        return new List<T>(root.GetComponentsInChildren<T>(true));
    }

    /// <summary>
    /// The drag's angle in degrees as atan(dy/dx), so it stays within -90..90 whichever way the drag
    /// goes along x.
    /// </summary>
    public static float GetAngle(Vector2 from, Vector2 to)
    {
        return Mathf.Atan((to.y - from.y) / (to.x - from.x)) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// The T on this transform or on its nearest parent, or null.
    /// </summary>
    public static T GetParent<T>(this Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T component = t.GetComponent<T>();
            if (component != null) return component;
        }
        return null;
    }
}
