namespace RALNOFEN.Parameters
{
    // How the value for the standard stimulus follows from the value for the target
    [PropertyGroupTitle("Standard Behavior", "")]
    public interface IStandardBehavior<T> : IPropertyGroup
    {
        T GetStandard(T value);
    }

    // The standard uses the same value as the target
    [PropertyChoiceTitle("Mirrored", "Mirrored")]
    public class MirroredStandardBehavior<T> : CommonPropertyGroup, IStandardBehavior<T>
    {
        public T GetStandard(T value)
        {
            return value;
        }
    }

    // The standard uses its own value: the StandardValue of the store that holds this behavior
    [PropertyChoiceTitle("Split", "Split")]
    public class SplitStandardBehavior<T> : CommonPropertyGroup, IStandardBehavior<T>
    {
        public T GetStandard(T value)
        {
            return GetParent() is SimpleValueStore<T> store ? store.StandardValue : value;
        }
    }
}
