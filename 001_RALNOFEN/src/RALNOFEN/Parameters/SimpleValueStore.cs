namespace RALNOFEN.Parameters
{
    // A group holding a single value; the class attributes of the subclass describe the "Value" field
    // (and the "StandardValue" field, the value for the standard stimulus, where the subclass offers one)
    public abstract class SimpleValueStore<T> : CommonPropertyGroup
    {
        [DisplayInputField("Value")]
        public T Value { get; set; }

        [DisplayInputField("StandardValue")]
        public T StandardValue { get; set; }
    }
}
