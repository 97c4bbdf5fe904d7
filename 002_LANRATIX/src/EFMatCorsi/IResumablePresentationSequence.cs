/*
 * A presentation sequence that can be resumed by calling ResumePresentSequence.
 */
namespace EFMatCorsi
{
    public interface IResumablePresentationSequence
    {
        void ResumePresentSequence();
    }
}
