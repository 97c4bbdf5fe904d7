/// <summary>
/// Dial appearances offered by a dropdown, stored as ints 0 to 2.
/// </summary>
public enum DialType
{
    Knob = 0,
    Lines = 1,
    Blank = 2,
}
