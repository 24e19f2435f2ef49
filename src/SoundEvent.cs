/// <summary>
/// Buttons reported by AnalyticsController.SoundEvent. The game reports none yet.
/// </summary>
public enum SoundEvent
{
}
