/*
 * Choices Cut, value 0, and Extend, value 1; MAX is 2.
 */
namespace Stimuli.Transforms.ITDInjector
{
    public enum EnvelopeOffsetBehavior
    {
        Cut,
        Extend,
        MAX
    }
}
