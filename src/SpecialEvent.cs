/// <summary>
/// Events reported by AnalyticsController.SpecialEvent. The game reports none yet.
/// </summary>
public enum SpecialEvent
{
}
