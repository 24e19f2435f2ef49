/*
 * Keeps the stack of liquid layers poured into the glass; the last layer is the current one.
 * AddLiquidToGlass pushes a layer, adds a wave buffer and reassigns the buffer indexes and wave
 * multipliers, and RemoveEmptyLastLiquid undoes that push. FillUpGlass grows the current layer and
 * reports a wrong liquid once per glass. EndOfFillingUpGlass judges the top level against
 * DrinkTargets' current line, then reports a loss or a score banner. The WaveGenerator and
 * DrinkTargets on the same object are needed, and the list exists only after Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlassFillingUpController : MonoBehaviour
{
    private List<Liquid> liquidsInGlass;
    private Liquid currentLiquid;
    private WaveGenerator waveGenerator;
    private Transform liquidLevelZero;
    private DrinkTargets drinkTargets;
    /// <summary>
    /// Makes sure OnWrongLiquidPoured fires only once until ClearGlassFromLiquids resets it.
    /// </summary>
    private bool wrongLiquidPanelShown;
    
    public void FillUpGlass(float value)
    {
        // The type check reads currentLiquid and the current target line, so a liquid must have
        // been added first.
        if (!CheckForRightLiquidType() && !wrongLiquidPanelShown)
        {
            FindObjectOfType<GameController>().OnWrongLiquidPoured();
            wrongLiquidPanelShown = true;
        }
        if(currentLiquid != null)
        {
            currentLiquid.FillUpLiquid(value);
        }
    }

    public void FillUpGlassPerfectly(float targetHeight)
    {
        if(currentLiquid != null)
        {
            currentLiquid.FillUpLiquidPerfectlyToHeight(targetHeight);
        }
    }

    public void EndOfFillingUpGlass()
    {
        currentLiquid.ShineOnEndOfPouringLiquid();
        float targetInReachValue;

        // This is the top of the last layer, or LiquidLevelZero when the glass has no layers.
        float currentLiquidLevel = GetLastLiquidUpperPosition();
        // Above range is checked first. Both out-of-range cases report a loss with score 0, and
        // the banner still spawns.
        if (drinkTargets.GetCurrentTargetLine().IsLiquidLevelAboveScoredRange(currentLiquidLevel))
        {
            targetInReachValue = 0;
            FindObjectOfType<GameController>().OnLoseLevel(1, LoseReason.TOO_MUCH);
        }
        else if (drinkTargets.GetCurrentTargetLine().IsLiquidLevelBelowScoredRange(currentLiquidLevel))
        {
            targetInReachValue = 0;
            FindObjectOfType<GameController>().OnLoseLevel(1, LoseReason.TOO_LITTLE);
        }
        else
        {
            targetInReachValue = drinkTargets.GetCurrentTargetLine().GetScoreOfLiquidLevel(currentLiquidLevel);
        }

        FindObjectOfType<PouringPrecisionController>().SpawnBanner(targetInReachValue);
        
        // Only the right liquid advances the target; after a wrong liquid the same line stays
        // current.
        if (CheckForRightLiquidType())
        {
            drinkTargets.SetNextCurrentTargetLine(currentLiquidLevel);
        }
    }

    private bool CheckForRightLiquidType()
    {
        if (currentLiquid.type == drinkTargets.GetCurrentTargetLine().liquidType)
        {
            return true;
        }
        return false;
    }

    public bool IsGlassEmpty()
    {

        // The glass counts as empty with no layers, or when the first layer reports nothing
        // poured.
        return (liquidsInGlass.Count == 0) || !liquidsInGlass[0].IsLiquidPoured();
    }
    
    public void ClearGlassFromLiquids()
    {
        foreach (Liquid liquid in liquidsInGlass)
        {
            Destroy(liquid.gameObject);
        }
        // The flag is reset here so the next glass can report a wrong liquid again.
        liquidsInGlass.Clear();
        currentLiquid = null;
        wrongLiquidPanelShown = false;
    }

    public Liquid GetLastLiquid()
    {
        if(liquidsInGlass.Count > 0)
        {
            return liquidsInGlass[liquidsInGlass.Count - 1];
        }
        return null;
    }
    
    //Get the last liquid top position
    public float GetLastLiquidUpperPosition()
    {
        Liquid lastLiquid = GetLastLiquid();
        float upperPosition = liquidLevelZero.position.y;
        if(lastLiquid != null)
        {
            upperPosition = lastLiquid.GetLiquidUpperPosition().y;
        }
        return upperPosition;
    }

    public float GetLiquidLevelZeroPosition()
    {
        return liquidLevelZero.position.y;
    }

    public void AddLiquidToGlass(Liquid liquid)
    {
        liquidsInGlass.Add(liquid);
        currentLiquid = liquid;
        // Layer i reads wave buffers i and i + 1, so neighbouring layers share their boundary
        // buffer. One buffer is added per layer so that index i + 1 exists.
        waveGenerator.CreateNewWaveBuffer(1);
        PassWaveBufferIndexesToLiquids();
        RecalculateWaveMultipliers();
    }

    public void RemoveEmptyLastLiquid()
    {
        // Requires at least one layer. Its wave buffer is not removed.
        Destroy(liquidsInGlass[liquidsInGlass.Count-1].gameObject);
        liquidsInGlass.RemoveAt(liquidsInGlass.Count - 1);
        if (liquidsInGlass.Count > 0)
        {
            currentLiquid = liquidsInGlass[liquidsInGlass.Count - 1];
        }
        else
        {
            currentLiquid = null;
        }
        PassWaveBufferIndexesToLiquids();
        RecalculateWaveMultipliers();
    }

    private void RecalculateWaveMultipliers()
    {
        int count = liquidsInGlass.Count;
        // Splits 0.2 along a cubic curve, giving upper layers wider ranges. Example with 2 layers:
        // the unit is 0.025, so layer 0 gets 0 to 0.025 and layer 1 gets 0.025 to 0.2.
        float multiplierUnit = 0.2f / count / count / count;
        for (int i = 0; i < count; i++)
        {
            float minMulti = multiplierUnit * i * i * i;
            float maxMulti = multiplierUnit * (i+1) * (i+1) * (i+1);
            liquidsInGlass[i].SetNewWaveMultipliers(minMulti, maxMulti);
        }
    }

    private void PassWaveBufferIndexesToLiquids()
    {
        int count = liquidsInGlass.Count;
        for (int i = 0; i < count; i++)
        {
            liquidsInGlass[i].SetWaveBufferIndexes(i, i+1);
        }
    }

    private void Awake()
    {
        DefineConnections();
    }

    private void Start()
    {
        // The list is created in Start, so the other methods need Start to have run.
        liquidsInGlass = new List<Liquid>();
    }

    private void DefineConnections()
    {
        waveGenerator = GetComponent<WaveGenerator>();
        liquidLevelZero = transform.FindDeepChild("LiquidLevelZero");
        drinkTargets = GetComponent<DrinkTargets>();
    }
}
