namespace TaskPattern
{
    // Shows nothing: the stimulus of a task without a stimulus view
    public class DefaultGeneralTaskStimulusView : GeneralTaskView
    {
    }
}
