namespace RALNOFEN.Parameters
{
    // One choice of an EnumDropdownDisplay: the enum value and the name shown for it
    public class ValueNamePair
    {
        public int Value { get; }
        public string Name { get; }

        public ValueNamePair(int value, string name)
        {
            Value = value;
            Name = name;
        }
    }
}
