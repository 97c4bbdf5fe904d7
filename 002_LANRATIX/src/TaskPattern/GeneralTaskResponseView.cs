namespace TaskPattern
{
    // A view that takes the answer: a tapped button ends the response with its index
    public class GeneralTaskResponseView : GeneralTaskView, ISelectedIntResponseValueSource
    {
        protected int _selectedButtonNum = -1;

        public int SelectedIntValue()
        {
            return _selectedButtonNum;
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
