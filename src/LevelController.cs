/*
 * Reads a level's drink list and times from the levels INI resource, spawns one glass per drink
 * with its target liquids from the drinks INI resource, and tracks which drink is current.
 * LoadLevel resets per-level state first. SpawnGlassesForDrinks then fills the glasses list, which
 * every other method indexes by currentDrink and which keeps growing until DestroyGlasses clears
 * it. Score and time are saved at each drink change so that ResetCurrentDrink can roll the score
 * back.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelController : MonoBehaviour
{
    private float levelTime;
    private float levelExcellentTime;
    private List<GameObject> glasses;
    /// <summary>
    /// Index into glasses of the drink being made; SetNextCurrentDrink advances it and LoadLevel
    /// sets it back to 0.
    /// </summary>
    private int currentDrink;
    private Transform glassSpawnPoint;

    [HideInInspector]
    public float scorePerLiquid;
    private int liquidsInLevel;
    [HideInInspector]
    public float currentScore;
    /// <summary>
    /// Saved at the start of the current drink: ResetCurrentDrink restores currentScore from this
    /// value, and the saved time begins as the full level time.
    /// </summary>
    private float savedScoreAtChangingDrink;
    public float savedTimeAtChangingDrink;

    private string levelsIniFilePath = "DataFiles/levels";
    private string drinksIniFilePath = "DataFiles/drinks";
    private string glassPrefabPath = "Prefabs/Glasses/";

    /// <summary>
    /// ResetCurrentDrink clears this, so this restart is offered once per level; only LoadLevel
    /// sets it again.
    /// </summary>
    [HideInInspector]
    public bool canWatchAdToRestartDrink = true;

    private void Awake()
    {
        glassSpawnPoint = this.GetComponent<GameController>().glassSpawnPoint;
        glasses = new List<GameObject>();
    }

    public List<string> LoadLevel(int levelId)
    {
        currentDrink = 0;
        currentScore = 0;
        canWatchAdToRestartDrink = true;

        INIParser levelsIniReader = new INIParser();
        levelsIniReader.Open(Resources.Load<TextAsset>(levelsIniFilePath));

        string levelName = "level_" + levelId;
        List<string> drinkNames = new List<string>();

        // An unknown level yields an empty list and leaves both level times and the saved time
        // unchanged.
        if (levelsIniReader.IsSectionExists(levelName))
        {
            int orderCounter = 1;

            // Keys order_1, order_2 and so on are read until the first missing number, so a
            // section with order_1 and order_3 but no order_2 loads only one drink.
            while (levelsIniReader.IsKeyExists(levelName, "order_" + orderCounter))
            {
                string drinkName = levelsIniReader.ReadValue(levelName, "order_" + orderCounter, string.Empty);
                drinkNames.Add(drinkName);

                orderCounter++;
            }

            levelTime = (float)levelsIniReader.ReadValue(levelName, "time", 0.0);
            levelExcellentTime = (float)levelsIniReader.ReadValue(levelName, "excellent_time", 0.0);
            savedTimeAtChangingDrink = levelTime;
        }

        CheckIfCreateOrRemoveMoveFingerReminder(levelId);

        levelsIniReader.Close();

        return drinkNames;
    }

    public void SpawnGlassesForDrinks(List<string> drinkNames, bool outsideScreen, bool spawnWithScale = true)
    {
        float scale = 1f;
        if (spawnWithScale)
        {
            scale = 0.333f;
        }

        float glassOffcet = 0f;

        // The offset is 12 units at full size, or about 4 at the default scale of 0.333.
        if (outsideScreen)
        {
            glassOffcet = 12f * scale;
        }

        INIParser drinksIniReader = new INIParser();
        drinksIniReader.Open(Resources.Load<TextAsset>(drinksIniFilePath));

        for (int i = 0; i < drinkNames.Count; i++)
        {
            string glassName = "Glass_" + drinksIniReader.ReadValue(drinkNames[i], "glass_id", string.Empty);
            GameObject tempGlass = Resources.Load(glassPrefabPath + glassName) as GameObject;
            // Glasses are spaced by 1.15 times the world x of the screen's right edge, times the
            // scale; an edge at x = 3 with scale 0.333 gives about 1.15 units between glasses.
            Vector3 screenWidthInWorldCoordinates = Camera.main.ScreenToWorldPoint(Vector3.right * Screen.width);
            GameObject glass = Instantiate(tempGlass, glassSpawnPoint.position + Vector3.right * glassOffcet + Vector3.right * screenWidthInWorldCoordinates.x * 1.15f * i * scale, new Quaternion());
            glass.transform.localScale = new Vector3(scale, scale, 1);

            GlassAddons glassAddon = glass.GetComponent<GlassAddons>();

            if (glassAddon != null)
            {
                glassAddon.SetGlassBorderAddon(drinksIniReader.ReadValue(drinkNames[i], "addition_id", 0));
                glassAddon.SetStrawAddon(drinksIniReader.ReadValue(drinkNames[i], "straw_id", 0));
            }

            glass.name = drinkNames[i];
            glasses.Add(glass);


            DrinkTargets drinkTargets = glass.GetComponent<DrinkTargets>();
            int liquidCounter = 1;

            // Each liquid_N and its liquid_N_percentage are appended as a pair until the first
            // missing N, so targetLiquidTypes and targetLiquidHeights stay the same length.
            while (drinksIniReader.IsKeyExists(drinkNames[i], "liquid_" + liquidCounter))
            {
                LiquidType liquidType = LiquidTypes.GetLiquidType(drinksIniReader.ReadValue(drinkNames[i], "liquid_" + liquidCounter, string.Empty));
                float liquidHeight = (float)drinksIniReader.ReadValue(drinkNames[i], "liquid_" + liquidCounter + "_percentage", 0.0);

                drinkTargets.targetLiquidTypes.Add(liquidType);
                drinkTargets.targetLiquidHeights.Add(liquidHeight);

                liquidCounter++;
            }
        }

        drinksIniReader.Close();

        CalculateScoreForLevel();
    }

    /// <summary>
    /// Splits a fixed total of 3.75 over the target liquids of every glass in the list: glasses
    /// with 3 and 2 liquids give 5 liquids and 0.75 per liquid.
    /// </summary>
    private void CalculateScoreForLevel()
    {
        liquidsInLevel = 0;
        foreach (GameObject glass in glasses)
        {
            liquidsInLevel += glass.GetComponent<DrinkTargets>().targetLiquidTypes.Count;
        }
        scorePerLiquid = 3.75f / liquidsInLevel;
    }

    public List<LiquidType> GetLiquidTypesOfCurrentDrink()
    {
        return glasses[currentDrink].GetComponent<DrinkTargets>().targetLiquidTypes;
    }

    public GameObject GetCurrentGlassObject()
    {
        return glasses[currentDrink];
    }

    public Transform[] GetArrayOfGlassTransforms()
    {
        Transform[] transformsAsArray = new Transform[glasses.Count];

        for (int i = 0; i < glasses.Count; i++)
        {
            transformsAsArray[i] = glasses[i].transform;
        }

        return transformsAsArray;
    }

    public void SetNextCurrentDrink()
    {
        currentDrink++;
        savedScoreAtChangingDrink = currentScore;
        savedTimeAtChangingDrink = FindObjectOfType<TimeCounter>().GetCurrentTime();
    }

    /// <summary>
    /// Sends the first glass to targetPositionX, keeping its y and z, and the others after it at
    /// the gap measured between glasses 0 and 1 when the call is made; glasses at x = 0, 5, 10 with
    /// a target of -10 head for -10, -5 and 0.
    /// </summary>
    public void MoveDrinks(float targetPositionX)
    {
        Vector3 nextPos = glasses[0].transform.position;
        nextPos.x = targetPositionX;
        glasses[0].GetComponent<GlassMoveTo>().Play(nextPos);

        if (glasses.Count > 1)
        {
            float distance = glasses[1].transform.position.x - glasses[0].transform.position.x;
            for (int i = 1; i < glasses.Count; i++)
            {

                glasses[i].GetComponent<GlassMoveTo>().Play(nextPos + Vector3.right * distance * i);

            }
        }
    }

    /// <summary>
    /// Shifts the row one slot left: each glass heads for where its left neighbour stands now, and
    /// the first glass moves 20 units left out of the row.
    /// </summary>
    public void MoveDrinks()
    {
        for (int i = glasses.Count; i > 1; i--)
        {
            glasses[i - 1].GetComponent<GlassMoveTo>().Play(glasses[i - 2].transform.position);
        }
        glasses[0].GetComponent<GlassMoveTo>().Play(glasses[0].transform.position + Vector3.left * 20);
    }

    public void MoveDrinksOutsideScreen()
    {
        // The target grows with the row, so three glasses send the first one to x = -25.5.
        float outsideX = -8.5f * glasses.Count;
        MoveDrinks(outsideX);
    }

    public void ShowCurrentDrinkTargets()
    {
        glasses[currentDrink].GetComponent<DrinkTargets>().SetTargets();
        glasses[currentDrink].GetComponent<DrinkTargets>().ShowTargetLines();
    }

    public int GetDrinksInLevelAmount()
    {
        return glasses.Count;
    }

	public float GetTimeForLevel()
	{
        return levelTime;
	}

	public float GetExcellentTimeForLevel()
	{
		return levelExcellentTime;
	}

    public void DestroyGlasses()
    {
        foreach (GameObject glass in glasses)
        {
            Destroy(glass);
        }
        glasses.Clear();
    }

    /// <summary>
    /// Empties the current glass, returns its target line to the first one and restores the score
    /// saved when this drink began.
    /// </summary>
    public void ResetCurrentDrink()
    {
        GameObject currentGlassObject = glasses[currentDrink];
        currentGlassObject.GetComponent<GlassFillingUpController>().ClearGlassFromLiquids();
        currentGlassObject.GetComponent<DrinkTargets>().SetInitialCurrentTargetLine();
        currentScore = savedScoreAtChangingDrink;
        canWatchAdToRestartDrink = false;
    }

    public LiquidType CurrentLiquidType()
    {
        // Any exception, such as no current target line or currentDrink past the end of glasses,
        // becomes LiquidType.Null.
        try
        {
            return glasses[currentDrink].GetComponent<DrinkTargets>().GetCurrentTargetLine().liquidType;
        }
        catch
        {
            return LiquidType.Null;
        }
    }

    /// <summary>
    /// On level 1 a MoveFingerReminder is added if missing, or an existing one is rearmed; on any
    /// other level an existing reminder is removed together with its canvas.
    /// </summary>
    private void CheckIfCreateOrRemoveMoveFingerReminder(float levelId)
    {
        MoveFingerReminder moveFingerReminder = GetComponent<MoveFingerReminder>();
        if (moveFingerReminder == null)
        {
            if (levelId == 1)
            {
                this.gameObject.AddComponent<MoveFingerReminder>();
            }
        }
        else
        {
            if (levelId != 1)
            {
                moveFingerReminder.DestroyAnimation();
            }
            else
            {
                moveFingerReminder.ResetAnimation();
            }
        }
    }
}
