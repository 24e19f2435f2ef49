/*
 * Spawns the win panel prefab with a chosen star count and crown flag, and shows an ad through
 * GameEndPermissions.ShowAd, which still respects the ads-disabled flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Test : MonoBehaviour
{
    private void CreateWinPanel(int stars, bool crown, GameObject prefabGlass)
    {
        GameObject prefab = Resources.Load("Prefabs/UI_WinPanel") as GameObject;
        GameObject instance = Instantiate(prefab);

        instance.GetComponent<WinPanel>().SetStarsCrownAndDrink(stars, crown, prefabGlass);
    }

    public void CreateWinPanelWithCrown(int stars)
    {
        this.CreateWinPanel(stars, true, null);
    }

    public void CreateWinPanelWithoutCrown(int stars)
    {
        this.CreateWinPanel(stars, false, null);
    }

    public void CreateWinPanelWith3StarsAndCrown(int glassId)
    {
        // The glass object comes from the LevelController found in the scene.
        GameObject glass = FindObjectOfType<LevelController>().GetCurrentGlassObject();
        this.CreateWinPanel(3, true, glass);
    }

    public void ShowAd()
    {
        GameEndPermissions.ShowAd();
    }
}
