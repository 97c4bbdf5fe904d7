namespace RALNOFEN.Scripting
{
    // The variables shared by all the stages of a battery run
    public class GlobalRuntimeContext : RuntimeContext
    {
    }
}
