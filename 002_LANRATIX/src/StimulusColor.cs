// The stimulus colours, in the order of StimulusColors' table
public enum StimulusColor
{
    Red,
    Blue,
    Green,
    Yellow,
    Purple,
    LightBlue,
    Brown,
    White,
    Gray,
    MAX
}
