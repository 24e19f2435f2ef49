/*
 * Depth-first search for a descendant by name: checks direct children via Find first, then
 * recurses into each child in turn, returning the first match or null.
 */
using UnityEngine;

public static class TransformDeepChildExtension
{
    public static Transform FindDeepChild(this UnityEngine.Transform aParent, string aName)
    {
        Transform result = aParent.Find(aName);
        if (result != null)
            return result;

        foreach (Transform child in aParent)
        {
            result = child.FindDeepChild(aName);
            if (result != null)
                return result;
        }

        return null;
    }
}
