/// <summary>
/// Buttons reported by AnalyticsController.SpecialButtonPressed.
/// </summary>
public enum SpecialButtonType
{
    OptionsPolicyPrivacy
}
