/*
 * Asset that holds one world's set of UI colours, matched to the world by worldId.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WorldColoursPalette")]
public class WorldColoursPalette : ScriptableObject
{
    public int worldId;

    public Color levelBackground = Color.black;
    public Color levelBackgroundPressed = Color.red;
    public Color worldPanel = Color.blue;
    public Color inactiveStar = Color.green;
}
