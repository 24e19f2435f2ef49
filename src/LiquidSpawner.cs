using UnityEngine;

/// <summary>
/// Spawns liquid layers into the glass, stacking each new one on top of the previous and replacing
/// an unpoured layer when a different type is pressed.
/// </summary>
public class LiquidSpawner : MonoBehaviour {

    Transform liquidLevelZero;

    GlassFillingUpController glassFillingUpController;

    DrinkTargets drinkTargets;

    void Awake() {
        DefineConnections();
    }

    /// <summary>
    /// Returns the new liquid, or null when nothing is spawned because the top layer already has
    /// the requested type.
    /// </summary>
    public Liquid SetLiquid(LiquidType liquidType) {

        Liquid lastLiquid = glassFillingUpController.GetLastLiquid();

        // If is there any liquid which was spawned
        if (lastLiquid != null) {

            // If the last liquid hasn't been poured
            if (!lastLiquid.IsLiquidPoured()) {

                // If the last liquid is the same type as the pressed one
                if (lastLiquid.type == liquidType) {
                    // Pressing the same type again keeps pouring into the existing unpoured layer.
                    return null;
                }
                else {

                    // If the last liquid is different than the pressed one we remove the last one, because during pressing you can only spawn more liquids
                    DestroyLastLiquid();

                    // And set the last liquid reference to the new one
                    lastLiquid = glassFillingUpController.GetLastLiquid();
                }
            }

            // If is there any liquids left after removing
            if (lastLiquid != null) {

                // Check again if the liquid is different than spawned
                if (lastLiquid.type == liquidType) {
                    // After removing an unpoured layer, the one below may match the requested
                    // type; two adjacent layers of the same type are never stacked.
                    return null;
                }

                // Get the last liquid position and spawn the next one above it
                Vector3 spawnPosition = lastLiquid.GetLiquidUpperPosition();
                // Nudges the new layer 0.1 along z so it sorts apart from the layer beneath it.
                spawnPosition.z += 0.1f;
                return SpawnLiquid(liquidType, spawnPosition);
            }
        }

        // If there is no liquids in the glass, just spawn the first one
        if (lastLiquid == null) {
            return SpawnLiquid(liquidType, liquidLevelZero.position);
        }

        // If the liquid wasn't spawned yet, but can't be spawned
        return null;
    }

    /// <summary>
    /// Loads the prefab from Resources on every call and parents it under the zero level marker.
    /// </summary>
    Liquid SpawnLiquid(LiquidType liquidType, Vector3 spawnPosition) {

        // Create a new liquid GameObject and set the position
        GameObject liquidPrefab = Resources.Load("Prefabs/Liquids/LiquidInGlass") as GameObject;
        // Parented to the zero level, but the world position is overwritten below, so the spawn
        // point is exact.
        GameObject newLiquid = Instantiate(liquidPrefab, liquidLevelZero);
        newLiquid.name = LiquidTypes.GetLiquidName(liquidType);
        newLiquid.transform.position = spawnPosition;

        // Set the liquid type and material for liquid
        newLiquid.GetComponent<Liquid>().SetLiquidTypeAndLiquidMaterial(liquidType);

        // Set the liquid limit position to kill liquid, if it's bigger than it should
        newLiquid.GetComponent<Liquid>().SetLiquidLimitPosition(drinkTargets.GetMaxLiquidPosition());

        return newLiquid.GetComponent<Liquid>();
    }

    void DestroyLastLiquid() {
        glassFillingUpController.RemoveEmptyLastLiquid();
    }

    /// <summary>
    /// Lookups assume LiquidLevelZero, GlassFillingUpController and DrinkTargets exist on this
    /// object; a missing one fails on first spawn.
    /// </summary>
    void DefineConnections() {
        liquidLevelZero = transform.FindDeepChild("LiquidLevelZero");
        glassFillingUpController = GetComponent<GlassFillingUpController>();
        drinkTargets = GetComponent<DrinkTargets>();
    }
}
