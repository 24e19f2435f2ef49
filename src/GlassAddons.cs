/*
 * Forwards addon ids for the glass border and the straw to their GlassAddonsSelector components.
 * When a selector was not assigned in the inspector, it is looked up in the "GlassBorderAddon" or
 * "GlassStrawAddon" child and cached, and if none is found the call does nothing.
 */
using UnityEngine;

public class GlassAddons : MonoBehaviour
{
    [SerializeField]
    private GlassAddonsSelector glassBorderAddonsSelector;
    [SerializeField]
    private GlassAddonsSelector strawAddonsSelector;

    public void SetGlassBorderAddon(int id)
    {
        if(glassBorderAddonsSelector == null)
        {
            glassBorderAddonsSelector = GetAddonSelector("GlassBorderAddon");
        }
        if(glassBorderAddonsSelector != null)
        {
            glassBorderAddonsSelector.SetAddon(id);
        }
    }
    
    public void SetStrawAddon(int id)
    {
        if(strawAddonsSelector == null)
        {
            strawAddonsSelector = GetAddonSelector("GlassStrawAddon");
        }
        if(strawAddonsSelector != null)
        {
            strawAddonsSelector.SetAddon(id);
        }
    }

    /// <summary>
    /// Searches nested children by name; returns null when the child is missing, or when it lacks
    /// the component.
    /// </summary>
    private GlassAddonsSelector GetAddonSelector(string childName)
    {
        Transform child = transform.FindDeepChild(childName);
        if (child != null)
        {
            return child.GetComponent<GlassAddonsSelector>();
        }
        return null;
    }
}
