/*
 * Wraps Unity Analytics custom events by turning game enums and level numbers into an event name
 * plus a small key-value payload. Each method builds its own dictionary and sends it at once. No
 * state is kept between calls, so the methods can be called in any order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsController
{
    //send message
    static public void Event(string eventName)
    {
        Analytics.CustomEvent(eventName);
    }

    //send message with data
    static public void Event(string eventName, Dictionary<string, object> data)
    {
        Analytics.CustomEvent(eventName, data);
    }

    // button pressed
    static public void SpecialButtonPressed(SpecialButtonType buttonType)
    {
        // The payload stores the enum as text under a fixed key, so every button type shares one
        // event name.
        string eventName = "ButtonPressed";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("ButtonType", buttonType.ToString());

        Analytics.CustomEvent(eventName, data);
    }


    // level completed
    static public void LevelCompleted(int levelId)
    {
        string eventName = "Level Completed";
        var data = new Dictionary<string, object>()
        {
            {"Level", "Level_" + levelId },
            {"LevelIndex", levelId }
        };

        // Multiples of 20, and 0, get an extra key named after the level with the value 1. For
        // level 40 the payload gains "Level_40" = 1 beside "Level" = "Level_40" and "LevelIndex" =
        // 40.
        if (levelId %20 == 0)
            data.Add("Level_" +levelId , 1);
        Analytics.CustomEvent(eventName, data);
    }

    // special event
    static public void SpecialEvent(SpecialEvent itsEvent)
    {
        string eventName = "Special Event";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add(itsEvent.ToString(), 1);

        Analytics.CustomEvent(eventName, data);
    }

    // gameplay
    static public void GameplayEvent(GameplayEvent itsEvent)
    {
        // Sent under the same event name as SpecialEvent; the "Type" key holds the enum text and a
        // second key named after the enum holds 1.
        string eventName = "Special Event";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Type", itsEvent.ToString());
        data.Add(itsEvent.ToString(), 1);

        Analytics.CustomEvent(eventName, data);
    }

    //themeworlds
    static public void ThemeWorldsEvent(ThemeWorldEvent itsEvent, string worldName = "")
    {
        string eventName = "Theme Worlds";
        Dictionary<string, object> data = new Dictionary<string, object>();
        // With the default argument the value stored under the enum key is an empty string.
        data.Add(itsEvent.ToString(), worldName);

        Analytics.CustomEvent(eventName, data);
    }

    // state change
    static public void SoundEvent(SoundEvent button, bool state)
    {
        string eventName = "Sound Button Event";
        Dictionary<string, object> data = new Dictionary<string, object>();
        // The key is the enum text and the value is the new on/off state.
        data.Add(button.ToString(), state);

        Analytics.CustomEvent(eventName, data);
    }
}
