/// <summary>
/// The phase of a bottle's wave while it waits above the glass.
/// </summary>
public enum BottleWaveState
{
    NULL,
    WAVE_START,
    WAVE_END
}
