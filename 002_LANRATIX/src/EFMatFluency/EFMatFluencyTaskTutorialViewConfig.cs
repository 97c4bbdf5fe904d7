/*
 * View config for the fluency task tutorial; it adds no settings.
 */
using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyTaskTutorialViewConfig : ITaskViewConfig
    {
        
    }
}
