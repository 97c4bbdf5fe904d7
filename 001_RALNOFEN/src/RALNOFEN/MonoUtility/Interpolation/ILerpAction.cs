namespace RALNOFEN.MonoUtility.Interpolation
{
    // One animated change of a target: bound to its target first, then called with the progress from 0 to 1
    public interface ILerpAction<T>
    {
        void Initialize(T target);

        void CallAction(float progress);
    }
}
