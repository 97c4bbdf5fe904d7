/*
 * Three ways to turn per-trial responses into one step value behind IResponseCollectionAlgorithm.
 * Two keep the responses in a list and differ only in when IsDone turns true, while the scripted
 * one hands all four calls to a user script. The scripted one needs Initialize before any other
 * call, since that is where the script is parsed and its context created. For the list-based ones
 * Initialize only clears earlier responses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Scripting;

namespace RALNOFEN.Parameters.Algorithms.FixedCollection
{
    // Keeps the responses of the trials; the output is their mean
    public abstract class CollectionAlgorithmBase : CommonPropertyGroup, IResponseCollectionAlgorithm
    {
        protected readonly List<int> responses = new List<int>();

        public virtual void Initialize()
        {
            responses.Clear();
        }

        public virtual void SubmitTrialResult(int stepValue)
        {
            responses.Add(stepValue);
        }

        public virtual double GetOutputStepValue()
        {
            // Enumerable.Average throws on an empty sequence, so no responses gives 0.
            return responses.Count == 0 ? 0.0 : responses.Average();
        }

        public abstract bool IsDone();
    }

    // A fixed number of trials
    [PropertyChoiceTitle("Fixed Collection", "FixedCollection")]
    [PropertyChoiceInfo("Collects a fixed number of responses and outputs their mean.")]
    [IntFieldDisplay("Trials", "Trials", 5, 1, int.MaxValue, "trials")]
    public class FixedCollectionAlgorithm : CollectionAlgorithmBase
    {
        [DisplayInputField("Trials")]
        public int Trials { get; set; }

        public override bool IsDone()
        {
            // With the default of 5 trials the fifth response makes this true; a Trials of 0 or
            // less is done before any response.
            return responses.Count >= Trials;
        }
    }

    // At least a minimum number of trials, then more while the responses spread too widely, up to a maximum
    [PropertyChoiceTitle("Expanding Collection", "ExpandingCollection")]
    [PropertyChoiceInfo("Collects responses until they agree within the maximum deviation, then outputs their mean.")]
    [IntFieldDisplay("MinimumTrials", "Minimum Trials", 3, 1, int.MaxValue, "trials")]
    [IntFieldDisplay("MaximumTrials", "Maximum Trials", 10, 1, int.MaxValue, "trials")]
    [DoubleFieldDisplay("MaximumDeviation", "Maximum Deviation", 1.0, 0.0, double.MaxValue, "steps")]
    public class ExpandingCollectionAlgorithm : CollectionAlgorithmBase
    {
        [DisplayInputField("MinimumTrials")]
        public int MinimumTrials { get; set; }

        [DisplayInputField("MaximumTrials")]
        public int MaximumTrials { get; set; }

        [DisplayInputField("MaximumDeviation")]
        public double MaximumDeviation { get; set; }

        public override bool IsDone()
        {
            // The minimum is checked before the maximum, so if MinimumTrials exceeds MaximumTrials
            // the minimum wins.
            if (responses.Count < MinimumTrials)
            {
                return false;
            }
            if (responses.Count >= MaximumTrials)
            {
                return true;
            }
            double mean = responses.Average();
            // Population deviation, dividing by Count rather than Count - 1. Responses 4, 5, 6
            // have mean 5 and squared deviations 1, 0, 1, giving sqrt(2/3) ≈ 0.82, which passes
            // the default maximum of 1.
            double deviation = Math.Sqrt(responses.Sum(r => (r - mean) * (r - mean)) / responses.Count);
            return deviation <= MaximumDeviation;
        }
    }

    // The script decides: it defines Initialize(), SubmitTrialResult() (reading the variable "stepValue"),
    // IsDone() and GetOutputStepValue()
    [PropertyChoiceTitle("Scripted Collection", "ScriptedCollection")]
    [PropertyChoiceInfo("Runs a script to collect the responses and compute the output.")]
    [MultiLineStringFieldDisplay("Script", "Script", "")]
    public class ScriptedCollectionAlgorithm : CommonPropertyGroup, IResponseCollectionAlgorithm
    {
        private Script script;
        private ScriptRuntimeContext context;

        [DisplayInputField("Script")]
        public string Script { get; set; }

        public void Initialize()
        {
            // The script is parsed again on every Initialize, so edits to Script take effect from
            // the next run. The signatures name the four functions with their return types.
            script = ScriptParser.LexAndParseScript(Script, new[]
            {
                new FunctionSignature(nameof(Initialize), typeof(void)),
                new FunctionSignature(nameof(SubmitTrialResult), typeof(void)),
                new FunctionSignature(nameof(IsDone), typeof(bool)),
                new FunctionSignature(nameof(GetOutputStepValue), typeof(double))
            });
            context = new ScriptRuntimeContext(new GlobalRuntimeContext(), script);
            script.ExecuteFunction(nameof(Initialize), context);
        }

        public void SubmitTrialResult(int stepValue)
        {
            // Set before the call because the script's SubmitTrialResult reads the response from
            // the context. The same context is reused by every call until the next Initialize
            // replaces it.
            context.AddOrSetValue("stepValue", typeof(int), stepValue);
            script.ExecuteFunction(nameof(SubmitTrialResult), context);
        }

        public bool IsDone()
        {
            return script.ExecuteFunction<bool>(nameof(IsDone), context);
        }

        public double GetOutputStepValue()
        {
            return script.ExecuteFunction<double>(nameof(GetOutputStepValue), context);
        }
    }
}
