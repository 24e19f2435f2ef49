/// <summary>
/// Names and sorting orders shared by the liquid prefab and the win panel's copy of a drink.
/// </summary>
public static class GlassAndLiquidUtil
{
    // Children of the liquid prefab that Liquid finds by name.
    public const string BRIGHTER_ILLUMINATION_NAME = "BrighterIllumination";
    public const string BRIGHTEST_ILLUMINATION_NAME = "BrightestIllumination";

    // Masks of the liquid prefab that limit each illumination sprite.
    public const string ILLUMINATOIN_BRIGHTER_MASK_NAME = "BrighterIlluminationMask";
    public const string ILLUMINATION_BRIGHTEST_MASK_NAME = "BrightestIlluminationMask";

    // The sprite that stands in for a liquid mesh in the win panel.
    public const string LIQUID_BASE_NAME = "LiquidBase";
    public const string LIQUID_BASE_SPRITE_NAME = "Sprites/LiquidBase";

    public const int LIQUID_BASE_SORTING_ORDER = 10;
    public const int BRIGHTER_LIQUID_SORTING_ORDER = 11;
    public const int BRIGHTEST_LIQUID_SORTING_ORDER = 12;
}
