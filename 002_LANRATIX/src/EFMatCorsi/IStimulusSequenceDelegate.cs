/*
 * Called after a sequence item is presented, with the resumable sequence as sender.
 */
namespace EFMatCorsi
{
    public interface IStimulusSequenceDelegate
    {
        void PresentedSequenceItem(IResumablePresentationSequence sender);
    }
}
