namespace TaskPattern
{
    // A view that takes the answer: a tapped button ends the response with its index
    public class GeneralTaskResponseView : GeneralTaskView, ISelectedIntResponseValueSource
    {
        protected int _selectedButtonNum;

        public int SelectedIntValue()
        {
            return _selectedButtonNum;
        }

        // Each presentation starts with no tap: 0, which every caller takes on a timeout (Simple Stimulus Response reads its
        // responses at that index, PASAT's sums start at 6); the Comparison, Congruency and Number Line views set -1 in DoPresent
        public override void Present(System.Action<ITaskView> presentDone = null)
        {
            _selectedButtonNum = 0;
            base.Present(presentDone);
        }

        protected virtual void TappedButton(int index)
        {
            _selectedButtonNum = index;
            ResponseDone();
        }

        protected virtual void ResponseDone()
        {
            ViewEventHandler?.Invoke(this);
        }

        // Called by the responders once they have started (after presenting and arming the timeout)
        public virtual void ResponderFinishedStartup()
        {
        }
    }
}
