/*
 * Keeps at most one addon instance under this transform. SetAddon stores the id, destroys the
 * previous instance, wraps the id into range and instantiates the matching prefab from
 * GameObjectsList.
 */
using UnityEngine;

public class GlassAddonsSelector : MonoBehaviour
{
    public GameObjectsList addonsPrefabsList;

    public GameObject currentAddon;
    public int selectedAddonId;

    public void SetAddon(int id)
    {
        selectedAddonId = id;
        DestroyCurrentAddon();
        ClampSelectedAddon();
        CreateSelectedAddon();
    }
    
    private void CreateSelectedAddon()
    {
        GameObject addon = addonsPrefabsList.GetInstance(selectedAddonId);
        if (addon != null)
        {
            addon.transform.SetParent(transform);
            // The local transform is reset so the addon sits exactly on this selector's anchor,
            // whatever the prefab's own transform was.
            addon.transform.localPosition = Vector3.zero;
            addon.transform.localScale = Vector3.one;
            addon.transform.localRotation = Quaternion.identity;
            currentAddon = addon;
        }
    }

    private void ClampSelectedAddon()
    {
        // Wraps around GameObjectsList.Count, which includes the empty slot. Example: with 3
        // prefabs Count is 4, so id 4 becomes 0 (no addon) and id -1 becomes 3, the last prefab.
        if(selectedAddonId >= addonsPrefabsList.Count)
        {
            selectedAddonId = 0;
        }
        else if(selectedAddonId < 0)
        {
            selectedAddonId = addonsPrefabsList.Count - 1;
        }
    }

    private void DestroyCurrentAddon()
    {
        if(currentAddon != null)
        {
            Destroy(currentAddon);
            currentAddon = null;
        }
    }
}
