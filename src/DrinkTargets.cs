/*
 * Builds the glass's series of target lines and tracks which one the player is currently pouring
 * toward. Awake finds the "TargetLines", "MinLiquid" and "MaxLiquid" children and the GlassEdge,
 * and measures the fillable height, so it must run before any target is placed. SetTargetsData
 * stores parallel lists of liquid types and percentage heights, and SetTargets turns each entry
 * into a TargetLine with a scored band that the neighbouring targets limit.
 * SetInitialCurrentTargetLine then starts at the first line and reveals them one by one while the
 * controls are briefly blocked. SetNextCurrentTargetLine steps through the list after each pour
 * and calls GameController.DrinkReady once past the last line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrinkTargets : MonoBehaviour
{
    private GlassEdge glassEdge;
    private Transform parentTransform;
    private Transform minLiquidLevel;
    private Transform maxLiquidLevel;
    private float targetLineWidth;
    /// <summary>
    /// This fraction of the percentage gap from the previous target sets the scored band below a
    /// line. It also sets the band above, unless the next target is close.
    /// </summary>
    private float scoredLiquidLevel = 0.35f; //35% defines range of scored points per odlevel
    private List<TargetLine> targetLines;
    private int currentTargetLineIndex;
    private float heightOfLiquidsInFullGlass;
    /// <summary>
    /// Divisor for target percentages; with the 1.15 set in CalculateHighestLiquidLevel, a target
    /// of 115 lands exactly on MaxLiquid.
    /// </summary>
    private float liquidsLevelInFullGlass;

    [HideInInspector]
    public List<LiquidType> targetLiquidTypes;

    [HideInInspector]
    public List<float> targetLiquidHeights;


    private void Awake()
    {
        DefineConnections();
        targetLines = new List<TargetLine>();
        CalculateHeightOfLiquidsInFullGlass();
        // The 0.2 margin makes the line wider than the glass. The same width is used for centring
        // and for the reveal tween.
        targetLineWidth = glassEdge.GetGlassMaxWidth() + 0.2f;
        CalculateHighestLiquidLevel();
    }
    
    private void DefineConnections()
    {
        parentTransform = transform.FindDeepChild("TargetLines");
        glassEdge = GetComponent<GlassEdge>();
        minLiquidLevel = transform.FindDeepChild("MinLiquid");
        maxLiquidLevel = transform.FindDeepChild("MaxLiquid");
    }

    private void CalculateHeightOfLiquidsInFullGlass()
    {
        Vector2 upperPosition = maxLiquidLevel.position;
        Vector2 lowerPosition = minLiquidLevel.position;
        heightOfLiquidsInFullGlass = upperPosition.y - lowerPosition.y;
    }

    public void CalculateHighestLiquidLevel()
    {
        // Example: with MinLiquid at y 0 and MaxLiquid at y 2.3, a 57.5 percent target maps to y
        // 1.0, halfway up.
        liquidsLevelInFullGlass = 1.15f;
    }

    public void SetTargetsData(List<LiquidType> liquidTypes, List<float> liquidHeights)
    {
        targetLiquidTypes = liquidTypes;
        targetLiquidHeights = liquidHeights;
    }

    public void SetTargets()
    {
        // targetLiquidHeights is read by the same index, so it needs at least as many entries. The
        // first target uses 0 as its previous level, and the last uses 200 as its next level, so
        // the last band is not clamped by a neighbour in normal ranges.
        for (int i = 0; i < targetLiquidTypes.Count; i++)
        {
            float previousLiquidLevel = 0;
            float nextLiquidLevel = 200; //default height max
            
            if(i > 0)
            {
                previousLiquidLevel = targetLiquidHeights[i-1];
            }

            if(i+1 < targetLiquidTypes.Count)
            {
                nextLiquidLevel = targetLiquidHeights[i + 1];
            }

            SetTarget(targetLiquidTypes[i], targetLiquidHeights[i], previousLiquidLevel, nextLiquidLevel);
        }
    }


    public void SetTarget(LiquidType liquidType, float liquidPercentage, float previousLiquidLevel, float nextLiquidLevel)
    {
        // The prefab is loaded from Resources on every call and parented under the TargetLines
        // child.
        GameObject targetObject = Instantiate(Resources.Load("Prefabs/GlassEssentials/TargetLine"), parentTransform) as GameObject;

        // to ensures that the targetLine will not overlaps the look of the glass, we must restraint it with the MinLiquidLevel.position.y
        float liquidPositionY = minLiquidLevel.position.y + liquidPercentage / 100 / liquidsLevelInFullGlass * heightOfLiquidsInFullGlass;
        // Example: MinLiquid y 0, span 2.3, percentage 50 gives 0 + 50 / 100 / 1.15 * 2.3 = 1.0.
        Vector3 targetLinePosition = new Vector3();
        targetLinePosition.y = liquidPositionY;
        // The x is set half of targetLineWidth left of this glass's own x.
        targetLinePosition.x = transform.position.x - targetLineWidth * 0.5f; // to make the targetline centered LineWidthTheSame
        targetLinePosition.z = 7; // default z position for TargetLine and for edges of each glass

        targetObject.transform.position = targetLinePosition;

        // Band half-height in world units. Example: percentage 50, previous 20, span 2.3 gives 30
        // * 0.35 / 100 * 2.3 / 1.15 = 0.21.
        float targetLiqidLevelUpperLimit = (liquidPercentage - previousLiquidLevel) * scoredLiquidLevel / 100 * heightOfLiquidsInFullGlass / liquidsLevelInFullGlass;
        // Only the upper extent can be reduced below. The lower one always keeps the 35 percent
        // share of the gap to the previous target.
        float targetLiqidLevelLowerLimit = targetLiqidLevelUpperLimit;

        // clamp the beginning on previous targetLines's second threshold
        if ((liquidPercentage - previousLiquidLevel) * scoredLiquidLevel > (nextLiquidLevel - liquidPercentage)* 0.5f)
        {
            // The upper band is capped at half the gap to the next target, so it cannot reach into
            // the next line's band. Example: 50, previous 20, next 60: 10.5 > 5, so upper = 10 *
            // 0.5 / 100 * 2.3 / 1.15 = 0.1.
            targetLiqidLevelUpperLimit = (nextLiquidLevel - liquidPercentage) * 0.5f / 100 * heightOfLiquidsInFullGlass / liquidsLevelInFullGlass;
        }

        // set the values
        targetObject.GetComponent<TargetLine>().SetTargetLine(liquidType, targetLineWidth, targetLiqidLevelLowerLimit, targetLiqidLevelUpperLimit);

        // checking if upper limit reach edges of liquid cup and set it as special one
        if(targetLinePosition.y + targetLiqidLevelUpperLimit > maxLiquidLevel.position.y)
        {
            // This runs after SetTargetLine, which has already stored the full band. The top is
            // then cut back to MaxLiquid and the line is flagged, and the flag changes how it
            // scores.
            targetLiqidLevelUpperLimit = maxLiquidLevel.position.y - targetLinePosition.y;
            targetObject.GetComponent<TargetLine>().SetTargetLineAsReachingGlassEdge(targetLiqidLevelUpperLimit);
        }

        // adding all target lines to list
        targetLines.Add(targetObject.GetComponent<TargetLine>());
    }

    public void ShowTargetLines()
    {
        StartCoroutine(ShowingTargetLines());
        // Both coroutines run at the same time, so the reveal and the unblocking overlap.
        StartCoroutine(UnlockControlls());
    }

    private IEnumerator UnlockControlls()
    {
        // Bottles are unblocked after 0.2 s, but only if no PausePanel exists. The pick-liquid
        // buttons unblock after a further 1 s in any case.
        BottleController.blockAllBottlesController = true;
        ButtonPickLiquidController.blockAllButtonPickLiquidController = true;
        yield return new WaitForSeconds(0.2f);
        if (FindObjectOfType<PausePanel>() == null)
        {
            BottleController.blockAllBottlesController = false;
        }
        yield return new WaitForSeconds(1f);
        ButtonPickLiquidController.blockAllButtonPickLiquidController = false;
    }

    private IEnumerator ShowingTargetLines()
    {
        foreach(TargetLine targetLine in targetLines)
        {
            targetLine.ShowTargetLine();
            // Lines appear in list order, 0.35 s apart.
            yield return new WaitForSeconds(0.35f);
        }
    }

    // should be use when set next target
    public TargetLine GetCurrentTargetLine()
    {
        // Valid only while the index is below the line count; after the last pour the index equals
        // the count.
        return (targetLines[currentTargetLineIndex]);
    }

    public void SetNextCurrentTargetLine(float currentLiquidLevel)
    {
        // A line left below its scored range stays visible. The index advances either way.
        if(!GetCurrentTargetLine().IsLiquidLevelBelowScoredRange(currentLiquidLevel))
        {
            targetLines[currentTargetLineIndex].HideTargetLine();
        }        
        currentTargetLineIndex++;

        if(currentTargetLineIndex >= (targetLines.Count))
        {
            FindObjectOfType<GameController>().DrinkReady();
        }
    }

    // should be called when player select order
    public void SetInitialCurrentTargetLine()
    {
        // Call after SetTargets, since this reveals whatever lines the list holds.
        currentTargetLineIndex = 0;
        ShowTargetLines();
        
    }

    public List<TargetLine> GetTargetLinesList()
    {
        return targetLines;
    }

    public float GetMaxLiquidPosition()
    {
        // World y of the MaxLiquid child, the top of the fillable span.
        return maxLiquidLevel.position.y;
    }
}
