/*
 * Louder-ear level source that returns its stored Value, a dB setting defaulting to 50 within -100
 * to 200.
 */
using RALNOFEN.Parameters;
using Stimuli.Transforms.ITDInjector;

namespace Stimuli.Transforms
{
    [
        DoubleFieldDisplay("Value", "Tone Level", initialValue: 50.0, minimumValue: -100.0, maximumValue: 200.0, unit: "dB")
    ]
    public class FixedLouderEarLevel : SimpleValueStore<double>, ILouderEarLevel
    {
        /// <summary>
        /// Implemented explicitly, so GetLevel is reachable only through ILouderEarLevel.
        /// </summary>
        double ILouderEarLevel.GetLevel()
        {
            return Value;
        }
    }
}
