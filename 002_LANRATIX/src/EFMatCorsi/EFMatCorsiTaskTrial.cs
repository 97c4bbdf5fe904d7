/*
 * Corsi trial type that adds nothing to the general trial.
 */
namespace EFMatCorsi
{
    public class EFMatCorsiTaskTrial : TaskPattern.GeneralTaskTrial
    {
    }
}
