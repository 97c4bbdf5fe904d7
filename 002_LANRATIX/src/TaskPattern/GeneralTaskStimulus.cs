/*
 * Wraps a view presenter as a trial stimulus. Present hands the work to the presenter and reports
 * back through a callback that fires once. If there is no presenter or no view, it reports done at
 * once with a null presenter.
 */
using System;

namespace TaskPattern
{
    public class GeneralTaskStimulus : ITaskStimulus
    {
        private Action<ITaskStimulus> _presentDone;

        public ITaskStimulusConfig Config { get; protected set; }
        public ITaskViewPresenter Presenter { get; set; }

        public virtual void Configure(ITaskStimulusConfig config)
        {
            Config = config;
        }

        // Presents the stimulus view through its presenter; done once the view is presented
        public void Present(Action<ITaskStimulus> presentDone)
        {
            _presentDone = presentDone;
            // Without a presenter or view, the stimulus finishes immediately, so the trial can
            // still move on to its response.
            if (Presenter == null || Presenter.TaskView == null)
            {
                PresentDone(null);
                return;
            }
            Presenter.Present(PresentDone);
        }

        private void PresentDone(ITaskViewPresenter presenter)
        {
            // The callback is cleared before it is invoked, so a second report from the presenter
            // does nothing.
            Action<ITaskStimulus> done = _presentDone;
            _presentDone = null;
            done?.Invoke(this);
        }
    }
}
