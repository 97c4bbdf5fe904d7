using System;
using UnityEngine;
using EFMGeneralTask.Presenter;
using EFMGeneralTask.Response;
using EFMGeneralTask.Trial;
using EFMGeneralTask.Logger;
using EFMGeneralTask.Algorithm;
using GenericTask.Selector;
using System.Linq;

namespace EFMGeneralTask.Task
{
    /// <summary>
    /// Runs the trial loop: take a value from the algorithm, configure and run the one shared
    /// Trial, optionally show feedback, then record the result, update the algorithm and repeat
    /// until the algorithm is done.
    /// </summary>
    public class GeneralTaskController : IGeneralTaskController
    {
        public IGeneralTaskConfig Config { get; set; }
        public IGeneralTrialLogger TrialLogger { get; set; }
        public IGeneralSummaryLogger SummaryLogger { get; set; }
        public IGeneralTaskAccumulator TaskAccumulator { get; set; }
        public IGeneralAlgorithm Algorithm { get; set; }
        public IGeneralTrial Trial { get; set; }
        public IGeneralSelector StimulusAffordanceSelector { get; set; }
        protected IGeneralTrialOutput _currentTrialOutput;
        

        System.Action<IGeneralTaskController> _taskDone;


        public virtual IGeneralTaskController Configure(IGeneralTaskConfig config)
        {
            return this;
        }

        // this is the entry point of the task which runs it from beginning to end
        public void Begin(System.Action<IGeneralTaskController> taskDone)
        {
            // Stored first because Next can reach End synchronously when the algorithm is already
            // done.
            _taskDone = taskDone;
            Next();
        }

        public void End()
        {
            // Loggers are finalized before taskDone, so the caller sees completed logs.
            FinalizeLoggers();
            _taskDone?.Invoke(this);
        }


        private void Next()
        {
            // Algorithm must be set before Begin. It is checked before every trial, including the
            // first.
            if(Algorithm.IsDone())
            {
                End();
                return;
            }
            // The same Trial instance is reused on every iteration; only its stimulus affordance
            // changes.
            var trial = UpdateTrialConfig(Algorithm.GetValue());
            DoPretrial(trial);
        }

        // option to do some pretrial activity here before begining the trial
        protected virtual void DoPretrial(IGeneralTrial trial)
        {
            // Overrides that do asynchronous work must call PretrialDone once when they finish, or
            // the task does not proceed.
            PretrialDone(trial);
        }


        protected void PretrialDone(IGeneralTrial trial)
        {
            RunTrial(trial);
        }


        private void RunTrial(IGeneralTrial trial)
        {
            trial.Run((trialOutput) => HandleTrialOutput(trialOutput));
        }


        // general trial feedba
        private void HandleTrialOutput(IGeneralTrialOutput trialOutput)
        {
            // Feedback is shown only when the configured Trial itself implements ITrialFeedback.
            // Otherwise the output goes straight to TrialDone.
            ITrialFeedback trialFeedback = this.Trial as ITrialFeedback;
            if(trialFeedback != null)
            {
                // Held across the feedback presentation and cleared in TrialFeedbackDone, so each
                // output is reported once.
                _currentTrialOutput = trialOutput;
                var properties = CreateTrialFeedbackProperties(trialOutput);
                PresentTrialFeedback(trialFeedback, properties);
                return;
            }
            TrialDone(trialOutput);
        }

        // override to provide the feedback properties, the information that the trial feedabck needs in addition to the trialoutuut
        protected virtual ITrialFeedbackProperties CreateTrialFeedbackProperties(IGeneralTrialOutput trialOutput)
        {
            return null;
        }

        // override to provide custom trial feedback presentation
        protected virtual void PresentTrialFeedback(ITrialFeedback trialFeedback,ITrialFeedbackProperties trialFeedbackProperties)
        {
            trialFeedback.PresentTrialFeedback(trialFeedbackProperties, (trialfeedback) => TrialFeedbackDone(trialfeedback));
        }

        // general trial feedback delegate method
        private void TrialFeedbackDone(ITrialFeedback trialFeedback)
        {
            var trialOutput = _currentTrialOutput;
            _currentTrialOutput = null;
            TrialDone(trialOutput);
        }

        

        private void TrialDone(IGeneralTrialOutput trialOutput)
        {
            // The algorithm must advance before Next; otherwise IsDone and GetValue would see the
            // same step again. The accumulator and log get the output first.
            AddTrialOutputToAccumulator(trialOutput);
            LogTrialOutput(trialOutput);
            UpdateAlgorithm(trialOutput);
            Next();
        }



        protected virtual IGeneralTrial UpdateTrialConfig(IGeneralAlgorithmValue algorithmValue)
        {
            IGeneralSelectorKey selectorKey = StimulusAffordanceSelectorKeyFromAlgorithmValue(algorithmValue);
            IGeneralAffordance stimulusAffordance = SelectStimulusAffordance(selectorKey);
            SetTrialStimulusAffordance(this.Trial, stimulusAffordance);
            return this.Trial;
        }

        // option to override to provide a slectot from the specifications in the algorithm value to select from in the prosentaion
        protected virtual IGeneralSelectorKey StimulusAffordanceSelectorKeyFromAlgorithmValue(IGeneralAlgorithmValue algorithmValue)
        {
            return null;
        }



        // uses the constructed streamus affordance selector to ue the key to  get the affordance from the pool to use for this traisl
        protected virtual IGeneralAffordance SelectStimulusAffordance(IGeneralSelectorKey selectorKey)
        {
            return null;
        }

        // selects teh trial affordance form the pool to repent witht the stimulus in this traisl
        protected virtual void SetTrialStimulusAffordance(IGeneralTrial trial, IGeneralAffordance stimulusAffordance)
        {
            // Does nothing when no Trial is set.
            trial?.SetStimulusAffordance(stimulusAffordance);
        }



        // for trials that complete, updates the algorithm with the trial result before moving on.
        private void UpdateAlgorithm(IGeneralTrialOutput trialOutput)
        {
            // The base hook returns null, and the algorithm receives it regardless.
            IGeneralAlgorithmResult algoResult = AlgorithmResultFromTrialOutput(trialOutput);
            this.Algorithm.SetResult(algoResult);
        }
   

        // given a trial out put construct the algorithm resutlt to send to the algorithm
        protected virtual IGeneralAlgorithmResult AlgorithmResultFromTrialOutput(IGeneralTrialOutput trialOutput)
        {
            return null;
        }


        // optionally configure the data loggers
        protected virtual void LogTrialOutput(IGeneralTrialOutput trialOutput)
        {
            // Skipped when no trial logger is set.
            TrialLogger?.AddRecord(new GeneralTrialLoggerRecord() { trialOutput = trialOutput });
        }

        // optinally send info to task accumulator which is a high level view of the trials to select tasks or rules from
        protected virtual void AddTrialOutputToAccumulator(IGeneralTrialOutput trialOutput)
        {
            TaskAccumulator?.AddTrialOutput(trialOutput);
        }

        // finish and wite to the file the lgging output
        protected virtual void FinalizeLoggers()
        {
            // The trial logger is finalized before the summary logger.
            TrialLogger?.Finalize();
            // Output is read at finalize time, so it covers every trial that was added. With no
            // accumulator, the record carries null.
            SummaryLogger?.Finalize(new GeneralSummaryLoggerRecord() { accumulatorOutput = TaskAccumulator?.Output() });
        }

        public IGeneralTaskController SetAlgorithm(IGeneralAlgorithm algorithm)
        {
            this.Algorithm = algorithm;
            return this;
        }

        public IGeneralTaskController SetTrial(IGeneralTrial trial)
        {
            this.Trial = trial;
            return this;
        }

        public IGeneralTaskController SetTrialLogger(IGeneralTrialLogger trialLogger)
        {
            this.TrialLogger = trialLogger;
            return this;
        }

        public IGeneralTaskController SetSummaryLogger(IGeneralSummaryLogger summaryLogger)
        {
            this.SummaryLogger = summaryLogger;
            return this;
        }

        public IGeneralTaskController SetTaskAccumulator(IGeneralTaskAccumulator taskAccumulator)
        {
            this.TaskAccumulator = taskAccumulator;
            return this;
        }

        public IGeneralTaskController SetStimulusAffordanceSelector(IGeneralSelector stimulusAffordanceSelector)
        {
            this.StimulusAffordanceSelector = stimulusAffordanceSelector;
            return this;
        }

    }


    public class GeneralTaskConfig : IGeneralTaskConfig
    {

    }
}
