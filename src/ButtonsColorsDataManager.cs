/*
 * Builds, at construction, a lookup from each LiquidType to its button's background image path,
 * icon image path and clicked color, read from an INI text asset loaded from Resources.
 * LoadAllColors opens the parser once. LoadColorsForButton then reads each type's section, whose
 * "background" and "icon" keys name two further sections. LoadColorsFromIni reads those sections
 * and prefixes the image paths with fixed Resources folders. A missing section or key, or an
 * unparseable color, logs and leaves that type out, so GetColorDataForButton returns null for it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonColorsData
{
    /// <summary>
    /// This is a full Resources-relative path that already includes the background folder prefix.
    /// </summary>
    public string backgroundImagePath;
    /// <summary>
    /// Parsed from the background section's color_clicked key, not from the icon section.
    /// </summary>
    public Color32 iconColorClicked;
    public string iconImagePath;
}

public class ButtonsColorsDataManager
{
    private Dictionary<LiquidType, ButtonColorsData> colorsData;
    /// <summary>
    /// Resources path without a file extension, as Resources.Load expects.
    /// </summary>
    private string path = "DataFiles/buttons_colors";
    private INIParser ini = new INIParser();

    private string prefixBackgroundImagePath = "Images/BottleButtonsBackground/";

    private string prefixIconImagePath = "Images/BottleIcons/";

    public ButtonsColorsDataManager()
    {
        LoadAllColors();
    }

    private void LoadAllColors()
    {
        // Every enum value is tried, so a new LiquidType needs a matching INI section; otherwise
        // it is logged and skipped, except for Null.
        LiquidType[] allBottleTypes = (LiquidType[]) System.Enum.GetValues(typeof(LiquidType));
        this.colorsData = new Dictionary<LiquidType, ButtonColorsData>();

        TextAsset asset = Resources.Load<TextAsset>(this.path);
        // The parser must stay open for every LoadColorsForButton call; Close runs only after the
        // loop.
        this.ini.Open(asset);

        for (int i = 0; i < allBottleTypes.Length; i++)
        {
            this.LoadColorsForButton(allBottleTypes[i]);
        }

        this.ini.Close();
    }

    private void LoadColorsForButton(LiquidType type)
    {
        string section = type.ToString();
        if (!this.ini.IsSectionExists(section))
        {
            // Null has no button, so a missing section for it is not logged.
            if (type != LiquidType.Null)
            {
                 Debug.Log("Nie istnieje sekcja dla przycisku =" + section);
            }
            return;
        }

        if (!this.ini.IsKeyExists(section, "background"))
        {
             Debug.Log("Nie istnieje klucz o nazwie 'background' dla przycisku =" + section);
            return;
        }

        if (!this.ini.IsKeyExists(section, "icon"))
        {
             Debug.Log("Nie istnieje klucz o nazwie 'icon' dla przycisku =" + section);
            return;
        }

        // These values are section names, not image paths. For example, background=X and icon=Y in
        // a type's section lead to reading sections X and Y.
        string backgroundSection = this.ini.ReadValue(section, "background", string.Empty);
        string iconSection = this.ini.ReadValue(section, "icon", string.Empty);

        ButtonColorsData colorData = this.LoadColorsFromIni(type, backgroundSection, iconSection);
        if (colorData != null)
        {
            this.colorsData.Add(type, colorData);
        }

    }

    private ButtonColorsData LoadColorsFromIni(LiquidType type, string backgroundSection, string iconSection)
    {
        if (!this.ini.IsSectionExists(backgroundSection))
        {
            if (type != LiquidType.Null)
            {
                 Debug.Log("Nie istnieje sekcja 'background' o nazwie = " + backgroundSection + " typ przycisku=" + type.ToString());
            }
            return null;
        }
        if (!this.ini.IsSectionExists(iconSection))
        {
            if (type != LiquidType.Null)
            {
                 Debug.Log("Nie istnieje sekcja 'icon' o nazwie = " + iconSection + " typ przycisku=" + type.ToString());
            }
            return null;
        }
        if (!this.ini.IsKeyExists(backgroundSection, "image_path"))
        {
            Debug.Log("Nie istnieje klucz 'image_path' w sekcji " + backgroundSection + " typ przycisku=" + type.ToString());
            return null;
        }
        if (!this.ini.IsKeyExists(backgroundSection, "color_clicked"))
        {
             Debug.Log("Nie istnieje klucz 'color_clicked' w sekcji " + backgroundSection + " typ przycisku=" + type.ToString());
            return null;
        }
        if (!this.ini.IsKeyExists(iconSection, "image_path"))
        {
             Debug.Log("Nie istnieje klucz 'image_path' w sekcji " + iconSection + " typ przycisku=" + type.ToString());
            return null;
        }

        ButtonColorsData result = new ButtonColorsData();
		result.backgroundImagePath =  this.prefixBackgroundImagePath + this.ini.ReadValue(backgroundSection, "image_path", string.Empty);
        Color iconClickedColorTemp;
        // TryParseHtmlString accepts strings such as "#RRGGBB" or "#RRGGBBAA". The resulting Color
        // converts implicitly to Color32 on assignment.
        bool succeeded = ColorUtility.TryParseHtmlString(this.ini.ReadValue(backgroundSection, "color_clicked", string.Empty), out iconClickedColorTemp);
        result.iconColorClicked = iconClickedColorTemp;
		result.iconImagePath =this.prefixIconImagePath + this.ini.ReadValue(iconSection, "image_path", string.Empty);
        // The result is filled before this check, but on a failed parse it is discarded and null
        // is returned, so the type gets no entry.
        if (!succeeded)
        {
             Debug.Log("W sekcji= " + backgroundSection + " kolor jest niepoprawny");
            return null;
        }


        return result;
    }


    public ButtonColorsData GetColorDataForButton(LiquidType type)
    {
        // Returns null for any type whose data did not load, including Null, so callers must check
        // the result.
        if (this.colorsData.ContainsKey(type))
        {
            return this.colorsData[type];
        }
        return null;
    }
}
