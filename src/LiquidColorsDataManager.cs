/*
 * Loads per-liquid colour sets once, in the constructor, from the INI asset
 * Resources/DataFiles/liquids_colors and serves them by LiquidType. For each enum value, a section
 * named after the value holds a "color" key naming a second section, which supplies ten HTML
 * colour strings. A liquid gets an entry only when both sections exist and all ten colours parse,
 * so lookups return null for the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class LiquidColorsDataManager {

	Dictionary<LiquidType, LiquidColorData> colorsData;
	string path = "DataFiles/liquids_colors";

	/// <summary>
	/// Shared by the loading methods; it is open only while LoadAllColors runs.
	/// </summary>
	INIParser ini = new INIParser();

	public LiquidColorsDataManager()
	{
		LoadAllColors();
	}

	void LoadAllColors()
	{
		// Every enum value is tried, including Null.
		LiquidType[] allTypes = (LiquidType[])System.Enum.GetValues(typeof(LiquidType));
		colorsData = new Dictionary<LiquidType, LiquidColorData>();

		TextAsset colorsTextAsset = Resources.Load<TextAsset>(path);
		ini.Open(colorsTextAsset);

		for (int i = 0; i < allTypes.Length; i++) {
			LoadColorsForLiquid(allTypes[i]);
		}

		// Closed once all liquids are read; later lookups use only colorsData.
		ini.Close();
	}

	void LoadColorsForLiquid(LiquidType type)
	{
		string section = type.ToString();
		// Null may lack a section without a log. Any liquid without a section gets no entry.
		if(!ini.IsSectionExists(section))
		{
			if(type != LiquidType.Null)
			{
				Debug.Log("Nie istnieje sekcja dla cieczy =" + section);
			}
			return;
		}
		if(!ini.IsKeyExists(section, "color"))
		{
			Debug.Log("Nie istnieje klucz o nazwie 'color' dla cieczy =" + section);
			return;
		}
		// This indirection lets several liquids share one colour set, e.g. two liquid sections
		// both holding color=blue both read the section [blue].
		string colorSectionName = ini.ReadValue(section, "color", string.Empty);
		LiquidColorData colorData = LoadColorsFromIni(type, colorSectionName);
		if(colorData != null)
		{
			colorsData.Add(type , colorData);
		}
	}

	LiquidColorData LoadColorsFromIni(LiquidType type, string section)
	{
		if(!ini.IsSectionExists(section))
		{
			if(type != LiquidType.Null)
			{
				Debug.Log("Nie istnieje sekcja koloru o nazwie = " + section + " typ cieczy=" + type.ToString());
			}
			return null;
		}
		LiquidColorData colorData = new LiquidColorData();
		colorData.liquidType = type;
		Color color;

		// TryParseHtmlString accepts strings such as "#FF8800"; a missing key reads as empty,
		// which fails to parse.
		bool ok1 = ColorUtility.TryParseHtmlString(ini.ReadValue(section, "bottle_liquid" , string.Empty ), out color);
		// Color converts implicitly to Color32 on assignment.
		colorData.bottleLiquid = color;

		bool ok2 = ColorUtility.TryParseHtmlString(ini.ReadValue(section, "falling_liquid_background" , string.Empty ), out color);
		colorData.fallingLiquidBackground = color;

		bool ok3 = ColorUtility.TryParseHtmlString(ini.ReadValue(section, "falling_liquid_foreground" , string.Empty ), out color);
		colorData.fallingLiquidForeground = color;

		bool ok4 = ColorUtility.TryParseHtmlString(ini.ReadValue(section, "glass_liquid_base" , string.Empty ), out color);
		colorData.glassLiquidBase = color;

		bool ok5 = ColorUtility.TryParseHtmlString(ini.ReadValue(section, "glass_liquid_brighter" , string.Empty ), out color);
		colorData.glassLiquidBrighter = color;

		bool ok6 = ColorUtility.TryParseHtmlString(ini.ReadValue(section, "glass_liquid_brightest" , string.Empty ), out color);
		colorData.glassLiquidBrightest = color;


		bool ok7 = ColorUtility.TryParseHtmlString(ini.ReadValue(section, "glass_liquid_base_shine" , string.Empty ), out color);
		colorData.glassLiquidBaseShine = color;

		bool ok8 = ColorUtility.TryParseHtmlString(ini.ReadValue(section, "glass_liquid_brighter_shine" , string.Empty ), out color);
		colorData.glassLiquidBrighterShine = color;

		bool ok9 = ColorUtility.TryParseHtmlString(ini.ReadValue(section, "glass_liquid_brightest_shine" , string.Empty ), out color);
		colorData.glassLiquidBrightestShine = color;

		bool ok10 = ColorUtility.TryParseHtmlString(ini.ReadValue(section, "liquid_line" , string.Empty ), out color);
		colorData.liquidLine = color;

		// One bad or missing colour discards the whole set, so the liquid ends up with no entry.
		if(!ok1 || !ok2 || !ok3 || !ok4 || !ok5 || !ok6 || !ok7 || !ok8 || !ok9 || !ok10)
		{
			Debug.Log("W sekcji= " + section + " któryś kolor jest niepoprawny");
			return null;
		}

		return colorData;
	}

	/// <summary>
	/// Returns null for Null, for liquids missing from the file and for liquids with a bad colour.
	/// </summary>
	public LiquidColorData GetColorDataForLiquid(LiquidType type)
	{
		// The ContainsKey check avoids the KeyNotFoundException the indexer would throw for a
		// liquid with no entry.
		if(colorsData.ContainsKey(type))
		{
			return colorsData[type];
		}
		return null;
	}

}
