/*
 * Lets a tester preview drinks. Awake collects every distinct drink ordered in the levels data
 * file and lists them in a dropdown. Choosing one destroys the current glass and starts a
 * coroutine that reads the drink's glass and liquid targets from the drinks file, spawns the
 * glass, zooms to it and, after a delay, places its target lines. The button then fills the glass
 * to each target in turn, using the LiquidPicker and the GlassFillingUpController of the new
 * glass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DrinkDebugController : MonoBehaviour
{
    private ZoomAtBarController zoomAtBarController;
    private DrinkTargets drinkTargets;
    private LiquidPicker liquidPicker;

    private string glassPrefabPath = "Prefabs/Glasses/";
    private GlassFillingUpController glassFillingUpController;
    private GameObject glassObject;
    private Transform glassSpawnPoint;
    private float zoomedOutGlassScale = 0.412f;

    public Dropdown dropdown;
    private List<string> drinkNames;
    private int currentDropdownValue;

    private void Awake()
    {
        DefineConnections();
        drinkNames = new List<string>();
        LoadLevelsToObtainAllDrinks();
        FillDropdown();
    }


    private void DefineConnections()
    {
        zoomAtBarController = GetComponent<ZoomAtBarController>();
        // FindDeepChild searches this object's descendants for the spawn point.
        glassSpawnPoint = transform.FindDeepChild("GlassSpawnPoint");
        liquidPicker = GetComponent<LiquidPicker>();
    }

    private IEnumerator LoadDrink(string drinkName)
    {
        INIParser drink = new INIParser();
        TextAsset file = Resources.Load<TextAsset>("DataFiles/drinks");
        drink.Open(file);

        // Glass prefabs are named "Glass_" plus the glass_id value, or 1 when the drink has no
        // glass_id key.
        string glassName = glassPrefabPath + "Glass_" + drink.ReadValue(drinkName, "glass_id", 1);
        GameObject glassPrefab = Resources.Load(glassName) as GameObject;

        GameObject glassInstance = Instantiate<GameObject>(glassPrefab, glassSpawnPoint.position, new Quaternion());

        glassInstance.transform.localScale = new Vector3(zoomedOutGlassScale, zoomedOutGlassScale, 1);

        glassObject = glassInstance;

        drinkTargets = glassInstance.GetComponent<DrinkTargets>();

        zoomAtBarController.glass = new Transform[1] { glassInstance.transform};

        zoomAtBarController.ZoomAtBar();

        liquidPicker.SetUpConnectionsWithGlassObject(glassObject);
        glassFillingUpController = glassObject.GetComponent<GlassFillingUpController>();

        // The target lines are placed 1.2 seconds after the zoom starts, and the INI file stays
        // open until then.
        yield return new WaitForSeconds(1.2f);
        SetTargetLines(drink, drinkName);
        drink.Close();
    }

    private void SetTargetLines(INIParser drink, string sectionName)
    {
        List<LiquidType> liquidTypes = new List<LiquidType>();
        List<float> liquidPercents = new List<float>();    
        

        string keyPrefix = "liquid_";
        int currentLiquid = 1;
        string key = keyPrefix + currentLiquid;
        string keyPercentage = key + "_percentage";
        // Liquids are read as liquid_1, liquid_2 and so on up to the first missing number, so a
        // gap ends the list.
        while (drink.IsKeyExists(sectionName, key))
        {
            string value = drink.ReadValue(sectionName, key, string.Empty);
            float percentage = drink.ReadValue(sectionName, keyPercentage, 0);
            LiquidType type = LiquidTypes.GetLiquidType(value);

            liquidTypes.Add(type);
            liquidPercents.Add(percentage);

            currentLiquid++;
            key = keyPrefix + currentLiquid;
            keyPercentage = key + "_percentage";
        }

        for (int i = 0; i < liquidTypes.Count; i++)
        {
            // Each target's bounds are the neighbouring percentages, with 0 below the first and
            // 200 above the last. For percentages 30, 60 and 100, the first liquid gets 30 between
            // 0 and 60, the middle one 60 between 30 and 100, and the last 100 between 60 and 200.
            float lowest = 0, highest = 200;

            if(i > 0)
            {
                lowest = liquidPercents[i - 1];
            }

            if(i + 1 < liquidTypes.Count)
            {
                highest = liquidPercents[i + 1];
            }

            drinkTargets.SetTarget(liquidTypes[i], liquidPercents[i], lowest, highest);
        }
    }

    private void LoadLevelsToObtainAllDrinks()
    {
        INIParser levels = new INIParser();
        TextAsset file = Resources.Load<TextAsset>("DataFiles/levels");
        levels.Open(file);

        // go through all levels
        int currentLevel = 1;
        // Sections level_1, level_2 and so on, and within each the keys order_1, order_2 and so
        // on, are read up to the first missing number.
        while (levels.IsSectionExists("level_" + currentLevel))
        {
            // go through each order in each level
            int currentOrder = 1;
            while (levels.IsKeyExists("level_" + currentLevel, "order_" + currentOrder))
            {
                string drink = levels.ReadValue("level_" + currentLevel, "order_" + currentOrder, string.Empty);

                // The list keeps first-seen order, which sets the dropdown order and the index
                // used in OnDropdownValueChange.
                if(!drinkNames.Contains(drink))
                {
                    drinkNames.Add(drink);
                }

                currentOrder++;
            }

            currentLevel++;
        }
        levels.Close();
    }

    private void FillDropdown()
    {
        dropdown.AddOptions(drinkNames);
    }

    public void OnDropdownValueChange(Dropdown change)
    {
        currentDropdownValue = change.value;
        // The previous glass is destroyed before the next one loads, and its pending target lines
        // are dropped.
        Destroy(glassObject);
        StopAllCoroutines();
        StartCoroutine(LoadDrink(drinkNames[currentDropdownValue]));
    }

    public void OnButtonClicked()
    {
        List<TargetLine> targetLines = drinkTargets.GetTargetLinesList();

        // For each target line the matching liquid is picked and filled exactly to the line's
        // height, then FillUpGlass(0) is called. An exception on one line is swallowed and the
        // loop moves on to the next.
        foreach (TargetLine target in targetLines)
        {
            try
            {
                liquidPicker.LiquidPicked(LiquidTypes.GetLiquidName(target.liquidType));
                glassFillingUpController.FillUpGlassPerfectly(target.transform.position.y);
                glassFillingUpController.FillUpGlass(0);
            }
            catch { }
        }
    }
}
