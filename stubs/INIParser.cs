// Stand-in for the INIParser class of the Unity asset the game uses to read its .txt data files
// (levels, drinks, colours, language strings) from TextAssets. Only the members src/ calls.
// Parsing is handed to the NuGet package ini-parser-netstandard (namespace IniParser): comments are
// whole lines starting with ';', values are taken as written after the first '=' (trimmed), so
// '#', '^', '<br>', ';' and '=' inside a value come through unchanged. Lookups are case-sensitive.
using System.Collections.Generic;
using System.Globalization;
using IniParser.Model;
using IniParser.Model.Configuration;
using IniParser.Parser;
using UnityEngine;

public class INIParser
{
    private IniData data = new IniData();

    public void Open(TextAsset asset)
    {
        IniParserConfiguration configuration = new IniParserConfiguration();
        configuration.CommentString = ";";

        // No asset reads as an empty file.
        string text = asset != null && asset.text != null ? asset.text : string.Empty;
        data = new IniDataParser(configuration).Parse(text.TrimStart('\uFEFF'));
    }

    public void Close()
    {
        // A closed parser reads as an empty file.
        data = new IniData();
    }

    public bool IsSectionExists(string section)
    {
        return section != null && data.Sections.ContainsSection(section);
    }

    public bool IsKeyExists(string section, string key)
    {
        return IsSectionExists(section) && key != null && data[section].ContainsKey(key);
    }

    public string ReadValue(string section, string key, string defaultValue)
    {
        if (!IsKeyExists(section, key))
        {
            return defaultValue;
        }
        return data[section][key];
    }

    public int ReadValue(string section, string key, int defaultValue)
    {
        int value;
        if (int.TryParse(ReadValue(section, key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public double ReadValue(string section, string key, double defaultValue)
    {
        double value;
        if (double.TryParse(ReadValue(section, key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public List<string> GetSections()
    {
        List<string> sections = new List<string>();
        foreach (SectionData section in data.Sections)
        {
            sections.Add(section.SectionName);
        }
        return sections;
    }
}
