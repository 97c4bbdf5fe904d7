/*
 * One callback through which a resumable task controller releases control, passing itself.
 */
namespace EFMatCorsi
{
    public interface IInterleavedTaskControllerDelegate
    {
        void ReleaseTaskControl(IResumableTaskController sender);
    }
}
