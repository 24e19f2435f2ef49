/// <summary>
/// Why a drink was lost; LosePanel shows a text and an image for each.
/// </summary>
public enum LoseReason
{
    TOO_MUCH,
    TOO_SLOW,
    WRONG_LIQUID,
    TOO_LITTLE,
    OVERFLOWED
}
