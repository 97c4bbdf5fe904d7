/*
 * Empty config that only gives the Corsi task view its config type.
 */
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiTaskViewConfig : ITaskViewConfig
    {
    }
}
