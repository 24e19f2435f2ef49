/*
 * Links a liquid choice by name to the selected glass: the name is turned into a LiquidType, the
 * glass's LiquidSpawner creates the liquid, and the result goes to the glass's filling controller.
 * SetUpConnectionsWithGlassObject must be called before LiquidPicked.
 */
using UnityEngine;

public class LiquidPicker : MonoBehaviour
{
    private LiquidSpawner liquidSpawner;
    private GlassFillingUpController glassFillingUpController;

    public void LiquidPicked(string liquidName)
    {
        var liquidType = LiquidTypes.GetLiquidType(liquidName);
        var liquidObject = liquidSpawner.SetLiquid(liquidType);
        // A null result from SetLiquid means nothing is added to the glass.
        if (liquidObject != null)
           glassFillingUpController.AddLiquidToGlass(liquidObject);
    }

    public void SetUpConnectionsWithGlassObject(GameObject glass)
    {
        liquidSpawner = glass.GetComponent<LiquidSpawner>();
        glassFillingUpController = glass.GetComponent<GlassFillingUpController>();
    }
}
