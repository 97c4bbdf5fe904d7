/*
 * Turns the current rule-switch trial into display configs and judges a response against it.
 * UpdateConfiguration loads the trial first, because the type indicator and the stimulus both read
 * it. It also sets TypeIndicator before SetStim, which copies it. The two response configs get the
 * same fixed values on every trial, while the stimulus flags follow the trial's color and shape.
 * EFMatRuleSwitchFeedbackProperties is a plain data holder for feedback values.
 */
using EFMatCongruency;
using TaskPattern;
using UnityEngine;
using static EFMatCongruency.EFMatCongruencyDatasetItem;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public EFMatRuleSwitchTimingConfig timingConfig;
        public float duration;
        public bool isCorrect;
        public int selectedIndex;
        public bool isPractice;
        public bool timedOut;
    }

    public class EFMatRuleSwitchItemConfigurator : EFMatCongruencyItemConfigurator
    {
        public EFMatCongruencyItemConfig Stim { get; protected set; }
        public EFMatCongruencyItemConfig ResponseA { get; protected set; }
        public EFMatCongruencyItemConfig ResponseB { get; protected set; }

        public string TypeIndicator { get; protected set; }

        protected override void CreateConfigs()
        {
            // Each config is created only once and then reused, so UpdateConfiguration overwrites
            // their fields on every trial.
            if (Stim == null) { Stim = new EFMatCongruencyItemConfig(); }
            if (ResponseA == null) { ResponseA = new EFMatCongruencyItemConfig(); }
            if (ResponseB == null) { ResponseB = new EFMatCongruencyItemConfig(); }
        }

        public override void UpdateConfiguration()
        {
            SetTrial(trialIndex);
            TrialEvaluator(trialIndex);
            SetTypeIndicator();
            SetStim(); SetResponses();
        }

        protected virtual void SetTrial(int trialIndex)
        {
            var currentDataset = Config.dataset as EFMatRuleSwitchDataset;
            // Throws if trialIndex is outside Trials. It also fails if the dataset is not an
            // EFMatRuleSwitchDataset or its Trials list was never set.
            _trial = currentDataset.Trials[trialIndex];
            Debug.Log($"{trialIndex}");
        }

        protected virtual void TrialEvaluator(int trialIndex)
        {
        }

        protected virtual void SetTypeIndicator()
        {
            // Problem types other than Color and Shape leave the value "Undefined", which SetStim
            // then copies.
            TypeIndicator = "Undefined";

            if (_trial.problemType == ProblemType.Color)
            {
                TypeIndicator = "Color";
            }
            else if (_trial.problemType == ProblemType.Shape)
            {
                TypeIndicator = "Shape";
            }
        }

        protected virtual void SetResponses()
        {
            // ResponseA is set to use colors and ResponseB to use shapes, with both indices fixed
            // at 0.
            ResponseA.usesShapesA = false;
            ResponseA.shapesIndex = 0;
            ResponseA.useColorsA = true;
            ResponseA.colorsIndex = 0;

            ResponseB.usesShapesA = true;
            ResponseB.shapesIndex = 0;
            ResponseB.useColorsA = false;
            ResponseB.colorsIndex = 0;

        }

        protected virtual void SetStim()
        {
            Stim.problemType = TypeIndicator;

            // Red sets useColorsA and Circle sets usesShapesA; Blue and Square leave both flags
            // false.
            Stim.useColorsA = _trial.stimColor == StimColor.Red;
            Stim.colorsIndex = 0;

            Stim.usesShapesA = _trial.stimShape == StimShape.Circle;
            Stim.shapesIndex = 0;


        }

        public bool IsCorrect((ProblemType type, StimShape shape, StimColor color) response)
        {
            Debug.Log($"{response.type}, {response.shape}, {response.color}");
            // Only the attribute named by the trial's problem type is compared, and response.type
            // is ignored. A Color trial with a red stimulus accepts any response whose color is
            // red, and any other problem type returns false.
            if (Trial().problemType == ProblemType.Color && response.color == Trial().stimColor)
            {
                return true;
            }
            else if ((Trial().problemType == ProblemType.Shape) && response.shape == Trial().stimShape)
            {
                return true;
            }

            return false;
        }
    }

}
