/// <summary>
/// Events reported by AnalyticsController.GameplayEvent. The game reports none yet.
/// </summary>
public enum GameplayEvent
{
}
