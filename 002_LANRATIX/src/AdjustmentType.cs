/// <summary>
/// Selectable adjustment modes, stored as the explicit ints 0 and 1.
/// </summary>
public enum AdjustmentType
{
    Frequency = 0,
    Volume = 1,
}
