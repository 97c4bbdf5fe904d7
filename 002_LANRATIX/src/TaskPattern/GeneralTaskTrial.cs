/*
 * Runs one trial as a chain of callbacks. Run stores the done callback and presents the stimulus,
 * then begins the response. RunDone wraps the response output in a GeneralTaskTrialOutput. A
 * missing stimulus skips straight to the response, and a missing response ends the trial with a
 * null response output. End stops the response and dismisses the stimulus view.
 */
using System;

namespace TaskPattern
{
    // One trial: presents the stimulus, then runs the response; its output is the response output
    public class GeneralTaskTrial : ITaskTrial
    {
        /// <summary>
        /// Held only until RunDone, which clears it so the trial reports once.
        /// </summary>
        private Action<ITaskTrialOutput> _trialDone;

        public ITaskTrialConfig Config { get; protected set; }
        public ITaskStimulus Stimulus { get; set; }
        public ITaskResponse Response { get; set; }

        public virtual void Configure(ITaskTrialConfig config)
        {
            Config = config;
        }

        public ITaskView StimulusView()
        {
            return Stimulus?.Presenter?.TaskView;
        }

        public ITaskView ResponseView()
        {
            return Response?.Responder?.TaskView;
        }

        public void Run(Action<ITaskTrialOutput> trialDone)
        {
            _trialDone = trialDone;
            if (Stimulus == null)
            {
                BeginResponse();
                return;
            }
            // The stimulus argument is ignored; the end of presentation is the only signal to
            // begin responding.
            Stimulus.Present(stimulus => BeginResponse());
        }

        private void BeginResponse()
        {
            if (Response == null)
            {
                RunDone(null);
                return;
            }
            Response.Begin(RunDone);
        }

        private void RunDone(ITaskResponseOutput responseOutput)
        {
            Action<ITaskTrialOutput> trialDone = _trialDone;
            _trialDone = null;
            trialDone?.Invoke(new GeneralTaskTrialOutput { responseOutput = responseOutput });
        }

        public void End()
        {
            Response?.End();
            // Only the stimulus view is dismissed here; ending the response is left to
            // Response.End.
            StimulusView()?.Dismiss();
        }
    }
}
