// Stands for types of the absent PART audio DSP that present code only names: the constraints on how a stream may be
// presented, the carrier tone of synthesized stimuli, envelope streams, and how a transform treats the RMS level of
// its input. Nothing here computes sound.
namespace RALNOFEN.Audio
{
    public class PresentationConstraints
    {
    }

    public struct ComplexCarrierTone
    {
    }

    public enum TransformRMSBehavior
    {
    }
}

namespace RALNOFEN.Audio.Envelopes
{
    public interface IBGCEnvelopeStream
    {
    }
}
