/// <summary>
/// The progress of one level as the level picker shows it.
/// </summary>
public interface ILevelProgress
{
    byte Stars { get; }
    bool HaveCrown { get; }
    bool IsLocked { get; }
    int WorldLevelId { get; }
    int AbsoluteLevelId { get; }
}
