/*
 * Asset listing the colour palettes of each world. GetPalette returns the palette whose worldId
 * matches. If none matches, it returns the first entry, and if the list is empty, it builds a new
 * in-memory palette with the default colours.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu()]
public class WorldsColoursList : ScriptableObject
{
    [SerializeField]
    private List<WorldColoursPalette> worldColours = new List<WorldColoursPalette>();

    public WorldColoursPalette GetPalette(int worldId)
    {
        if (worldColours.Count == 0)
        {
            WorldColoursPalette tmpPalette = CreateInstance<WorldColoursPalette>();
            tmpPalette.worldId = worldId;
            return tmpPalette;
        }
        else
        {
            // Find returns the first palette that matches, so of two palettes with the same
            // worldId, the later one is never used.
            var palette = worldColours.Find(x => x.worldId == worldId);
            if (palette == null)
                return worldColours[0];
            return palette;
        }
    }
}
