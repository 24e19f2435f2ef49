/*
 * Builds drinks from sections of an INI text asset in Resources. Start lists the section names in
 * the dropdown, and picking an entry calls CreateDrink for that section. CreateDrink replaces the
 * current glass with the one named by glass_id and applies its border and straw addons. It copies
 * the numbered liquids and their percentages into the glass's DrinkTargets, connects the
 * LiquidPicker and starts ShowTargets. The dropdown index is used directly as an index into
 * drinksSections, so both must keep the same order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DrinksSelector : MonoBehaviour {
    public Dropdown dropDown;
    private GlassFillingUpController glassFillingUpController;
    private GameObject currentGlass;

    private string drinksFile = "DataFiles/drinks";
    public List<string> drinksSections = new List<string>();

	private void Start ()
    {
        INIParser parser = new INIParser();

        TextAsset textAsset = Resources.Load<TextAsset>(drinksFile);
        parser.Open(textAsset);
        
        // Section order becomes option order, which OnDropDownChanged relies on when it maps
        // option i to drinksSections[i].
        drinksSections = parser.GetSections();
        parser.Close();

        dropDown.ClearOptions();
        dropDown.AddOptions(drinksSections);

	}

    public void CreateDrink(string currentDrink)
    {
        // The previous glass is destroyed first, so the selector holds at most one glass at a
        // time.
        if (currentGlass != null)
        {
            Destroy(currentGlass);
            currentGlass = null;
        }
        INIParser parser = new INIParser();

        TextAsset textAsset = Resources.Load<TextAsset>(drinksFile);
        parser.Open(textAsset);

        GameObject glass = DrinksLoader.GetGlassInstance(parser.ReadValue(currentDrink, "glass_id", string.Empty));
        glass.transform.position = Vector3.down * 5;
        glass.name = currentDrink;
        GlassAddons glassAddons = glass.GetComponent<GlassAddons>();
        if (glassAddons != null)
        {
            glassAddons.SetGlassBorderAddon(parser.ReadValue(currentDrink, "addition_id", 0));
            glassAddons.SetStrawAddon(parser.ReadValue(currentDrink, "straw_id", 0));
        }
        DrinkTargets drinkTargets = glass.GetComponent<DrinkTargets>();
        

        // Reads liquid_1, liquid_2 and so on, and stops at the first missing index; after a gap,
        // later entries such as liquid_3 with no liquid_2 are never read.
        for (int i = 1; ; i++)
        {
            if( parser.IsKeyExists(currentDrink, "liquid_" + i))
            {
                LiquidType liquidType = LiquidTypes.GetLiquidType(parser.ReadValue(currentDrink, "liquid_" + i, string.Empty));
                // A missing percentage key reads as 0.0, so that liquid gets a target height of 0.
                float height = (float)parser.ReadValue(currentDrink, "liquid_" + i + "_percentage", 0.0);
                Debug.Log(liquidType);
                drinkTargets.targetLiquidTypes.Add(liquidType);
                drinkTargets.targetLiquidHeights.Add(height);
            }
            else
            {
                break;
            }
        }
        FindObjectOfType<LiquidPicker>().SetUpConnectionsWithGlassObject(glass);
        glassFillingUpController = glass.GetComponent<GlassFillingUpController>();

        StartCoroutine(ShowTargets(drinkTargets));

        parser.Close();

        currentGlass = glass;
    }

    private IEnumerator ShowTargets(DrinkTargets drinkTargets)
    {
        // Waits until the end of the frame, so SetTargets runs after the rest of the current frame
        // has finished with the new glass.
        yield return new WaitForEndOfFrame();
        drinkTargets.SetTargets();
        List<TargetLine> targets = drinkTargets.GetTargetLinesList();
        foreach (TargetLine targetLine in targets)
        {
            // For each target line, selects its liquid and fills the glass to that line's height.
            // Any exception is swallowed, so a failing line does not stop the remaining ones.
            try
            {
                FindObjectOfType<LiquidPicker>().LiquidPicked(LiquidTypes.GetLiquidName(targetLine.liquidType));
                glassFillingUpController.FillUpGlassPerfectly(targetLine.transform.position.y);
                glassFillingUpController.FillUpGlass(0f);
            }
            catch { }
        }
    }

    public void OnDropDownChanged(int value)
    {
        string currentDrink = drinksSections[value];
        CreateDrink(currentDrink);
    }
}
