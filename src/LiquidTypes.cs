/*
 * Maps the LiquidType enum to and from its member-name strings and flags the carbonated subset,
 * with Null as the fallback for names that fail to parse.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public enum LiquidType { Null, Aperol, Apple, Blackcurrant, Blueberry, Blue_Curacao, Cherry, Grenadine, Lime,
                            Mint, Orange, Pomegranate, Strawberry, Tonic, Water, Whiske_Coke, Whiskey, Beer, BeerDark,
                            Bloody_Mary, Champagne, Cola, Coconut, Egg, Grapefruit, Monster, Raspberry, SevenUp, AplpacaPink,
							AlpIcyBerry, AlpIrishAlpulpacino, AlpJungleJaguar, AlpNutella, AlpBananaBoom, Ice, Milk, Mirinda, SnowClear }

public static class LiquidTypes {
    /// <summary>
    /// Membership list read by IsFizzy; any type absent here, including Null, counts as not fizzy.
    /// </summary>
    static List<LiquidType> fizzyLiquids = new List<LiquidType>(new[] {
        LiquidType.SevenUp,
        LiquidType.Beer,
        LiquidType.BeerDark,
        LiquidType.Champagne,
        LiquidType.Cola,
        LiquidType.Mirinda
    });

    public static string GetLiquidName(LiquidType type) {
        return type.ToString();
    }

    public static LiquidType GetLiquidType(string name) {
        try {
            // Enum.Parse is case-sensitive and throws on null, empty or unknown names; the catch
            // turns each such failure into Null.
            return (LiquidType)Enum.Parse(typeof(LiquidType), name);
        }
        catch (Exception) {
            return LiquidType.Null;
        }
    }

    public static bool IsFizzy(LiquidType type) {
        return fizzyLiquids.Contains(type);
    }
}
