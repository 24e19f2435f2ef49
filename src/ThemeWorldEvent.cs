/// <summary>
/// Events reported by AnalyticsController.ThemeWorldsEvent. The game reports none yet.
/// </summary>
public enum ThemeWorldEvent
{
}
